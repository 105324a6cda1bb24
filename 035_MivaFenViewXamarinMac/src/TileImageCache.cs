/*
 * Caches rendered tile images by PageTile.Key and evicts the least recently used entry once more
 * than Capacity tiles are held. An entry leaving through Add, Get, Clear or RemoveOtherZooms has
 * its image released; Remove only drops the entry. Get and RemoveOtherZooms treat Zoom as the
 * version of a tile and discard images made at another zoom.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    class TileImageCache
    {
        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal TileImageCache()
        {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int Capacity
        {
            get { return capacity; }
            set { capacity = value; }
        }

        /// <summary>
        /// Replacing a key releases the previous image and re-stamps the entry. A new key that
        /// pushes the count over Capacity causes the entry with the smallest time stamp to be
        /// released and removed.
        /// </summary>
        internal void Add(TileImage tileImage)
        {
            if (entries.ContainsKey(tileImage.Tile.Key))
            {
                CacheEntry entry = entries[tileImage.Tile.Key];
                entry.Image.Release();
                entry.Image = tileImage;
                entry.LastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(tileImage);
                newEntry.LastAccess = DateTime.Now.Ticks;
                entries[tileImage.Tile.Key] = newEntry;
                if (entries.Count > this.capacity)
                {
                    long oldestAccess = long.MaxValue;
                    // The scan always overwrites this, since every tick stamp is below
                    // long.MaxValue and the dictionary is non-empty here.
                    int oldestKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> item in entries)
                    {
                        if (item.Value.LastAccess < oldestAccess)
                        {
                            oldestAccess = item.Value.LastAccess;
                            oldestKey = item.Key;
                        }
                    }
                    entries[oldestKey].Image.Release();
                    entries.Remove(oldestKey);
                }
            }
        }

        /// <summary>
        /// A hit at another zoom counts as stale. Unless ignoreZoom is set, its image is released,
        /// the entry dropped and null returned. Zoom must match exactly as a double.
        /// </summary>
        internal TileImage Get(int key, double zoom, bool ignoreZoom)
        {
            TileImage tileImage = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                if (entry.Image.Zoom == zoom || ignoreZoom)
                {
                    entry.LastAccess = DateTime.Now.Ticks;
                    tileImage = entry.Image;
                }
                else
                {
                    entry.Image.Release();
                    this.entries.Remove(key);
                }
            }
            return tileImage;
        }

        /// <summary>
        /// Drops the entry without releasing its image, so the image stays the caller's concern.
        /// </summary>
        internal void Remove(PageTile tile)
        {
            if (entries.ContainsKey(tile.Key))
            {
                entries.Remove(tile.Key);
            }
        }

        internal void Clear()
        {
            foreach (CacheEntry entry in entries.Values)
            {
                entry.Image.Release();
            }
            entries.Clear();
        }

        internal void RemoveOtherZooms(double zoom)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry entry = entries[keys[i]];
                if (entry.Image.Zoom != zoom)
                {
                    entry.Image.Release();
                    entries.Remove(keys[i]);
                }
            }
        }

        class CacheEntry
        {
            internal TileImage Image;
            internal long LastAccess;
            internal CacheEntry(TileImage image)
            {
                this.Image = image;
            }
        }
    }
}
