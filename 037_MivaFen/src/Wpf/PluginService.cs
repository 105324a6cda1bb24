/*
 * Declares two named int constants valued 0 and 1. A cast from any other int still compiles but
 * matches neither name.
 */
namespace MivaFen.Wpf {
	internal enum PluginService: int
	{
		handlerHeader = 0,
		timerID = 1,
	}
}
