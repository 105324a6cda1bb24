/*
 * Holds a dictionary from input values to indexes. It is built either from an array or from a
 * stream in one of two formats. In a plain list, each value's index is its position. In ranges,
 * each value between a first and last bound gets a rising index. UncheckDockingPane returns the
 * index or a SaveLine sentinel, and ReplaceStream tests membership. The table readers use this to
 * decide which entries can start a match.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal class PathAttribute : ViewCollection
    {
        #region Constructors

        internal PathAttribute()
        {
            childLock = new Dictionary<int, int>();
        }

        internal PathAttribute(int[] lineAvailable, int managerInitialized) : this()
        {
            // Only the first managerInitialized entries are visited, stepping by a SaveLine
            // constant. A value seen twice keeps the later index.
            for (int i = 0; i < managerInitialized; i += PaneManagerContextEditor.SaveLine(1630443))
            {
                childLock[lineAvailable[i]] = i;
            }
        }

        #endregion


        #region Methods

        internal static PathAttribute QuotePackage(Stream lineAvailable)
        {
            bool success = true;

            var map = new PathAttribute();

            ushort format = ViewCollection.UpdateAddin(lineAvailable, ref success);
            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref success);

            int valueCount = 0;

            // The format decides how many values follow: either the count itself, or the count
            // times a SaveLine constant for grouped entries. An unknown format leaves valueCount
            // at zero, so no values are read and the map stays empty.
            if (format == PaneManagerContextEditor.SaveLine(1630371))
            {
                valueCount = count;
            }
            else if (format == PaneManagerContextEditor.SaveLine(1630375))
            {
                valueCount = count * PaneManagerContextEditor.SaveLine(1630379);
            }
            else
            {
                success = false;
            }

            if (valueCount > 0)
            {
                var values = new ushort[valueCount];
                ViewCollection.ReplaceVector(lineAvailable, values, ref success);

                if (format == PaneManagerContextEditor.SaveLine(1630391))
                {
                    for (int j = 0; j < values.Length; j += PaneManagerContextEditor.SaveLine(1630403))
                    {
                        // The stored index is the position j in the values array. Duplicate values
                        // keep the last position.
                        map.childLock[values[j]] = j;
                    }
                }
                else if (format == PaneManagerContextEditor.SaveLine(1630395))
                {
                    for (int j = 0; j < values.Length; j += PaneManagerContextEditor.SaveLine(1630431))
                    {
                        int first = values[j];
                        int last = values[j + PaneManagerContextEditor.SaveLine(1630411)];
                        int index = values[j + PaneManagerContextEditor.SaveLine(1630415)];

                        // Every value from first through last, inclusive, is mapped, and the index
                        // rises as k rises. If first is greater than last, nothing is added.
                        for (int k = first; k <= last; k += PaneManagerContextEditor.SaveLine(1630423))
                        {
                            map.childLock[k] = index;
                            index += PaneManagerContextEditor.SaveLine(1630419);
                        }
                    }
                }
            }

            return map;
        }

        internal int UncheckDockingPane(int lineAvailable)
        {
            if (childLock.ContainsKey(lineAvailable))
            {
                return childLock[lineAvailable];
            }

            // Callers compare against this one sentinel instead of checking membership first.
            return PaneManagerContextEditor.SaveLine(1630435);
        }

        internal bool ReplaceStream(int lineAvailable)
        {
            return childLock.ContainsKey(lineAvailable);
        }

        /// <summary>
        /// Removing an absent value leaves the map unchanged, because Dictionary.Remove returns
        /// false instead of throwing.
        /// </summary>
        internal void ConnectFunction(int lineAvailable)
        {
            childLock.Remove(lineAvailable);
        }

        #endregion


        #region Private Fields

        private Dictionary<int, int> childLock;

        #endregion
    }
}
