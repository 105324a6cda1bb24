/*
 * Caches finished tile bitmaps by tile key, each with a last-access time and the zoom it was
 * rendered at. The cache owns its bitmaps: replacement, eviction, a zoom mismatch in Get, Clear
 * and RemoveOtherZooms all dispose the bitmap they drop. Remove takes an entry out without
 * disposing it.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileBitmapCache
    {
        private class CacheItem
        {
            internal TileBitmap bitmap;
            internal long lastAccess;

            internal CacheItem(TileBitmap bitmap)
            {
                this.bitmap = bitmap;
            }
        }

        private int maxItems;
        private Dictionary<int, CacheItem> items;

        internal TileBitmapCache()
        {
            this.maxItems = 32;
            this.items = new Dictionary<int, CacheItem>();
        }

        internal int MaxItems
        {
            get { return this.maxItems; }
            set { this.maxItems = value; }
        }

        internal void Add(TileBitmap tileBitmap)
        {
            if (this.items.ContainsKey(tileBitmap.tile.Key) == true)
            {
                CacheItem o = this.items[tileBitmap.tile.Key];
                // Re-adding a key disposes the bitmap it replaces.
                o.bitmap.Dispose();
                o.bitmap = tileBitmap;
                o.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheItem cacheItem = new CacheItem(tileBitmap);
                cacheItem.lastAccess = DateTime.Now.Ticks;
                this.items[tileBitmap.tile.Key] = cacheItem;

                // Runs only on a new key and evicts one entry, the least recently accessed. That
                // can never be the item just added unless timestamps tie.
                if (this.items.Count > this.maxItems)
                {
                    long minValue = long.MaxValue;
                    int key = 0;

                    foreach (KeyValuePair<int, CacheItem> pair in this.items)
                    {
                        if (pair.Value.lastAccess < minValue)
                        {
                            minValue = pair.Value.lastAccess;
                            key = pair.Key;
                        }
                    }

                    // Any entry's lastAccess is below long.MaxValue, so key always names an
                    // existing entry here.
                    this.items[key].bitmap.Dispose();
                    this.items.Remove(key);
                }
            }
        }

        internal TileBitmap Get(int key, double zoom, bool anyZoom)
        {
            TileBitmap bitmapItem = null;

            if (this.items.ContainsKey(key) == true)
            {
                CacheItem cacheItem = this.items[key];

                // Zooms are compared as exact doubles. With anyZoom set, a bitmap from another
                // zoom is returned and refreshed so it can be shown while a new render runs.
                if (cacheItem.bitmap.zoom == zoom || anyZoom == true)
                {
                    cacheItem.lastAccess = DateTime.Now.Ticks;
                    bitmapItem = cacheItem.bitmap;
                }
                else
                {
                    // Without anyZoom, a stale-zoom entry is discarded, so the next call for this
                    // key returns null.
                    cacheItem.bitmap.Dispose();
                    this.items.Remove(key);
                }
            }

            return bitmapItem;
        }

        internal void Remove(Tile tile)
        {
            if (items.ContainsKey(tile.Key) == true)
                items.Remove(tile.Key);
        }

        internal void Clear()
        {
            foreach (KeyValuePair<int, CacheItem> pair in this.items)
                pair.Value.bitmap.Dispose();

            this.items.Clear();
        }

        /// <summary>
        /// Disposes and drops every bitmap whose zoom differs from the one given.
        /// </summary>
        internal void RemoveOtherZooms(double zoom)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it throws
            // InvalidOperationException.
            int[] keys = new int[items.Count];
            this.items.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {                
                CacheItem cacheItem = this.items[keys[i]];

                if (cacheItem.bitmap.zoom != zoom)
                {
                    cacheItem.bitmap.Dispose();
                    this.items.Remove(keys[i]);
                }
            }
        }
    }
}
