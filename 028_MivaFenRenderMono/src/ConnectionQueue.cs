/*
 * Hands out MenuScope nodes from a singly linked chain joined through parentCancel. The chain
 * starts at a zero-valued head node in idHeader, and windowCount is the cursor. DisablePage
 * refills the node after the cursor, or creates and links a new one at the end, then advances the
 * cursor. ListResource rewinds the cursor so later calls reuse existing nodes, and CopyQueue
 * starts a fresh chain.
 */
namespace MivaFen.Render.Mono
{
    internal class ConnectionQueue {
        private MenuScope idHeader;
        private MenuScope windowCount;

        internal ConnectionQueue () {
            CopyQueue ();
        }

        internal MenuScope DisablePage (double idHeader, double windowCount, int sessionCache) {
            MenuScope scope = this.windowCount.parentCancel;
            if (scope == null) {
                scope = new MenuScope (idHeader, windowCount, sessionCache);
                this.windowCount.parentCancel = scope;
            } else {
                scope.windowCount = idHeader;
                scope.sessionCache = windowCount;
                scope.valuesList = sessionCache;
            }
            this.windowCount = this.windowCount.parentCancel;
            return scope;
        }

        internal void ListResource () {
            windowCount = idHeader;
        }

        internal void CopyQueue () {
            idHeader = (windowCount = new MenuScope (0d, 0d, 0));
        }
    }
}
