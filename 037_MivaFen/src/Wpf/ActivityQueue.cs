/*
 * Names ten distinct values, 0 to 9, where five pairs share a value, so activeCancel equals
 * optionsHandle and childId equals colorMap.
 */
namespace MivaFen.Wpf
{
    internal enum ActivityQueue
    {
        activeCancel = 0,
        optionsHandle = 0,

        handlerToken = 1,
        dataCount = 1,

        managerDisposed = 2,
        currentGenerator = 3,

        rootKeywords = 4,
        uriInstance = 5,

        lineLength = 6,
        parentFilter = 6,

        propStoreHandle = 7,
        childUserData = 8,

        childId = 9,
        colorMap = 9,
    }
}
