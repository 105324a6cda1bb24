/*
 * Holds five public-to-assembly double fields with no behavior of its own; callers set and read
 * them directly.
 */
namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    internal class PathTable
    {
        internal double sessionCount;
        internal double activePath;
        internal double filterInitialized;
        internal double parentQuery;
        internal double optionsCollection;

        public PathTable()
        {
        }
    }
}
