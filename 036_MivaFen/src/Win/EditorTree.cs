/*
 * Names 0 to 3 in order, with previousMessage (0) as the default.
 */
namespace MivaFen.Win
{
    internal enum EditorTree {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,
    }
}
