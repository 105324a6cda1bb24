/*
 * Defines an internal enum of twenty-five consecutive values from zero to twenty-four, so each
 * member's value equals its position and casting an index in that range yields the member at that
 * position.
 */
namespace MivaFen.Wpf
{
	internal enum ConnectionType
	{
		valuesEnabled = 0,
		optionsCollection = 1,
		currentMessage = 2,
		currentLog = 3,
		firstId = 4,
		parentFilter = 5,
		colorHandle = 6,
		fontInitialized = 7,
		activeCategory = 8,
		syncObject = 9,
		parentAddress = 10,
		urlDisposed = 11,
		urlLength = 12,
		optionsHeader = 13,
		keywordsID = 14,
		syncObjectDisposed = 15,
		colorAvailable = 16,
		captionHandle = 17,
		optionsLength = 18,
		logSet = 19,
		childCategory = 20,
		outputHeader = 21,
		parentSession = 22,
		dataCount = 23,
		reasonInstance = 24
	}
}
