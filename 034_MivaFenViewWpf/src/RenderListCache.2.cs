/*
 * Keeps render lists for recently used pages up to a capacity and evicts the entry touched longest
 * ago. Add and Get both stamp an entry with the current DateTime.Now ticks. When a new page pushes
 * the count over the capacity, Add scans for the smallest stamp. There is no locking.
 */
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class RenderListCache
    {
        /// <summary>
        /// Defaults to 32. Setting it does not trim the cache; only a later Add of a new page
        /// removes an entry, and at most one per call, so lowering it from 32 to 20 leaves 32
        /// entries until more pages arrive.
        /// </summary>
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal RenderListCache()
        {
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int Capacity
        {
            get
            {
                return capacity;
            }
            set
            {
                capacity = value;
            }
        }

        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            // Re-adding a known page replaces its list and refreshes its stamp but never evicts,
            // since the count does not change.
            if (entries.ContainsKey(page))
            {
                CacheEntry cacheEntry = entries[page];
                cacheEntry.renderList = renderList;
                cacheEntry.lastAccess = System.DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry cacheEntry = new CacheEntry(renderList);
                cacheEntry.lastAccess = System.DateTime.Now.Ticks;
                entries[page] = cacheEntry;
                // Example: with capacity 32, adding the 33rd distinct page makes the count 33, so
                // the entry with the lowest lastAccess is removed; the new entry carries the
                // newest stamp and is normally kept.
                if (entries.Count > capacity)
                {
                    long oldestAccess = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (KeyValuePair<PdfPage, CacheEntry> entry in entries)
                    {
                        if (entry.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = entry.Value.lastAccess;
                            oldestPage = entry.Key;
                        }
                    }
                    if (oldestPage != null)
                    {
                        entries.Remove(oldestPage);
                    }
                }
            }
        }

        internal PdfRenderList Get(PdfPage page)
        {
            // Returns null on a miss; a hit counts as a use and moves the page away from eviction.
            PdfRenderList result = null;
            if (entries.ContainsKey(page))
            {
                CacheEntry cacheEntry = entries[page];
                cacheEntry.lastAccess = System.DateTime.Now.Ticks;
                result = cacheEntry.renderList;
            }
            return result;
        }

        internal void Remove(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                entries.Remove(page);
            }
        }

        internal void Clear()
        {
            entries.Clear();
        }

        private class CacheEntry
        {
            internal PdfRenderList renderList;
            internal long lastAccess;
            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
