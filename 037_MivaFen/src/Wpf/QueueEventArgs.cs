/*
 * Eleven consecutive values, 0 to 10, with activeCancel as the default.
 */
namespace MivaFen.Wpf
{
    internal enum QueueEventArgs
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
    }
}
