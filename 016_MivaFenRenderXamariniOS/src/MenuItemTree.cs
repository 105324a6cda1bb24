/*
 * Declares a class holding five internal double fields and no methods; each field starts at zero.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemTree
    {
        internal double uriCollection;
        internal double containerCache;
        internal double filterInitialized;
        internal double nextVersion;
        internal double addressMap;
    }
}
