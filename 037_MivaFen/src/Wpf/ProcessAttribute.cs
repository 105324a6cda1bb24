/*
 * Declares three named int constants valued 0 to 2. The default value of a field of this type is
 * handlerHeader.
 */
namespace MivaFen.Wpf {
	internal enum ProcessAttribute: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
	}
}
