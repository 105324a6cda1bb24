/*
 * Declares DeviceSerializer, an internal enumeration of twenty-four named constants numbered 0
 * through 23 in order. Its first five names and values match ClientResolver, and its first four
 * match AssistantFactory.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum DeviceSerializer
    {
        lockHeader = 0,
        lastVariable = 1,
        activeSession = 2,
        session = 3,
        containerDisposed = 4,
        nodeDisposed = 5,
        activeReason = 6,
        wrapperCount = 7,
        valuesMap = 8,
        activeTimer = 9,
        managerHandle = 10,
        rootUrl = 11,
        categoryCount = 12,
        lockCache = 13,
        lockDisposed = 14,
        userDataDisposed = 15,
        nextManager = 16,
        captionList = 17,
        nameDisposed = 18,
        childLock = 19,
        childFilter = 20,
        colorPosition = 21,
        versionHeader = 22,
        pathSet = 23
    }
}
