/*
 * A point holding x in namesAvailable, y in captionCache, an integer flags word and a link to
 * another PaneSet.
 */
namespace MivaFen.Render.Mono
{
    internal class PaneSet
    {
        internal double namesAvailable;
        internal double captionCache;
        internal int namesID;
        internal PaneSet outputMap;
        internal PaneSet(double x, double y, int flags)
        {
            this.namesAvailable = x;
            this.captionCache = y;
            this.namesID = flags;
        }
        
    }
}
