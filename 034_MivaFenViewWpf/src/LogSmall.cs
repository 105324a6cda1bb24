/*
 * Tracks a set of (long key, int value) pairs taken from SolutionStack, grouping values by key.
 * Removing a key's last value also drops the key, so Count equals the number of keys that still
 * hold at least one value.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal class LogSmall
    {
        private Dictionary<long, HashSet<int>> logDictionary;

        internal LogSmall()
        {
            logDictionary = new Dictionary<long, HashSet<int>>();
        }

        /// <summary>
        /// Counts distinct keys, not stored pairs.
        /// </summary>
        internal int Count
        {
            get { return logDictionary.Count; }
        }

        /// <summary>
        /// Adding a pair that is already present leaves the set unchanged, because HashSet ignores
        /// duplicates.
        /// </summary>
        internal void AddLog(SolutionStack logData)
        {
            if (!logDictionary.ContainsKey(logData.SaveConfig))
                logDictionary[logData.SaveConfig] = new HashSet<int>();

            logDictionary[logData.SaveConfig].Add(logData.DisableGroup);
        }

        /// <summary>
        /// An absent key returns false without creating an entry.
        /// </summary>
        internal bool Contains(SolutionStack logData)
        {
            bool result = false;

            if (logDictionary.ContainsKey(logData.SaveConfig))
            {
                result = logDictionary[logData.SaveConfig].Contains(logData.DisableGroup);
            }

            return result;
        }

        internal bool Remove(SolutionStack logData)
        {
            bool result = false;
            if (logDictionary.ContainsKey(logData.SaveConfig))
            {
                HashSet<int> pages = logDictionary[logData.SaveConfig];
                if (pages.Contains(logData.DisableGroup))
                {
                    result = pages.Remove(logData.DisableGroup);
                    // An emptied set is removed, so its key no longer adds to Count.
                    if (pages.Count == 0)
                        logDictionary.Remove(logData.SaveConfig);
                }
            }
            return result;
        }

        /// <summary>
        /// Items that are not present are skipped silently.
        /// </summary>
        internal void Remove(IEnumerable<SolutionStack> logData)
        {
            foreach (SolutionStack item in logData)
            {
                Remove(item);
            }
        }

        internal void RemoveLogForDocument(int documentLogID)
        {
            if (logDictionary.Count > 0)
            {
                // The keys are copied first, because removing from a Dictionary while enumerating
                // its Keys throws InvalidOperationException.
                long[] keys = new long[logDictionary.Count];
                logDictionary.Keys.CopyTo(keys, 0);

                for (int i = 0; i < keys.Length; i++)
                {
                    // Shift binds tighter than &, so this reads bit 63, the sign bit, giving 0 or
                    // 1; a key of -5 yields 1 and 42 yields 0, so only documentLogID 0 or 1 can
                    // match.
                    if ((keys[i] >> 63 & 1) == documentLogID)
                    {
                        bool ret = logDictionary.Remove(keys[i]);
                    }
                }
            }
        }
    }
}
