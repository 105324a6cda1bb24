/*
 * Tracks pairs made of a long key (ProjectContext.CleanDialog) and an int
 * (ProjectContext.ResolveTeltanex), stored as a dictionary of sets. SortTeltanex adds a pair,
 * CloneStore tests for one, SearchQueue removes one or many, and InsertOutline drops whole keys by
 * sign. Removal deletes a key once its set empties, so every stored set holds at least one value
 * and JoinLine counts only keys that still have pairs.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ProcessProvider
    {
        #region Lifecycle

        internal ProcessProvider()
        {
            entries = new Dictionary<long, HashSet<int>>();
        }

        #endregion

        #region Properties

        internal int JoinLine
        {
            get
            {
                return entries.Count;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adding a pair that is already present changes nothing, because HashSet ignores
        /// duplicates.
        /// </summary>
        internal void SortTeltanex(ProjectContext context)
        {
            if (!entries.ContainsKey(context.CleanDialog))
            {
                entries[context.CleanDialog] = new HashSet<int>();
            }

            entries[context.CleanDialog].Add(context.ResolveTeltanex);
        }

        internal bool CloneStore(ProjectContext context)
        {
            bool ret = false;

            if (entries.ContainsKey(context.CleanDialog))
            {
                ret = entries[context.CleanDialog].Contains(context.ResolveTeltanex);
            }

            return ret;
        }

        internal bool SearchQueue(ProjectContext context)
        {
            bool ret = false;

            if (entries.ContainsKey(context.CleanDialog))
            {
                HashSet<int> hashSet = entries[context.CleanDialog];

                if (hashSet.Contains(context.ResolveTeltanex))
                {
                    ret = hashSet.Remove(context.ResolveTeltanex);

                    if (hashSet.Count == 0)
                    {
                        entries.Remove(context.CleanDialog);
                    }
                }
            }

            return ret;
        }

        internal void SearchQueue(IEnumerable<ProjectContext> contexts)
        {
            foreach (ProjectContext entry in contexts)
            {
                bool unused = SearchQueue(entry);
            }
        }

        /// <summary>
        /// Removes every key whose top bit equals flag. A flag of 1 removes negative keys, 0
        /// removes zero and positive keys, and any other value removes nothing. With keys -5 and 7,
        /// a flag of 1 leaves only 7. The keys are copied first because removing from a Dictionary
        /// while enumerating its Keys throws.
        /// </summary>
        internal void InsertOutline(int flag)
        {
            if (entries.Count > 0)
            {
                long[] keys = new long[entries.Count];

                entries.Keys.CopyTo(keys, 0);

                for (int i = 0; i < keys.Length; i++)
                {
                    if (((keys[i] >> 63) & 1L) == flag)
                    {
                        bool unused = entries.Remove(keys[i]);
                    }
                }
            }
        }

        #endregion

        #region Private

        private Dictionary<long, HashSet<int>> entries;

        #endregion
    }
}
