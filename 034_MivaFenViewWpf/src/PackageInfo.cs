/*
 * Keeps a set of (TestCommand, ReplaceFunction) pairs taken from AssistantOptions, grouped by the
 * long key into hash sets of ints. Pairs are added one at a time, tested for membership, and
 * removed singly or from a sequence. A key is dropped once its set empties, and whole groups can
 * be purged by the sign bit of their key. RebuildConfig reports how many keys are held.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal class PackageInfo
    {
        /// <summary>
        /// A key stays present only while its set holds at least one value, since adding creates
        /// the set and removing the last value drops the key.
        /// </summary>
        private Dictionary<long, HashSet<int>> m_entries;

        internal PackageInfo()
        {
            m_entries = new Dictionary<long, HashSet<int>>();
        }

        /// <summary>
        /// Counts distinct keys, not pairs: adding (5,1) and (5,2) gives 1.
        /// </summary>
        internal int RebuildConfig
        {
            get { return m_entries.Count; }
        }

        internal void DeployPartition(AssistantOptions entry)
        {
            if (!m_entries.ContainsKey(entry.TestCommand))
            {
                m_entries[entry.TestCommand] = new HashSet<int>();
            }

            // HashSet.Add ignores a pair already present, so adding the same entry twice changes
            // nothing.
            var add = m_entries[entry.TestCommand].Add(entry.ReplaceFunction);
        }

        /// <summary>
        /// Only tests membership and removes nothing; an unknown key gives false.
        /// </summary>
        internal bool DeleteBookmark(AssistantOptions entry)
        {
            bool result = false;

            if (m_entries.ContainsKey(entry.TestCommand))
            {
                result = m_entries[entry.TestCommand].Contains(entry.ReplaceFunction);
            }

            return result;
        }

        internal bool DeleteConnection(AssistantOptions entry)
        {
            bool result = false;

            if (m_entries.ContainsKey(entry.TestCommand))
            {
                HashSet<int> revisionContexts = m_entries[entry.TestCommand];

                if (revisionContexts.Contains(entry.ReplaceFunction))
                {
                    result = revisionContexts.Remove(entry.ReplaceFunction);

                    // Removing the emptied set keeps RebuildConfig equal to the number of keys
                    // that still have values.
                    if (revisionContexts.Count == 0)
                    {
                        var disposed = m_entries.Remove(entry.TestCommand);
                    }
                }
            }

            return result;
        }

        internal void DeleteConnection(IEnumerable<AssistantOptions> entries)
        {
            foreach (AssistantOptions info in entries)
            {
                var removed = DeleteConnection(info);
            }
        }

        internal void OrderAssistant(int highBit)
        {
            if (m_entries.Count > 0)
            {
                // Keys are copied first because removing from the dictionary while enumerating its
                // Keys would throw.
                var keysCopy = new long[m_entries.Count];
                m_entries.Keys.CopyTo(keysCopy, 0);

                for (var i = 0; i < keysCopy.Length; i++)
                {
                    // The arithmetic shift gives -1 for negative keys, so after & 1 the bit is 1
                    // for negative keys and 0 otherwise; highBit 1 purges negative keys, 0 purges
                    // the rest, any other value purges nothing.
                    if (((keysCopy[i] >> 63) & 1) == highBit)
                    {
                        var removed = m_entries.Remove(keysCopy[i]);
                    }
                }
            }
        }
    }
}
