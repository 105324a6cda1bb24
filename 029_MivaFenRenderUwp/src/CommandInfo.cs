/*
 * Keeps doubles in a growable array as a stack whose live items sit between a bottom index and a
 * top index. Values are pushed, peeked and popped at the top, removed from the bottom, and read by
 * position from the bottom, and the top block of items can be rotated. Peeks and removals on an
 * empty stack return 0, and emptying it from either end resets both indices so storage restarts at
 * slot 0.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    internal class CommandInfo
    {
        private bool rootPath;
        /// <summary>
        /// Backing storage; live items occupy slots variableSet through wrapperMap inclusive.
        /// </summary>
        private double[] activeTimer;
        private int wrapperMap;
        private int variableSet;

        // section constructors

        internal CommandInfo()
            : this(128)
        {
        }

        internal CommandInfo(int rootPath)
            : this(rootPath, false)
        {
        }

        internal CommandInfo(int rootPath, bool activeTimer)
        {
            this.activeTimer = new double[rootPath];

            // A top of -1 with a bottom of 0 makes the count zero.
            wrapperMap = -1;
            variableSet = 0;

            this.rootPath = activeTimer;
        }

        // section properties

        internal int ShowPage
        {
            // Item count; for example, bottom 2 and top 4 give 3 items.
            get { return wrapperMap - variableSet + 1; }
        }

        // section methods

        internal void ConnectProject(double rootPath)
        {
            // Grows by 128 slots only when the next top slot would fall past the end.
            if (wrapperMap + 1 >= activeTimer.Length)
            {
                var items = new double[activeTimer.Length + 128];
                Array.Copy(activeTimer, 0, items, 0, activeTimer.Length);
                activeTimer = items;
            }

            wrapperMap++;

            activeTimer[wrapperMap] = rootPath;
        }

        internal double OrderStore()
        {
            if (ShowPage == 0)
                return 0;

            return activeTimer[wrapperMap];
        }

        internal double ClosePage()
        {
            if (ShowPage == 0)
                return 0;

            double getNowTimer = activeTimer[wrapperMap];

            wrapperMap--;

            // Resetting here keeps a drained stack from drifting toward the end of the array.
            if (ShowPage == 0)
                ReplaceTreeNode();

            return getNowTimer;
        }

        internal double CloseServer()
        {
            if (ShowPage == 0)
                return 0;

            // Removes from the bottom, so items can also be taken out first-in first-out.
            double getNowTimer = activeTimer[variableSet];

            variableSet++;

            if (ShowPage == 0)
                ReplaceTreeNode();

            return getNowTimer;
        }

        internal void ReplaceTreeNode()
        {
            wrapperMap = -1;
            variableSet = 0;
        }

        // section indexers

        [IndexerName("DisconnectStream")]
        internal double this[int rootPath]
        {
            // Index 0 is the bottom live item.
            get { return activeTimer[rootPath + variableSet]; }
        }

        internal void DisconnectDatabase(int rootPath, int activeTimer)
        {
            // Rotates the top rootPath items by activeTimer places; a shift that is a whole
            // multiple of the block size changes nothing.
            if (rootPath == 0 || activeTimer == 0)
                return;

            if (activeTimer % rootPath == 0)
                return;

            // The C# remainder keeps the sign of the shift, so a negative shift stays negative.
            activeTimer %= rootPath;

            var wellHistory = new double[rootPath];

            if (activeTimer > 0)
            {
                // Item i of the block moves to slot (i + shift) mod size; block a,b,c with c on
                // top and shift 1 becomes c,a,b.
                int readDatabase = activeTimer;

                for (int index = 0; index < rootPath; index++)
                {
                    wellHistory[readDatabase] = this.activeTimer[wrapperMap - rootPath + 1 + index];

                    readDatabase++;

                    if (readDatabase >= wellHistory.Length)
                        readDatabase = 0;
                }
            }
            else
            {
                // For size 3 and shift -1 this starts at slot 1: c goes to 1, b to 0, a wraps to
                // 2, giving b,c,a.
                int readDatabase = wellHistory.Length + activeTimer - 1;

                for (int index = rootPath - 1; index >= 0; index--)
                {
                    wellHistory[readDatabase] = this.activeTimer[wrapperMap - (rootPath - 1 - index)];

                    readDatabase--;

                    if (readDatabase < 0)
                        readDatabase = wellHistory.Length - 1;
                }
            }

            // Writes the rotated block back over the same top slots.
            Array.Copy(wellHistory, 0, this.activeTimer, wrapperMap - wellHistory.Length + 1, wellHistory.Length);
        }
    }
}
