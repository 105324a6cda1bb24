/*
 * Keeps rendered sections in a dictionary keyed by sectionId. When the count goes over Capacity,
 * which defaults to 32, the entry with the oldest stamp is evicted. Each entry carries a tick
 * stamp that is refreshed on insert and on a matching lookup. An entry is dropped on lookup, or by
 * ClearCache(double), when its multiply no longer equals the requested zoom. Replacing, evicting
 * or zoom-dropping an entry disposes the image of the Activator it held.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Rendering;

    internal class AssistantConverter
    {
        private class CacheItem
        {
            internal Activator handle;
            /// <summary>
            /// DateTime.Now ticks of the last add or matching lookup; the smallest value marks the
            /// entry to evict.
            /// </summary>
            internal long timeStamp;

            internal CacheItem(Activator handle)
            {
                this.handle = handle;
            }
        }

        private int capacity;
        private Dictionary<int, CacheItem> cache;

        internal AssistantConverter()
        {
            this.capacity = 32;
            this.cache = new Dictionary<int, CacheItem>();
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

        internal void AddCache(Activator handle)
        {
            // A section that is already cached is replaced in place, so the count does not grow
            // and no eviction runs.
            if (this.cache.ContainsKey(handle.tag.sectionId))
            {
                // Update an existing cache item.
                CacheItem cacheItem = this.cache[handle.tag.sectionId];
                cacheItem.handle.ClearCache();
                cacheItem.handle = handle;
                cacheItem.timeStamp = DateTime.Now.Ticks;
            }
            else
            {
                // Check available capacity and try to remove oldest cache item.
                CacheItem cacheItem = new CacheItem(handle);
                cacheItem.timeStamp = DateTime.Now.Ticks;
                this.cache[handle.tag.sectionId] = cacheItem;

                // The item is inserted before this check, so adding a 33rd section with capacity
                // 32 removes exactly one entry, the one with the smallest stamp.
                if (this.cache.Count > this.capacity)
                {
                    long lastModified = long.MaxValue;
                    int oldestItem = 0;

                    foreach (KeyValuePair<int, CacheItem> item in this.cache)
                    {
                        if (item.Value.timeStamp < lastModified)
                        {
                            lastModified = item.Value.timeStamp;
                            oldestItem = item.Key;
                        }
                    }

                    this.cache[oldestItem].handle.ClearCache();
                    bool res = this.cache.Remove(oldestItem);
                }
            }
        }

        internal Activator RetrieveFromCache(int sectionId, double viewZoom, bool skipZoom)
        {
            Activator bitmap = null;

            if (this.cache.ContainsKey(sectionId))
            {
                CacheItem cacheItem = this.cache[sectionId];

                // With skipZoom, the entry is returned whatever zoom it was rendered at; otherwise
                // a zoom mismatch removes the entry and the method returns null.
                if (cacheItem.handle.multiply == viewZoom || skipZoom)
                {
                    cacheItem.timeStamp = DateTime.Now.Ticks;
                    bitmap = cacheItem.handle;
                }
                else
                {
                    cacheItem.handle.ClearCache();
                    bool res = this.cache.Remove(sectionId);
                }
            }
            
            return bitmap;
        }

        internal void RemoveFromCache(OptionsStream tag)
        {
            if (this.cache.ContainsKey(tag.sectionId))
            {
                bool res = this.cache.Remove(tag.sectionId);
            }
        }

        internal void ClearCache()
        {
            foreach (CacheItem cacheItem in this.cache.Values)
            {
                cacheItem.handle.ClearCache();
            }

            this.cache.Clear();
        }

        internal void ClearCache(double viewZoom)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it would
            // throw.
            int[] sectionIds = new int[this.cache.Count];
            this.cache.Keys.CopyTo(sectionIds, 0);

            for (int i = 0; i < sectionIds.Length; i++)
            {
                CacheItem cacheItem = this.cache[sectionIds[i]];

                if (cacheItem.handle.multiply != viewZoom)
                {
                    cacheItem.handle.ClearCache();
                    bool res = this.cache.Remove(sectionIds[i]);
                }
            }
        }
    }
}
