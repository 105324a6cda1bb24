/*
 * Names 0 to 4 in order; previousMessage (0) is the default value.
 */
namespace MivaFen.Win
{
    internal enum FormResolver {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 4,
    }
}
