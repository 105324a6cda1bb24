/*
 * Declares twenty-one internal named values with no explicit numbers, so each member takes its
 * position from zero in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum MenuAttribute
    {
        versionEnabled,
        colorEnabled,
        firstMessage,
        pathMap,
        rootValues,
        propStoreCache,
        previousContainer,
        nextReason,
        previousTimer,
        idCollection,
        versionCollection,
        uriMap,
        previousManager,
        userDataCache,
        cancelMap,
        outputEnabled,
        variableSet,
        windowCache,
        urlMap,
        lockList,
        parentOutput
    }
}
