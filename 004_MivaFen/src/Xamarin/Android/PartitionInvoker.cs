/*
 * Twenty-four gap-free members numbered 0 to 23, matching BuilderCollection's first twenty-four
 * names in order but not their values.
 */
namespace MivaFen.Xamarin.Android
{
	enum PartitionInvoker
	{
		firstWindow = 0,
		currentSession = 1,
		valuesMap = 2,
		valuesToken = 3,
		queryInitialized = 4,
		propStoreHeader = 5,
		childWrapper = 6,
		childColor = 7,
		nameEnabled = 8,
		managerHeader = 9,
		previousUrl = 10,
		containerAvailable = 11,
		activeAddress = 12,
		colorSet = 13,
		uriDisposed = 14,
		lineToken = 15,
		rootKeywords = 16,
		rootWindow = 17,
		lineMap = 18,
		rootColor = 19,
		firstLine = 20,
		reasonLength = 21,
		generatorCache = 22,
		/// <summary>
		/// 23 is the highest value; an int cast outside 0 to 23 names no member.
		/// </summary>
		handlerDisposed = 23,
	}
}
