/*
 * Holds a point with double x and y tagged with an integer index, plus a reference that can chain
 * one instance to another.
 */
namespace MivaFen.Render.Mono
{
    internal class DiskInvoker
    {
        internal int logLength;
        internal double sessionHandle;
        internal double currentLock;
        internal DiskInvoker lastPath;

        internal DiskInvoker(double x, double y, int index)
        {
            this.logLength = index;
            this.sessionHandle = x;
            this.currentLock = y;
        }
    }
}
