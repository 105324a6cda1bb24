/*
 * Names four internal constants, zero through three, repeating AddinStack's three names and
 * values.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum BuilderTree
    {
        optionsDisposed = 0,
        nextOptions = 1,
        pathMap = 2,
        sessionCollection = 3
    }
}
