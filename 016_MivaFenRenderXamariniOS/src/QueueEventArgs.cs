/*
 * Holds range-keyed tolerance tables and the index-mapping state for a page. ExtractDockingPane is
 * the shared binary search over a flat range table. CopyMemory and RebuildDisk call it with fixed
 * table pairs and fall back to the default tuples set in the constructor. OrderBitmap maps an
 * index through the browse table, the page view in viewInfo and the hit order.
 */
using System;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class QueueEventArgs
    {
        int hintPtr = 0;
        double queuedDrawingB = 0;
        double queuedDrawingM = 0;
        double queuedDrawingA = 0;
        double queuedRenderA = 0;
        double queuedRenderP = 0;
        double queuedRenderB = 0;
        private AddinType viewInfo;
        private bool fNeedCellDimText;
        private bool fNeedCellText = false;
        private ContextDictionary selectMarkDefn;
        private ContextDictionary handMarkDefn;
        private ContextDictionary browseMarkDefn;
        private ushort[] m_hitOrder;
        private ushort[] lastRender;
        private int[] m_selectionTolleranceLin;
        private int[] m_selectionTollerance;
        private int[] m_rangeTollerance;
        private int[] m_selectionDepth;

        /// <summary>
        /// The selection and depth range tables start null, so lookups fall back to these defaults:
        /// a 3-value tuple and a 5-value tuple, both spanning 0 to 65535.
        /// </summary>
        internal QueueEventArgs()
        {
            m_selectionTolleranceLin = new int[] { 0, 65535, 1000 };
            m_rangeTollerance = new int[] { 0, 65535, -1000, 500, 880 };
            lastRender = new ushort[] { };
            // Overrides the field initializer, so RebuildMethod starts true.
            fNeedCellText = true;
        }

        internal int DetachReference { get { return hintPtr; } set { hintPtr = value; } }
        internal double NavigateMethod { get { return queuedDrawingB; } set { queuedDrawingB = value; } }
        internal double UpdateTemplate { get { return queuedDrawingM; } set { queuedDrawingM = value; } }
        internal double SortStore { get { return queuedDrawingA; } set { queuedDrawingA = value; } }
        internal double JoinActivator { get { return queuedRenderA; } set { queuedRenderA = value; } }
        internal double ClearNetwork { get { return queuedRenderP; } set { queuedRenderP = value; } }
        internal double DisposeAction { get { return queuedRenderB; } set { queuedRenderB = value; } }
        internal AddinType CloneNode { get { return viewInfo; } set { viewInfo = value; } }
        internal bool SortAction { get { return fNeedCellDimText; } set { fNeedCellDimText = value; } }
        internal bool RebuildMethod { get { return fNeedCellText; } set { fNeedCellText = value; } }
        internal ContextDictionary SortRegistry { get { return selectMarkDefn; } set { selectMarkDefn = value; } }
        internal ContextDictionary AllocateReference { get { return handMarkDefn; } set { handMarkDefn = value; } }
        internal ContextDictionary UpdateView { get { return browseMarkDefn; } set { browseMarkDefn = value; } }
        internal ushort[] ConnectAssistant { get { return m_hitOrder; } set { m_hitOrder = value; } }
        internal ushort[] CloneBookmark { get { return lastRender; } set { lastRender = value; } }
        internal int[] CleanDeployment { get { return m_selectionTolleranceLin; } set { m_selectionTolleranceLin = value; } }
        internal int[] DetachDockingPane { get { return m_selectionTollerance; } set { m_selectionTollerance = value; } }
        internal int[] RegisterSymbol { get { return m_rangeTollerance; } set { m_rangeTollerance = value; } }
        internal int[] BatchBuildPath { get { return m_selectionDepth; } set { m_selectionDepth = value; } }
        /// <summary>
        /// Uses the 3-value default, so result needs at least three slots; returns whether a range
        /// matched.
        /// </summary>
        internal bool CopyMemory(int value, double[] result) { return ExtractDockingPane(value, result, m_selectionTollerance, m_selectionTolleranceLin); }

        /// <summary>
        /// result needs as many slots as m_rangeTollerance, five by default. On a miss, including a
        /// null m_selectionDepth, the default is already copied; result[3] is then replaced by half
        /// the third selection value, which with the defaults is 1000 / 2 = 500.
        /// </summary>
        internal void RebuildDisk(int value, double[] result)
        {
            if (!ExtractDockingPane(value, result, m_selectionDepth, m_rangeTollerance))
            {
                double[] tollerances = new double[3];
                ExtractDockingPane(value, tollerances, m_selectionTollerance, m_selectionTolleranceLin);
                result[3] = tollerances[2] / 2;
            }
        }

        /// <summary>
        /// ranges is a flat array of tuples, each tollerances.Length long, whose first two entries
        /// are an inclusive low and high bound, sorted and non-overlapping; a trailing partial
        /// tuple is dropped by the integer division. Example with ranges {0,9,5, 10,19,7}: for 12,
        /// mid 0 gives 12 &gt; 9 so low becomes 1, then mid 1 contains 12 and {10,19,7} is copied.
        /// </summary>
        internal bool ExtractDockingPane(int value, double[] result, int[] ranges, int[] tollerances)
        {										// return true if found
            int tupleLength = tollerances.Length;
            bool found = false;						// return
            // A missing table counts as a miss, so false is returned after copying the default.
            if (ranges == null) { System.Array.Copy(tollerances, result, tupleLength); return found; }	// if not set, use catchall

            int low = 0;
            int high = (ranges.Length / tupleLength) - 1;
            while (low <= high)						// binary search
            {
                int mid = (low + high) >> 1;
                if (value < ranges[tupleLength * mid])
                {									// try the bottom half of the list
                    high = (mid - 1);
                }
                else if (value > ranges[(tupleLength * mid) + 1])
				{									// try the top half of the list
                    low = (mid + 1);
                }
                else
				{									// value lies in this range
                    System.Array.Copy(ranges, tupleLength * mid, result, 0, tupleLength);
                    found = true;
                    break;
                }
            }										// return default tollerances
            // Either branch fills result, so callers always get a full tuple.
            if (!found) { System.Array.Copy(tollerances, result, tupleLength); }
            return found;
        }

        /// <summary>
        /// Maps an index through the browse table, then the page view (both only when the browse
        /// table is set), then the hit order; viewInfo must be set or this throws.
        /// </summary>
        internal int OrderBitmap(int index)
        {
            if (viewInfo.CheckXmlFile != null)
            {
                if (browseMarkDefn != null)
                {
                    index = browseMarkDefn.DisableMenuItem(index);
                    index = viewInfo.CheckXmlFile.CleanVector(index);
                }
                // A null hit order or an index outside it leaves the index as mapped so far.
                if (m_hitOrder != null && index < m_hitOrder.Length && index >= 0) return m_hitOrder[index];
                return index;
            }
            // Without a page view neither the browse table nor the hit order is applied.
            return index;
        }
    }
}
