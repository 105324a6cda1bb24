/*
 * Three names for 0, 1 and 2; previousMessage is the default.
 */
namespace MivaFen.Win
{
    internal enum NodeSerializer {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,
    }
}
