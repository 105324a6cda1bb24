/*
 * Keeps a reusable singly linked chain of MenuLoader rectangles so that nodes can be handed out
 * again without new allocations. GenerateServer starts a chain from a fixed head node.
 * ResolveSymbol steps forward one node per call, reusing the next node if there is one and
 * appending a new one if not. CheckLine rewinds to the head, so the next round of calls overwrites
 * the nodes from the start.
 */
namespace MivaFen.Render.Uwp
{
    internal class DirectorySerializer
    {
        private MenuLoader head;

        private MenuLoader current;

        internal DirectorySerializer()
        {
            GenerateServer();
        }

        internal MenuLoader ResolveSymbol(int x, int y, int width, int height)
        {
            // A reused node keeps its own wrapperAvailable link, so the rest of the chain stays
            // there for later calls; only its rectangle is overwritten, and nodeMap and
            // childGenerator are cleared.
            var next = current.wrapperAvailable;
            if (next == null)
            {
                next = new MenuLoader(x, y, width, height);
                current.wrapperAvailable = next;
            }
            else
            {
                next.keywordsToken = x;
                next.idInitialized = y;
                next.pathAvailable = width;
                next.handler = height;
                next.nodeMap = null;
                next.childGenerator = null;
            }
            current = current.wrapperAvailable;
            return next;
        }

        internal void CheckLine()
        {
            current = head;
        }

        internal void GenerateServer()
        {
            // Head and current start as the same node, so the first ResolveSymbol returns the node
            // after the head; any chain built before is dropped.
            head = current = new MenuLoader(32767, 32767, 0, 0);
        }
    }

    internal class MenuLoader
    {
        /// <summary>
        /// Field roles follow the constructor: keywordsToken and idInitialized take x and y,
        /// pathAvailable takes the width and handler the height.
        /// </summary>
        internal int keywordsToken;

        internal int idInitialized;

        internal int pathAvailable;

        internal int handler;

        internal MenuLoader nodeMap;

        /// <summary>
        /// Link to the next node in the DirectorySerializer chain.
        /// </summary>
        internal MenuLoader wrapperAvailable;

        internal MenuLoader childGenerator;

        internal MenuLoader(int x, int y, int width, int height)
        {
            keywordsToken = x;
            idInitialized = y;
            handler = height;
            pathAvailable = width;
        }

        internal void ShowCommand(int x, int y, int width, int height)
        {
            keywordsToken = x;
            idInitialized = y;
            handler = height;
            pathAvailable = width;
        }

        internal void PrintActivity(int x, int y)
        {
            keywordsToken = x;
            idInitialized = y;
        }

        internal void ViewSelection(int width, int height)
        {
            handler = height;
            pathAvailable = width;
        }

        internal void CopyAction(int width, int height)
        {
            // Adds to the size rather than setting it, e.g. width 10 with CopyAction(5, 0) becomes
            // 15.
            handler += height;
            pathAvailable += width;
        }
    }
}
