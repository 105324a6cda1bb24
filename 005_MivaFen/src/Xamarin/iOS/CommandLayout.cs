/*
 * Eleven named integer codes numbered 0 to 10 in declaration order; messageInitialized is 10.
 */
namespace MivaFen.Xamarin.iOS
{
    enum CommandLayout
    {
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion,
        addressMap,
        filterID,
        childSession,
        variableLength,
        idCache,
        syncObjectHandle,
        messageInitialized
    }
}
