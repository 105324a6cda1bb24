using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Contains cached converted PdfRenderList.
    /// </summary>
    internal class RenderListCache
    {
        private int maxCount;
        private Dictionary<PdfPage, CacheEntry> entries;

        /// <summary>
        /// Initializes a new instance of the RenderListCache class.
        /// </summary>
        internal RenderListCache()
        {
            this.maxCount = 32;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// Gets or sets maximum number of cashed RenderLists.
        /// </summary>
        internal int MaxCount
        {
            get
            {
                return this.maxCount;
            }
            set
            {
                // Lowering the limit evicts nothing now; the next Add of a new page removes only
                // one entry.
                this.maxCount = value;
            }
        }

        /// <summary>
        /// Loads RenderList into collection.
        /// </summary>
        /// <param name="page">PdfPage.</param>
        /// <param name="renderList">PdfRenderList.</param>
        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            DateTime now;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.renderList = renderList;
                now = DateTime.Now;
                entry.lastAccess = now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(renderList);
                now = DateTime.Now;
                newEntry.lastAccess = now.Ticks;
                this.entries[page] = newEntry;
                // A new entry can push the count past the limit, so the entry with the smallest
                // access time is evicted. The new entry has the latest time, so it is kept unless
                // all timestamps tie.
                if (this.entries.Count > this.maxCount)
                {
                    long oldestAccess = long.MaxValue;
                    PdfPage oldestPage = null;
                    // Linear scan over all entries, so each eviction costs O(n) in the cache size.
                    foreach (KeyValuePair<PdfPage, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = pair.Value.lastAccess;
                            oldestPage = pair.Key;
                        }
                    }
                    if (null != oldestPage)
                    {
                        this.entries.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns cashed PdfRenderList.
        /// </summary>
        /// <param name="page">PdfPage.</param>
        /// <returns>PdfRenderList if it was cached or null.</returns>
        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.lastAccess = DateTime.Now.Ticks;
                renderList = entry.renderList;
            }
            return renderList;
        }

        /// <summary>
        /// Removes RenderList corresponding to the specified page from cache.
        /// </summary>
        /// <param name="page">PdfPage.</param>
        internal void Remove(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Removes all cached RenderList.
        /// </summary>
        internal void Clear()
        {
            this.entries.Clear();
        }

        /// <summary>
        /// Contains cached render list and its last access time.
        /// </summary>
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
