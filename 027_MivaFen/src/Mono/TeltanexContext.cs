/*
 * Enum valued 0 through 6 implicitly, with outputList set to 8, so 7 has no member.
 */
namespace MivaFen.Mono
{
	internal enum TeltanexContext
	{
		syncObjectHandle = 0,
		firstNode,
		nodeInstance,
		handlerID,
		nodeID,
		lastCaption,
		optionsLength,
		outputList = 8
	}
}
