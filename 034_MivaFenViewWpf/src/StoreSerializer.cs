/*
 * Least-recently-used cache from PdfPage to EmulatorSet, capped by DeployPartition (32 by
 * default). Each read or write stamps the entry with the current ticks, and inserting a new page
 * beyond the cap evicts the entry with the oldest stamp. PrintResource empties the cache after
 * clearing each stored value's OrderAssistant and PrintResource.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    internal class StoreSerializer
    {
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal StoreSerializer()
        {
            this.capacity = 32;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// Lowering the cap evicts nothing at once; each later new page then adds one entry and
        /// removes one, so the count stays where it was.
        /// </summary>
        internal int DeployPartition
        {
            get
            {
                return this.capacity;
            }
            set
            {
                this.capacity = value;
            }
        }

        /// <summary>
        /// Updating a page already present only refreshes its value and stamp and never evicts.
        /// </summary>
        internal void DeleteBookmark(PdfPage page, EmulatorSet value)
        {
            if (this.entries.ContainsKey(page))
            {
                CacheEntry re = this.entries[page];
                re.value = value;
                re.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry re = new CacheEntry(value);
                re.lastAccess = DateTime.Now.Ticks;
                this.entries[page] = re;
                // Inserting the 33rd page at the default cap removes the entry touched longest
                // ago, found by a full scan.
                if (this.entries.Count > this.capacity)
                {
                    long d = long.MaxValue;
                    PdfPage de = null;
                    using (var enumerator = this.entries.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var kvp = enumerator.Current;
                            if (kvp.Value.lastAccess < d)
                            {
                                d = kvp.Value.lastAccess;
                                de = kvp.Key;
                            }
                        }
                    }
                    if (de != null)
                    {
                        this.entries.Remove(de);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a page that is not cached; a hit refreshes the entry's stamp.
        /// </summary>
        internal EmulatorSet DeleteConnection(PdfPage page)
        {
            EmulatorSet result = null;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry re = this.entries[page];
                re.lastAccess = DateTime.Now.Ticks;
                result = re.value;
            }
            return result;
        }

        /// <summary>
        /// Removes the entry without clearing the stored value's lists.
        /// </summary>
        internal void OrderAssistant(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Empties each stored value's annotation slots and drops its text fragments before the
        /// entries themselves are removed.
        /// </summary>
        internal void PrintResource()
        {
            using (var enumerator = this.entries.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var kvp = enumerator.Current;
                    kvp.Value.value.OrderAssistant.Clear();
                    kvp.Value.value.PrintResource = null;
                }
            }
            this.entries.Clear();
        }

        private class CacheEntry
        {
            internal EmulatorSet value;
            internal long lastAccess;

            internal CacheEntry(EmulatorSet value)
            {
                this.value = value;
            }
        }
    }
}
