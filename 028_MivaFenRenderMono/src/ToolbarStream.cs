/*
 * Holds a point as two doubles plus an integer kind, linked to the next point to form a singly
 * linked list.
 */
namespace MivaFen.Render.Mono
{
    internal class ToolbarStream
    {
        internal double fontMap;
        
        internal double logToken;
        
        internal int sessionToken;

        internal ToolbarStream colorDisposed;

        internal ToolbarStream(double x, double y, int kind)
        {
            this.fontMap = x;
            this.logToken = y;
            this.sessionToken = kind;
        }
    }
}
