/*
 * Keeps a chain of DeviceQueue nodes linked through filterID, plus a cursor that each
 * SavePartition call moves one node forward; DeployResource rewinds the cursor so nodes get
 * reused, ClearClient starts a new chain.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PaneTree
    {
        internal PaneTree()
        {
            this.ClearClient();
        }

        internal DeviceQueue SavePartition(int addressMap, int childSession, int filterInitialized, int nextVersion)
        {
            DeviceQueue pane = this.containerCache.filterID;
            if (pane == null)
            {
                pane = new DeviceQueue(addressMap, childSession, filterInitialized, nextVersion);
                this.containerCache.filterID = pane;
            }
            else
            {
                // Reuses the node left from an earlier pass; the first argument goes to
                // uriCollection and the second to containerCache, and the old references are
                // cleared.
                pane.uriCollection = addressMap;
                pane.containerCache = childSession;
                pane.filterInitialized = filterInitialized;
                pane.nextVersion = nextVersion;
                pane.addressMap = null;
                pane.childSession = null;
            }

            this.containerCache = this.containerCache.filterID;
            return pane;
        }

        internal void DeployResource()
        {
            this.containerCache = this.uriCollection;
        }

        internal void ClearClient()
        {
            // The head node carries Int16.MaxValue values and is never returned by SavePartition.
            this.uriCollection = this.containerCache = new DeviceQueue(Int16.MaxValue, Int16.MaxValue, 0, 0);
        }

        private DeviceQueue uriCollection;
        private DeviceQueue containerCache;
    }
}
