/*
 * Keeps a set of int values per long key, both read from a ConditionScope (ClearProject as key,
 * UncheckGroup as value), and supports adding, testing and removing pairs plus bulk removal of
 * keys by their sign bit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.View.Wpf
{
    internal class ControlTree
    {
        /// <summary>
        /// Every key maps to a non-empty set: UnregisterPane adds a value whenever it creates a
        /// set, and CloseDomain drops a set once it empties.
        /// </summary>
        private Dictionary<long, HashSet<int>> queue;
        internal ControlTree()
        {
            queue = new Dictionary<long,HashSet<int>>();
        }

        /// <summary>
        /// Counts distinct keys, not stored values.
        /// </summary>
        internal int RegisterTemplate { get { return queue.Count; } }

        internal void UnregisterPane(ConditionScope scope)
        {
            if (this.queue.ContainsKey(scope.ClearProject) == false)
            {
                this.queue[scope.ClearProject] = new HashSet<int>();
            }

            // Adding a value already in the set is ignored by the HashSet.
            bool added = this.queue[scope.ClearProject].Add(scope.UncheckGroup);
        }

        internal bool DisposeMemory(ConditionScope scope)
        {
            bool result = false;

            if (this.queue.ContainsKey(scope.ClearProject))
            {
                result = this.queue[scope.ClearProject].Contains(scope.UncheckGroup);
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the pair existed and was removed; a key whose set empties is
        /// dropped.
        /// </summary>
        internal bool CloseDomain(ConditionScope scope)
        {
            bool result = false;

            if (this.queue.ContainsKey(scope.ClearProject))
            {
                HashSet<int> workItem = this.queue[scope.ClearProject];

                if (workItem.Contains(scope.UncheckGroup))
                {
                    result = workItem.Remove(scope.UncheckGroup);

                    if (workItem.Count == 0)
                    {
                        this.queue.Remove(scope.ClearProject);
                    }
                }
            }

            return result;
        }

        internal void CloseDomain(IEnumerable<ConditionScope> scopes)
        {
            foreach (ConditionScope scope in scopes)
            {
                CloseDomain(scope);
            }
        }

        /// <summary>
        /// Keys are copied first because removing from a Dictionary while enumerating its Keys
        /// throws. (key &gt;&gt; 63) &amp; 1 is 1 for negative keys and 0 otherwise (-5 gives 1, 7
        /// gives 0), so kind 1 drops all negative keys, kind 0 all others, and any other kind drops
        /// none.
        /// </summary>
        internal void SelectDatabase(int kind)
        {
            if (this.queue.Count > 0)
            {
                long[] keys = new long[this.queue.Count];
                this.queue.Keys.CopyTo(keys, 0);

                for (int i = 0; i < keys.Length; i++)
                {
                    if (((keys[i] >> 63) & 1) == kind)
                    {
                        bool removed = this.queue.Remove(keys[i]);
                    }
                }
            }
        }
    }
}
