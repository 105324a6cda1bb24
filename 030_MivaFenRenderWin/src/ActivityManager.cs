/*
 * Pools PackageEditor nodes in a chain linked through sessionCache, behind a zeroed sentinel head
 * that is never returned. ViewConfig rewinds to the head so the next allocations overwrite old
 * nodes, and RegisterServer discards the whole chain.
 */
namespace MivaFen.Render.Win
{
    internal class ActivityManager
    {
        private PackageEditor head;
        private PackageEditor current;
        internal ActivityManager()
        {
            RegisterServer();
        }
        internal PackageEditor AllocateVector(double x, double y, int kind)
        {
            // Reuses the node after current if an earlier pass made one, so only growth past the
            // longest chain allocates.
            PackageEditor node = this.current.sessionCache;
            if (node == null)
            {
                node = new PackageEditor(x, y, kind);
                this.current.sessionCache = node;
            }
            else
            {
                node.currentNames = x;
                node.firstLock = y;
                node.nextPropStore = kind;
            }
            this.current = this.current.sessionCache;
            return node;
        }
        internal void ViewConfig()
        {
            current = head;
        }
        internal void RegisterServer()
        {
            head = current = new PackageEditor(0, 0, 0);
        }
    }
}
