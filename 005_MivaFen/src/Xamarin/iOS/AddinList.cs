/*
 * Five named integer codes numbered 0 to 4 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
    enum AddinList
    {
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion,
        addressMap
    }
}
