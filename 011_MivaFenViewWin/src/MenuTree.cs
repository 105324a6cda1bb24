/*
 * Tracks, for each CheckTeltanex value of a DriveList record, the set of its SaveMenu values.
 * Adding creates the set on first use, and removing deletes a key once its set is empty. So every
 * stored key keeps at least one value, and DeployAspect counts keys, not values. GenerateTreeNode
 * drops whole keys by their top bit, whatever values they hold.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Class to count memory bits.
    /// </summary>
    internal class MenuTree
    {
        // dictionary that maps object id and version to hash codes;
        private Dictionary<long, HashSet<int>> trackedBits;

        /// <summary>
        /// Maps each CheckTeltanex key to the set of SaveMenu values tracked under it.
        /// </summary>
        internal MenuTree()
        {
            trackedBits = new Dictionary<long, HashSet<int>>();
        }

        internal int DeployAspect
        {
            get { return trackedBits.Count; }
        }

        internal void SplitDockingPane(DriveList record)
        {
            if (!this.trackedBits.ContainsKey(record.CheckTeltanex))
            {
                this.trackedBits[record.CheckTeltanex] = new HashSet<int>();
            }
            // HashSet ignores a duplicate SaveMenu, so adding the same record twice stores it
            // once.
            bool tmpAdded = this.trackedBits[record.CheckTeltanex].Add(record.SaveMenu);
        }

        internal bool IncreaseXmlFile(DriveList record)
        {
            bool checkExistance = false;
            if (this.trackedBits.ContainsKey(record.CheckTeltanex))
            {
                checkExistance = this.trackedBits[record.CheckTeltanex].Contains(record.SaveMenu);
            }
            return checkExistance;
        }

        /// <summary>
        /// Returns true only when the pair was present and removed; an unknown key or value gives
        /// false.
        /// </summary>
        internal bool NavigateSelection(DriveList record)
        {
            bool isDeallocated = false;
            if (this.trackedBits.ContainsKey(record.CheckTeltanex))
            {
                HashSet<int> outdatedBits = this.trackedBits[record.CheckTeltanex];
                if (outdatedBits.Contains((record.SaveMenu)))
                {
                    isDeallocated = outdatedBits.Remove(record.SaveMenu);
                    if (outdatedBits.Count == 0)
                    {
                        bool removed = this.trackedBits.Remove(record.CheckTeltanex);
                    }
                }
            }

            return isDeallocated;
        }

        internal void NavigateSelection(IEnumerable<DriveList> records)
        {
            foreach (DriveList record in records)
            {
                bool ignored = this.NavigateSelection(record);
            }
        }

        internal void GenerateTreeNode(int flag)
        {
            if (this.trackedBits.Count > 0)
            {
                // The keys are copied to an array first because removing from a Dictionary while
                // enumerating its Keys throws.
                long[] trackedObjects = new long[this.trackedBits.Count];
                this.trackedBits.Keys.CopyTo(trackedObjects, 0);
                for (int index = 0; index < trackedObjects.Length; index++)
                {
                    // Shifting a long right by 63 and masking with 1 gives its sign bit: key -5
                    // gives 1 and key 7 gives 0. So flag 1 removes negative keys, flag 0 removes
                    // the rest, and any other flag removes nothing.
                    if (((trackedObjects[index] >> 63) & 1) == flag)
                    {
                        this.trackedBits.Remove(trackedObjects[index]);
                    }
                }
            }
        }
    }
}
