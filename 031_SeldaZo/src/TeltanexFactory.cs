/*
 * Hands out NodeEventArgs from a linked chain headed by a dummy node. HideAddin reuses the next
 * node when one exists or appends a new one. PublishStub rewinds to the head so later calls
 * overwrite earlier entries, and NavigateServer drops the chain for a fresh head.
 */
namespace SeldaZo
{
	internal class TeltanexFactory
	{
        private NodeEventArgs firstCacheEntry, lastCacheEntry;

        internal NodeEventArgs HideAddin(double x, double y, int type)
        {
            NodeEventArgs entry = lastCacheEntry.childNode;
            if (entry == null)
            {
                entry = new NodeEventArgs(x, y, type);
                lastCacheEntry.childNode = entry;
            }
            else
            {
                entry.categoryMap = x;
                entry.fontInstance = y;
                entry.firstFont = type;
            }
            lastCacheEntry = lastCacheEntry.childNode;
            return entry;
        }

        internal void PublishStub()
        {
            lastCacheEntry = firstCacheEntry;
        }

        internal void NavigateServer()
        {
            firstCacheEntry = lastCacheEntry = new NodeEventArgs(0, 0, 0);
        }

        internal TeltanexFactory()
        {
            NavigateServer();
        }
    }
}
