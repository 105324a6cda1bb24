/*
 * Declares ActionLayout, an int enum with eleven members numbered 0 to 10, in the MivaFen.Win
 * namespace.
 */
namespace MivaFen.Win
{
    internal enum ActionLayout : int
    {
        previousMessage = 0,
        wrapperInitialized = 1,
        fontCollection = 2,
        handlerDisposed = 3,
        windowCollection = 4,
        uriLength = 5,
        captionEnabled = 6,
        dataInitialized = 7,
        namesMap = 8,
        uriInstance = 9,
        activeSession = 10
    }
}
