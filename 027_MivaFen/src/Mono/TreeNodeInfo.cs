/*
 * Defines an enum of five members with implicit values 0 through 4.
 */
namespace MivaFen.Mono
{
	internal enum TreeNodeInfo
	{
		syncObjectHandle = 0,
		firstNode,
		nodeInstance,
		handlerID,
		nodeID
	}
}
