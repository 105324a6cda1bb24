using System;

namespace SeldaZo
{
    /// <summary>
    /// A double-ended queue of doubles held in one array, where live items sit between the front
    /// and back indices.
    /// </summary>
    internal class SelectionEditor
    {
        private bool rootUserData;

        private double[] nodeCount;

        /// <summary>
        /// Index of the back (most recently added) item; -1 when nothing has been added since the
        /// last reset.
        /// </summary>
        private int lastCaption;

        /// <summary>
        /// Index of the front item. Front removals advance it, so slots before it stay unused until
        /// the queue empties.
        /// </summary>
        private int lastFilter;

        internal SelectionEditor()
            : this(128)
        {
        }

        internal SelectionEditor(int rootUserData)
            : this(rootUserData, false)
        {
        }

        internal SelectionEditor(int rootUserData, bool nodeCount)
        {
            this.nodeCount = new double[rootUserData];
            lastCaption = -1;
            lastFilter = 0;
            this.rootUserData = nodeCount;
        }

        internal int DisableMemory
        {
            get
            {
                // The item count. With the reset values (-1 and 0) this gives 0.
                return lastCaption - lastFilter + 1;
            }
        }

        internal void CleanServer(double rootUserData)
        {
            // Grows by 128 slots only when the back reaches the array end. Space freed at the
            // front is not reclaimed here.
            if (lastCaption + 1 >= nodeCount.Length)
            {
                double[] array = new double[nodeCount.Length + 128];
                System.Array.Copy(nodeCount, 0, array, 0, nodeCount.Length);
                nodeCount = array;
            }
            lastCaption++;
            nodeCount[lastCaption] = rootUserData;
        }

        internal double HideStub()
        {
            if (DisableMemory == 0)
            {
                return 0d;
            }
            return nodeCount[lastCaption];
        }

        /// <summary>
        /// Removes from the back. An empty queue yields 0 instead of failing.
        /// </summary>
        internal double IncreasePage()
        {
            if (DisableMemory == 0)
            {
                return 0d;
            }
            double result = nodeCount[lastCaption];
            lastCaption--;
            // Once the last item is taken, both indices return to their starting values, so the
            // array is reused from slot 0.
            if (DisableMemory == 0)
            {
                SplitAspect();
            }
            return result;
        }

        internal double IncreasePackage()
        {
            if (DisableMemory == 0)
            {
                return 0d;
            }
            // Removes from the front, the opposite end to the pop above.
            double result = nodeCount[lastFilter];
            lastFilter++;
            if (DisableMemory == 0)
            {
                SplitAspect();
            }
            return result;
        }

        internal void SplitAspect()
        {
            lastCaption = -1;
            lastFilter = 0;
        }

        [System.Runtime.CompilerServices.IndexerName("SaveOutline")]
        internal double this[int rootUserData]
        {
            get
            {
                // The position is relative to the current front, so [0] is the oldest remaining
                // item.
                return nodeCount[rootUserData + lastFilter];
            }
        }

        /// <summary>
        /// Rotates the top rootUserData items by nodeCount places. For [a,b,c], a shift of 1 gives
        /// [c,a,b] and a shift of -1 gives [b,c,a].
        /// </summary>
        internal void UncheckBookmark(int rootUserData, int nodeCount)
        {
            // A zero count, a zero shift, or a shift that is a whole multiple of the count leaves
            // the order unchanged.
            if (rootUserData == 0 || nodeCount == 0 || nodeCount % rootUserData == 0)
            {
                return;
            }
            // The remainder keeps the sign of the shift, so negative shifts go to the else branch.
            nodeCount %= rootUserData;
            double[] array = new double[rootUserData];
            if (nodeCount > 0)
            {
                int target = nodeCount;
                for (int i = 0; i < rootUserData; i++)
                {
                    array[target] = this.nodeCount[lastCaption - rootUserData + 1 + i];
                    target++;
                    if (target >= array.Length)
                    {
                        target = 0;
                    }
                }
            }
            else
            {
                // Starts writing at count-1+shift. With count 3 and shift -1 that is slot 1, and
                // the writes wrap backwards.
                int target = array.Length + nodeCount - 1;
                for (int source = rootUserData - 1; source >= 0; source--)
                {
                    array[target] = this.nodeCount[lastCaption - (rootUserData - 1 - source)];
                    target--;
                    if (target < 0)
                    {
                        target = array.Length - 1;
                    }
                }
            }
            // Writes the rotated block back over the same top slots it was read from.
            System.Array.Copy(array, 0, this.nodeCount, lastCaption - array.Length + 1, array.Length);
        }
    }
}
