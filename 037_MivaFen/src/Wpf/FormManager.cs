/*
 * Twenty-five consecutive values, 0 to 24, with no gaps or shared values.
 */
namespace MivaFen.Wpf
{
    internal enum FormManager
    {
        activeCancel = 0,
        optionsHandle = 1,

        handlerToken = 2,
        dataCount = 3,

        managerDisposed = 4,
        currentGenerator = 5,

        rootKeywords = 6,

        uriInstance = 7,
        lineLength = 8,
        parentFilter = 9,
        propStoreHandle = 10,
        childUserData = 11,
        childId = 12,
        colorMap = 13,

        rootPath = 14,
        reasonAvailable = 15,
        uriSet = 16,
        containerMap = 17,
        propStoreToken = 18,
        reasonEnabled = 19,
        rootData = 20,
        nextLock = 21,

        lastOutput = 22,
        childOutput = 23,
        messageCount = 24,
    }
}
