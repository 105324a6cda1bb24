/*
 * Declares five named int constants with consecutive values 0 through 4, in declaration order.
 */
namespace MivaFen.Wpf {
	internal enum StreamAttribute: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
		reasonHeader = 3,
		messageToken = 4,
	}
}
