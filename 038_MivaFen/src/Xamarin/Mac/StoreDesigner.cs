/*
 * Numbers four values sequentially from two, so cancelID equals five.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum StoreDesigner : int
	{
		activeOptions = 2,
        parentFilter,
        messageCount,
		cancelID
	}
}
