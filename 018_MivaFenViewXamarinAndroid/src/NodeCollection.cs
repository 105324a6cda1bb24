using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Page tile cache.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class NodeCollection
    {
        /// <summary>
        /// Tiles are keyed by TreeNodeDesigner.Key, and the cache holds up to 32 tiles by default.
        /// </summary>
        private int capacity;
        private Dictionary<int, CacheEntry> dict;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal NodeCollection()
        {
            capacity = 32;
            dict = new Dictionary<int, CacheEntry>();
        }

        /// <summary>
        /// Maximum number of tiles that can be stored in cache.
        /// </summary>
        internal int MaxCacheSize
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

        /// <summary>
        /// Add tile to cache.
        /// </summary>
        /// <param name="tile">Page tile object.</param>
        internal void Add(PageService tile)
        {
            // Re-adding a key disposes the old tile's bitmap. Passing the same instance again
            // would dispose the tile that is still stored.
            if (dict.ContainsKey(tile.tileObj.Key))
            {
                CacheEntry o = dict[tile.tileObj.Key];
                o.tile.Dispose();
                o.tile = tile;
                o.time = DateTime.Now.Ticks;
                return;
            }

            CacheEntry o2 = new CacheEntry(tile);
            o2.time = DateTime.Now.Ticks;
            dict[tile.tileObj.Key] = o2;

            // The least recently used tile is disposed as well as removed, unlike the render list
            // cache, which only drops references.
            if (dict.Count > capacity)
            {
                long minTime = long.MaxValue;
                // minHash defaults to 0. If every time were long.MaxValue, key 0 would be looked
                // up and could throw.
                int minHash = 0;

                foreach (KeyValuePair<int, CacheEntry> o3 in dict)
                {
                    if (o3.Value.time < minTime)
                    {
                        minTime = o3.Value.time;
                        minHash = o3.Key;
                    }
                }

                dict[minHash].tile.Dispose();
                dict.Remove(minHash);
            }
        }

        /// <summary>
        /// Get a tile object from cache.
        /// </summary>
        /// <param name="hash">Key generated based on page and tile position.</param>
        /// <param name="scale">Scale.</param>
        /// <param name="ignoreScale">Ignore scale or not.</param>
        /// <returns>The cached tile if found and the scale matches or is ignored, null otherwise.</returns>
        internal PageService Get(int hash, double scale, bool ignoreScale)
        {
            PageService tile = null;

            if (dict.ContainsKey(hash))
            {
                CacheEntry o = dict[hash];
                // Scales are compared exactly. A stale-scale tile is disposed and evicted on
                // lookup, so the next request re-renders it.
                if (o.tile.scale == scale || ignoreScale)
                {
                    o.time = DateTime.Now.Ticks;
                    tile = o.tile;
                }
                else
                {
                    o.tile.Dispose();
                    dict.Remove(hash);
                }
            }
            return tile;
        }

        /// <summary>
        /// Remove a tile from cache.
        /// </summary>
        /// <param name="tileObj">Tile which should be removed.</param>
        internal void Release(TreeNodeDesigner tileObj)
        {
            // This removes the tile without disposing it; the caller keeps ownership of its
            // bitmap.
            if (dict.ContainsKey(tileObj.Key))
            {
                dict.Remove(tileObj.Key);
            }
        }

        /// <summary>
        /// Remove all tiles from cache.
        /// </summary>
        internal void ReleaseAll()
        {
            foreach (KeyValuePair<int, CacheEntry> o in dict)
            {
                o.Value.tile.Dispose();
            }
            dict.Clear();
        }

        /// <summary>
        /// Remove tile with different scale.
        /// </summary>
        /// <param name="scale">Scale.</param>
        internal void Purge(double scale)
        {
            // Keys are copied first because removing entries while enumerating the dictionary
            // would throw.
            int[] a = new int[dict.Count];
            dict.Keys.CopyTo(a, 0);

            for (int c = 0; c < a.Length; c++)
            {
                CacheEntry o = dict[a[c]];
                if (o.tile.scale != scale)
                {
                    o.tile.Dispose();
                    dict.Remove(a[c]);
                }
            }
        }

        /// <summary>
        /// Wraps page tile and time.
        /// </summary>
        private class CacheEntry
        {
            internal PageService tile;
            internal long time;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="tile">Page tile.</param>
            internal CacheEntry(PageService tile)
            {
                this.tile = tile;
            }
        }
    }
}
