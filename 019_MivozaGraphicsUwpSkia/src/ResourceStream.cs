/*
 * Vertex record; DialogEditor stores x, y, then red, green, blue here.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ResourceStream
    {
        internal double childSession;
        internal double firstId;
        internal double query;
        internal double windowEnabled;
        internal double activeTimer;
    }
}
