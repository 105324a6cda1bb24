namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A pool of cells chained through next; nodes are reused after a rewind instead of being
    /// allocated again.
    /// </summary>
    internal class CellPool
    {
        private Cell first;
        private Cell last;
        internal CellPool()
        {
            Clear();
        }

        internal Cell Enqueue(int x, int y, int cover, int area)
        {
            // Takes the node after the cursor, creating one only when the chain has run out.
            Cell node = last.next;
            if (node == null)
            {
                node = new Cell(x, y, cover, area);
                last.next = node;
            }
            else
            {
                node.x = x;
                node.y = y;
                node.cover = cover;
                node.area = area;
                // Reused nodes keep old links, so both list pointers are cleared here.
                node.left = null;
                node.right = null;
            }
            last = last.next;
            return node;
        }

        /// <summary>
        /// Rewinds the cursor so the existing nodes get handed out again; their contents become
        /// stale.
        /// </summary>
        internal void Rewind()
        {
            last = first;
        }

        internal void Clear()
        {
            // The head is a sentinel and is never returned to callers.
            first = last = new Cell(32767, 32767, 0, 0);
        }
    }
}
