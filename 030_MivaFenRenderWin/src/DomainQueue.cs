/*
 * Pools DirectorySite nodes chained through sessionCache behind a zeroed sentinel head; ViewConfig
 * rewinds so later allocations overwrite existing nodes, and RegisterServer replaces the chain.
 */
namespace MivaFen.Render.Win
{
    internal class DomainQueue
    {
        private DirectorySite head;
        private DirectorySite current;
        internal DomainQueue()
        {
            RegisterServer();
        }
        internal DirectorySite AllocateVector(double x, double y, int kind)
        {
            DirectorySite node = this.current.sessionCache;
            if (node == null)
            {
                node = new DirectorySite(x, y, kind);
                this.current.sessionCache = node;
            }
            else
            {
                // A reused node keeps its chain link; x, y and kind go to nextPropStore,
                // currentNames and firstLock.
                node.nextPropStore = x;
                node.currentNames = y;
                node.firstLock = kind;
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
            head = current = new DirectorySite(0, 0, 0);
        }
    }
}
