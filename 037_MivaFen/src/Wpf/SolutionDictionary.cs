/*
 * Starts at -1, so the default value 0 is optionsHandle, not activeCancel.
 */
namespace MivaFen.Wpf
{
    internal enum SolutionDictionary
    {
        activeCancel = -1,
        optionsHandle = 0,

        handlerToken = 1,
        dataCount = 2,

        managerDisposed = 3,
        currentGenerator = 4,

        rootKeywords = 5,
        uriInstance = 6,
    }
}
