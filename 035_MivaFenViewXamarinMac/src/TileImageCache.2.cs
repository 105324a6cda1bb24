/*
 * Keeps rendered tile images keyed by TileId up to a size limit. When an insert pushes the count
 * over the limit, the entry with the oldest timestamp is evicted. Lookups refresh an entry's
 * timestamp, so eviction removes the tile least recently added or fetched. Each entry carries the
 * zoom it was rendered at, and lookups and RemoveTileImagesForOtherZoom drop entries whose zoom
 * differs. Eviction, replacement and zoom mismatch all dispose the image being dropped.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;

    internal class TileImageCache
    {
        /// <summary>
        /// Maximum entry count, 32 by default; if it is lowered later, each insert of a new id
        /// evicts only one entry.
        /// </summary>
        private int cacheSize;

        private Dictionary<int, TileImageCacheEntry> tileCache;

        internal int CacheSize
        {
            get
            {
                return this.cacheSize;
            }
            set
            {
                this.cacheSize = value;
            }
        }

        internal TileImageCache()
        {
            this.cacheSize = 32;
            this.tileCache = new Dictionary<int, TileImageCacheEntry>();
        }

        internal void AddTileImage(TileImage tileImage)
        {
            // New tile: insert it with the current ticks, then evict a single oldest entry if the
            // count now exceeds the limit.
            if (!this.tileCache.ContainsKey(tileImage.tile.TileId))
            {
                TileImageCacheEntry entry = new TileImageCacheEntry(tileImage);
                entry.creationTicks = DateTime.Now.Ticks;
                this.tileCache[tileImage.tile.TileId] = entry;
                if (this.tileCache.Count > this.cacheSize)
                {
                    // The scan keeps the strictly smallest timestamp; on ties the first entry seen
                    // in dictionary order wins.
                    long oldestTicks = long.MaxValue;
                    int oldestKey = 0;
                    foreach (KeyValuePair<int, TileImageCacheEntry> item in this.tileCache)
                    {
                        if (item.Value.creationTicks >= oldestTicks)
                        {
                            continue;
                        }
                        oldestTicks = item.Value.creationTicks;
                        oldestKey = item.Key;
                    }
                    this.tileCache[oldestKey].tileImage.DisposeImage();
                    this.tileCache.Remove(oldestKey);
                }
            }
            else
            {
                // Existing id: the old image is disposed and replaced in place and the timestamp
                // refreshed; the count is unchanged, so nothing is evicted.
                TileImageCacheEntry item = this.tileCache[tileImage.tile.TileId];
                item.tileImage.DisposeImage();
                item.tileImage = tileImage;
                item.creationTicks = DateTime.Now.Ticks;
                return;
            }
        }

        /// <summary>
        /// Returns the cached image when its zoom matches exactly or acceptAnyZoom is true,
        /// refreshing its timestamp. An entry at another zoom is disposed and removed, and null is
        /// returned, as on a miss.
        /// </summary>
        internal TileImage GetTileImage(int tileId, double zoom, bool acceptAnyZoom)
        {
            TileImage tileImage = null;
            if (this.tileCache.ContainsKey(tileId))
            {
                TileImageCacheEntry entry = this.tileCache[tileId];
                if (entry.tileImage.zoom == zoom || acceptAnyZoom)
                {
                    entry.creationTicks = DateTime.Now.Ticks;
                    tileImage = entry.tileImage;
                }
                else
                {
                    entry.tileImage.DisposeImage();
                    this.tileCache.Remove(tileId);
                }
            }
            return tileImage;
        }

        /// <summary>
        /// Removes the entry without disposing its image.
        /// </summary>
        internal void RemoveTileImage(PageTile tile)
        {
            if (this.tileCache.ContainsKey(tile.TileId))
            {
                this.tileCache.Remove(tile.TileId);
            }
        }

        internal void ClearTileImageCache()
        {
            foreach (TileImageCacheEntry entry in this.tileCache.Values)
            {
                entry.tileImage.DisposeImage();
            }
            this.tileCache.Clear();
        }

        internal void RemoveTileImagesForOtherZoom(double zoom)
        {
            // Keys are copied first because the dictionary cannot be changed while it is being
            // enumerated.
            int[] keys = new int[this.tileCache.Count];
            this.tileCache.Keys.CopyTo(keys, 0);
            for (int i = 0; i < (int)keys.Length; i++)
            {
                int key = keys[i];
                TileImageCacheEntry entry = this.tileCache[key];
                if (entry.tileImage.zoom != zoom)
                {
                    entry.tileImage.DisposeImage();
                    this.tileCache.Remove(key);
                }
            }
        }

        private class TileImageCacheEntry
        {
            internal TileImage tileImage;

            internal long creationTicks;

            internal TileImageCacheEntry(TileImage tileImage)
            {
                this.tileImage = tileImage;
            }
        }
    }
}
