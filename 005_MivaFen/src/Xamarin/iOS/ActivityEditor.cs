/*
 * Integer codes numbered 0 to 6 by default, then restarting at 16, so idCache is 17 and
 * containerHandle 21.
 */
namespace MivaFen.Xamarin.iOS
{
    enum ActivityEditor
    {
        uriCollection,
        containerCache,
        filterInitialized,
        nextVersion,
        addressMap,
        filterID,
        childSession,
        variableLength = 16,
        idCache,
        syncObjectHandle,
        messageInitialized,
        cancelInstance,
        containerHandle
    }
}
