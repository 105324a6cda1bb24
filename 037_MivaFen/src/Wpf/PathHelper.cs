/*
 * Declares sixteen named int constants with consecutive values 0 through 15, matching their order
 * of declaration. Because handlerHeader is 0, it is also the default value of any field or array
 * element of this type.
 */
namespace MivaFen.Wpf {
	internal enum PathHelper: int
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
	}
}
