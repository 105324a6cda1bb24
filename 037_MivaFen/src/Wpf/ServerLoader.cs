/*
 * Declares five named int constants valued 0 to 3. reasonHeader and messageToken share the value 3
 * and compare equal.
 */
namespace MivaFen.Wpf {
	internal enum ServerLoader: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
		reasonHeader = 3,
		messageToken = 3,
	}
}
