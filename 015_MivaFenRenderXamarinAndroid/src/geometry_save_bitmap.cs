/*
 * Keeps a reusable singly linked chain of four-int nodes behind a sentinel head, linked through
 * activeCancel. NavigateMenuItem hands out the node after the cursor, reusing a leftover node or
 * appending a new one, and then advances the cursor. OrderMenuItem rewinds the cursor to the head
 * so the next pass reuses the same nodes in order, and QuoteSolution starts a fresh chain.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Provides a pool of reusable nodes.
    /// </summary>
    internal class ViewProvider
    {
        #region Fields

        private PathInvoker head;
        private PathInvoker current;

        #endregion Fields

        #region Constructors

        internal ViewProvider()
        {
            QuoteSolution();
        }

        #endregion Constructors

        #region Methods

        internal PathInvoker NavigateMenuItem(int row, int column, int rowExtent, int columnExtent)
        {
            // A node left after the cursor from an earlier pass is reused; a null here means the
            // chain must grow.
            PathInvoker node = current.activeCancel;

            if (node == null)
            {
                // LET'S ADD A NODE
                node = new PathInvoker(row, column, rowExtent, columnExtent);
                current.activeCancel = node;
            }
            else
            {
                // LET'S USE A NODE FROM AVAILABLE NODES FROM THE POOL
                node.versionCache = row;
                node.rootContainer = column;
                node.containerCache = rowExtent;
                node.cancelEnabled = columnExtent;
                // Only outputList and optionsMap are cleared; activeCancel is kept so the rest of
                // the pooled chain stays reachable.
                node.outputList = null;
                node.optionsMap = null;
            }

            current = current.activeCancel;
            return node;
        }

        internal void OrderMenuItem()
        {
            current = head;
        }

        internal void QuoteSolution()
        {
            // A new sentinel with row and column 32767 and zero extents; nodes linked from the old
            // head are no longer reachable from head.
            head = current = new PathInvoker(32767, 32767, 0, 0); // sentinel
        }

        #endregion
    }

    /// <summary>
    /// Pooled node holding a row, a column, two extents and three links; ViewProvider chains nodes
    /// through activeCancel.
    /// </summary>
    internal class PathInvoker
    {
        #region Fields

        internal  int   versionCache;
        internal  int   rootContainer;
        internal  int      containerCache;
        internal  int      cancelEnabled;
        internal  PathInvoker    outputList;
        internal  PathInvoker    activeCancel;
        internal  PathInvoker    optionsMap;
        #endregion

        #region Constructors

        internal PathInvoker(int row, int column, int rowExtent, int columnExtent)
        {
            versionCache = row;
            rootContainer = column;
            // As in NavigateMenuItem, rowExtent goes into containerCache and columnExtent into
            // cancelEnabled.
            cancelEnabled = columnExtent;
            containerCache = rowExtent;
        }

        #endregion

        #region Methods

        internal   void RebuildToolbar(int row, int column, int rowExtent, int columnExtent)
        {
            versionCache = row;
            rootContainer = column;
            cancelEnabled = columnExtent;
            containerCache = rowExtent;
        }

        internal   void NavigateRegistry(int row, int column)
        {
            versionCache = row;
            rootContainer = column;
        }

        internal  void RemoveStream(int rowExtent, int columnExtent)
        {
            cancelEnabled = columnExtent;
            containerCache = rowExtent;
        }

        internal  void SplitTextFile(int rowExtent, int columnExtent)
        {
            // CORRECT BOUNDS
            cancelEnabled += columnExtent;
            // Grows the extents by the given amounts: containerCache 3 and cancelEnabled 4 plus 2
            // and 1 become 5 and 5.
            containerCache += rowExtent;
        }

        #endregion
    }
}
