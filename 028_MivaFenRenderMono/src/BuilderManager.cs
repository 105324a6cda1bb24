/*
 * Declares two virtual hooks whose base bodies do nothing and return zero.
 */
namespace MivaFen.Render.Mono
{
    internal class BuilderManager
    {
        internal virtual int CopyPartition(ref double x, ref double y) { return 0; }
        internal virtual void ResolveAction(int value) { }
    }
}
