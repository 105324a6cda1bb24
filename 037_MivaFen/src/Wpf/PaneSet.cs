/*
 * Declares three named int constants, numbered 0 to 2 in declaration order.
 */
namespace MivaFen.Wpf {
	internal enum PaneSet: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
	}
}
