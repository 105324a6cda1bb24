/*
 * Mutable record of one shading vertex: x, y, then red, green, blue from 0 to 1.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectCollection
    {
        internal double sessionCount;
        internal double activePath;
        internal double filterInitialized;
        internal double parentQuery;
        internal double optionsCollection;
    }
}
