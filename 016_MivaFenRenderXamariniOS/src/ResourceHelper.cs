/*
 * Defines an int-backed enum of twenty-four members numbered 0 to 23 in order, with no gaps or
 * duplicates, so each value maps to exactly one name.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal enum ResourceHelper : int
	{
		optionsToken = 0,
		variableHandle = 1,
		nodeSet = 2,
		reasonPosition = 3,
		idHeader = 4,
		managerCollection = 5,
		nodeCount = 6,
		nodeAvailable = 7,
		sessionEnabled = 8,
		versionCount = 9,
		queryCollection = 10,
		userDataInitialized = 11,
		nameToken = 12,
		urlAvailable = 13,
		firstFilter = 14,
		activeWindow = 15,
		lineCount = 16,
		address = 17,
		reasonInstance = 18,
		logSet = 19,
		childKeywords = 20,
		wrapperInstance = 21,
		handlerDisposed = 22,
		queryHeader = 23
	}
}
