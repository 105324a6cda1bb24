/*
 * Enumerates three values numbered zero through two in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum StreamSet : int
	{
		activeOptions,
		parentFilter,
		messageCount
	}
}
