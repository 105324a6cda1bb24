/*
 * Codes 0 to 6 in order, then variableLength is set explicitly to 8, skipping 7.
 */
namespace MivaFen.Xamarin.iOS
{
    enum DeviceConverter
    {
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion,
        addressMap,
        filterID,
        childSession,
        variableLength = 8
    }
}
