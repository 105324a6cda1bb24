/*
 * Enumeration of sixteen named values numbered consecutively from 0 through 15, with no gaps.
 */
namespace MivaFen.Wpf
{
	internal enum TeltanexLayout
	{
		lastPropStore = 0,
		userDataSet = 1,
		nextFilter = 2,
		generatorID = 3,
		variableLength = 4,
		previousLog = 5,
		categoryAvailable = 6,
		firstUrl = 7,
		sessionEnabled = 8,
		logCollection = 9,
		lineID = 10,
		rootUri = 11,
		childCategory = 12,
		previousVersion = 13,
		currentOptions = 14,
		generatorLength = 15
	}
}
