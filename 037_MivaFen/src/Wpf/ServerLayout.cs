/*
 * Declares five named int constants with the non-consecutive values 5, 7, 9, 10 and 12. The
 * default value 0 has no name.
 */
namespace MivaFen.Wpf {
	internal enum ServerLayout: int
	{
		handlerHeader = 5,
		timerID = 7,
		uriMap = 9,
		reasonHeader = 10,
		messageToken = 12,
	}
}
