/*
 * Declares thirty-two named int constants. All but the last run consecutively from 0 to 30 in
 * declaration order.
 */
namespace MivaFen.Wpf {
	internal enum ProjectDictionary: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
		reasonHeader = 3,
		messageToken = 4,
		firstVersion = 5,
		outputInstance = 6,
		variableInstance = 7,
		currentLine = 8,
		rootLog = 9,
		lastOutput = 10,
		rootUserData = 11,
		urlList = 12,
		urlHeader = 13,
		uriHeader = 14,
		rootGenerator = 15,
		firstPath = 16,
		namesMap = 17,
		sessionDisposed = 18,
		logCollection = 19,
		userDataHeader = 20,
		childHandler = 21,
		childLock = 22,
		windowHandle = 23,
		currentKeywords = 24,
		nameSet = 25,
		userDataCollection = 26,
		filterDisposed = 27,
		childCategory = 28,
		rootKeywords = 29,
		activeLine = 30,
		/// <summary>
		/// propStoreMap is given 21, the same value as childHandler. The two names therefore
		/// compare equal, and a switch cannot have a separate case for each.
		/// </summary>
		propStoreMap = 21,
	}
}
