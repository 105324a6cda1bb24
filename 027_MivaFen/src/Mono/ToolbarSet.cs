/*
 * Defines an enum of sixteen members with implicit consecutive values 0 through 15.
 */
namespace MivaFen.Mono
{
	internal enum ToolbarSet
	{
		syncObjectHandle = 0,
		firstNode,
		nodeInstance,
		handlerID,
		nodeID,
		lastCaption,
		optionsLength,
		outputList,
		nodePosition,
		nodeAvailable,
		colorCount,
		filterHeader,
		rootTimer,
		variableCollection,
		childWrapper,
		urlInstance
	}

}
