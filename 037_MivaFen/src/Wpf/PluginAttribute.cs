/*
 * Declares three named int constants, handlerHeader, timerID and uriMap, valued 0, 1 and 2.
 */
namespace MivaFen.Wpf {
	internal enum PluginAttribute: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
	}
}
