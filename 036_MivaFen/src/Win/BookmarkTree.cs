/*
 * Names the int values 0, 1 and 2; previousMessage, at 0, is the default.
 */
namespace MivaFen.Win
{
    internal enum BookmarkTree {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,
    }
}
