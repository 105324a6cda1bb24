/*
 * Caches one render list per page using the same scheme as the section cache. Each entry carries a
 * tick stamp that is refreshed on add and on lookup. When an insert pushes the count over
 * Capacity, which defaults to 32, the entry with the smallest stamp is removed. Unlike the section
 * cache, it disposes nothing on replacement or eviction, and a lookup never rejects an entry.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Rendering;

    internal class PluginTable
    {
        private class CacheItem
        {
            internal PdfRenderList handle;
            internal long timeStamp;

            internal CacheItem(PdfRenderList handle)
            {
                this.handle = handle;
            }
        }

        private int capacity;
        /// <summary>
        /// PdfPage is the key, so lookups depend on that type's equality; the same page object
        /// finds its own entry.
        /// </summary>
        private Dictionary<PdfPage, CacheItem> cache;

        internal PluginTable()
        {
            this.capacity = 32;
            this.cache = new Dictionary<PdfPage, CacheItem>();
        }

        internal int Capacity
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

        internal void AddCache(PdfPage page, PdfRenderList handle)
        {
            if (this.cache.ContainsKey(page))
            {
                // Update an existing cache item.
                CacheItem cacheItem = this.cache[page];
                cacheItem.handle = handle;
                cacheItem.timeStamp = DateTime.Now.Ticks;
            }
            else
            {
                // Check available capacity and try to remove oldest cache item.
                CacheItem cacheItem = new CacheItem(handle);
                cacheItem.timeStamp = DateTime.Now.Ticks;
                this.cache[page] = cacheItem;

                // With Capacity 2 and pages A then B cached, adding C makes three entries and
                // removes A, whose stamp is oldest.
                if (this.cache.Count > this.capacity)
                {
                    long lastModified = long.MaxValue;
                    PdfPage oldestItem = null;

                    foreach (KeyValuePair<PdfPage, CacheItem> item in this.cache)
                    {
                        if (item.Value.timeStamp < lastModified)
                        {
                            lastModified = item.Value.timeStamp;
                            oldestItem = item.Key;
                        }
                    }

                    // oldestItem stays null only if no stamp is below long.MaxValue.
                    if (oldestItem != null)
                    {
                        this.cache.Remove(oldestItem);
                    }
                }
            }
        }

        internal PdfRenderList RetrieveFromCache(PdfPage page)
        {
            PdfRenderList handle = null;

            if (cache.ContainsKey(page))
            {
                CacheItem cacheItem = cache[page];
                // A hit counts as a use, so pages that are read often survive eviction.
                cacheItem.timeStamp = DateTime.Now.Ticks;
                handle = cacheItem.handle;
            }

            return handle;
        }

        internal void RemoveFromCache(PdfPage page)
        {
            if (cache.ContainsKey(page))
            {
                bool res = cache.Remove(page);
            }
        }

        internal void ClearCache()
        {
            cache.Clear();
        }
    }
}
