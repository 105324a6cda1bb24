/*
 * Defines an enum of seven members with implicit values 0 through 6.
 */
namespace MivaFen.Mono
{
	internal enum VectorSerializer
	{
		syncObjectHandle = 0,
		firstNode,
		nodeInstance,
		handlerID,
		nodeID,
		lastCaption,
		optionsLength
	}
}
