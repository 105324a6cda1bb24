/*
 * Declares thirteen named int constants: 0 through 6 consecutively, then a second run from 16
 * through 21. Values 7 to 15 have no name.
 */
namespace MivaFen.Wpf {
	internal enum SelectionStream: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
		reasonHeader = 3,
		messageToken = 4,
		firstVersion = 5,
		outputInstance = 6,
		variableInstance = 16,
		currentLine = 17,
		rootLog = 18,
		lastOutput = 19,
		rootUserData = 20,
		urlList = 21,
	}
}
