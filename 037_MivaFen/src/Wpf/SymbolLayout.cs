/*
 * Declares three named int constants, valued 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Wpf {
	internal enum SymbolLayout: int
	{
		handlerHeader = 0,
		timerID = 1,
		uriMap = 2,
	}
}
