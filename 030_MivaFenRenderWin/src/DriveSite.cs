/*
 * Enum of twenty-four members with implicit values 0 through 23 in declaration order.
 */
namespace MivaFen.Render.Win
{
	internal enum DriveSite
	{
		/// <summary>
		/// The first five names match DeviceDesigner's and take the same values 0 to 4, but the two
		/// are distinct types.
		/// </summary>
		userDataCollection,
		urlDisposed,
		valuesAvailable,
		captionSet,
		parentWrapper,
		variableHeader,
		outputDisposed,
		dataList,
		nodeAvailable,
		parentMessage,
		firstKeywords,
		activeManager,
		previousNode,
		urlHandle,
		keywords,
		syncObjectLength,
		syncObjectAvailable,
		logInstance,
		activeNames,
		currentVersion,
		optionsPosition,
		queryHeader,
		parentTimer,
		outputPosition
	}
}
