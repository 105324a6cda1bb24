/*
 * Names 0 to 6 in sequence; previousMessage takes 0 without an explicit value.
 */
namespace MivaFen.Win
{
    internal enum SelectionResolver {
        previousMessage,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 4,

        uriLength = 5,

        captionEnabled = 6,
    }
}
