/*
 * Declares seven named int constants with consecutive values 0 through 6.
 */
namespace MivaFen.Wpf {
	internal enum ResourceContext: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
		reasonHeader = 3,
		messageToken = 4,
		firstVersion = 5,
		outputInstance = 6,
	}
}
