/*
 * Names 0 through 6 and then 8; no member holds 7, so a cast 7 stays unnamed.
 */
namespace MivaFen.Win
{
    internal enum BookmarkHelper {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 4,

        uriLength = 5,

        captionEnabled = 6,

        dataInitialized = 8,
    }
}
