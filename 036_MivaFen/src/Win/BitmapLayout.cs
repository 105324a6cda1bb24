/*
 * Names the values 0 to 3, with handlerDisposed and windowCollection both equal to 3.
 */
namespace MivaFen.Win
{
    internal enum BitmapLayout {
        previousMessage = 0,

        wrapperInitialized = 1,

        fontCollection = 2,

        handlerDisposed = 3,

        windowCollection = 3,
    }
}
