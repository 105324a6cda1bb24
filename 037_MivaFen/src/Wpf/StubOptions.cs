/*
 * Declares eleven named int constants with consecutive values 0 through 10 in declaration order.
 * handlerHeader, at 0, is the default for fields of this type.
 */
namespace MivaFen.Wpf {
	internal enum StubOptions: int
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
	}
}
