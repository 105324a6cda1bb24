/*
 * Enumerates three values numbered zero, one and two in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum PluginEventArgs : int
	{
		activeOptions,
		parentFilter,
		messageCount
	}
}
