/*
 * Keeps render lists per PDF page, up to Capacity entries, and evicts the least recently touched
 * one. Add and Get both stamp the entry with the current time in ticks, so either call counts as a
 * use. Eviction only happens when Add inserts a new page and the count then exceeds Capacity, so
 * lowering Capacity does not trim entries by itself. The entries live in a plain Dictionary with
 * no locks.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    class RenderListCache
    {
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal RenderListCache()
        {
            // Default limit of 32 pages.
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int Capacity
        {
            get { return capacity; }
            set { capacity = value; }
        }

        /// <summary>
        /// Replacing the list of a known page refreshes its time stamp and never evicts. A new page
        /// can push the count over Capacity. A linear scan then finds the smallest LastAccess,
        /// keeping the first one found on ties, and removes at most one entry per call.
        /// </summary>
        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.RenderList = renderList;
                entry.LastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(renderList);
                newEntry.LastAccess = DateTime.Now.Ticks;
                this.entries[page] = newEntry;
                if (this.entries.Count > this.capacity)
                {
                    long oldestAccess = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (var item in this.entries)
                    {
                        if (item.Value.LastAccess < oldestAccess)
                        {
                            oldestAccess = item.Value.LastAccess;
                            oldestPage = item.Key;
                        }
                    }
                    if (oldestPage != null)
                    {
                        this.entries.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown page. A hit counts as a use and delays that page's eviction.
        /// </summary>
        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (entries.ContainsKey(page))
            {
                CacheEntry entry = entries[page];
                entry.LastAccess = DateTime.Now.Ticks;
                renderList = entry.RenderList;
            }
            return renderList;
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

        /// <summary>
        /// Mutable holder, so Add and Get can update the list and time stamp in place without
        /// reinserting.
        /// </summary>
        class CacheEntry
        {
            internal PdfRenderList RenderList;
            internal long LastAccess;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.RenderList = renderList;
            }
        }
    }
}
