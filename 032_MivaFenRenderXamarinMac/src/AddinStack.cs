/*
 * Names three internal constants, numbered zero through two.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum AddinStack
    {
        optionsDisposed = 0,
        nextOptions = 1,
        pathMap = 2
    }
}
