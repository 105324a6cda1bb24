namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A pool of cells chained through cancelMap; nodes are reused after a rewind instead of being
    /// allocated again.
    /// </summary>
    internal class ProcessConverter
    {
        private ComponentLayout first;
        private ComponentLayout last;
        internal ProcessConverter()
        {
            AllocateSymbol();
        }

        internal ComponentLayout CheckToolbox(int x, int y, int cover, int area)
        {
            // Takes the node after the cursor, creating one only when the chain has run out.
            ComponentLayout node = last.cancelMap;
            if (node == null)
            {
                node = new ComponentLayout(x, y, cover, area);
                last.cancelMap = node;
            }
            else
            {
                node.timer = x;
                node.nextContainer = y;
                node.valuesMap = cover;
                node.captionEnabled = area;
                // Reused nodes keep old links, so both list pointers are cleared here.
                node.containerID = null;
                node.windowLength = null;
            }
            last = last.cancelMap;
            return node;
        }

        /// <summary>
        /// Rewinds the cursor so the existing nodes get handed out again; their contents become
        /// stale.
        /// </summary>
        internal void HideBookmark()
        {
            last = first;
        }

        internal void AllocateSymbol()
        {
            // The head is a sentinel and is never returned to callers.
            first = last = new ComponentLayout(32767, 32767, 0, 0);
        }
    }
}
