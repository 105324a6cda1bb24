using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the render tile cache.
    /// </summary>
    internal class RenderTileCache
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderTileCache"/> class.
        /// </summary>
        internal RenderTileCache()
        {
            // By default at most 32 tiles are kept; MaxItems changes the limit.
            maxItems = 32;

            entries = new Dictionary<int, CacheEntry>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Caches a render tile.
        /// </summary>
        /// <param name="tile">Render tile to cache.</param>
        internal void Add(RenderTile tile)
        {
            // A tile replaced under the same key is disposed first, so each key holds at most one
            // live image.
            if (entries.ContainsKey(tile.tileIndex.Key))
            {
                CacheEntry cacheEntry = entries[tile.tileIndex.Key];

                cacheEntry.tile.Dispose();

                cacheEntry.tile = tile;

                cacheEntry.lastAccessTicks = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry cacheEntry = new CacheEntry(tile);

                cacheEntry.lastAccessTicks = DateTime.Now.Ticks;

                entries[tile.tileIndex.Key] = cacheEntry;

                // Only a new key can exceed the limit. The tile used longest ago is disposed
                // before its entry is removed.
                if (entries.Count > maxItems)
                {
                    long oldestTicks = long.MaxValue;
                    
                    int oldestKey = 0;

                    foreach (KeyValuePair<int, RenderTileCache.CacheEntry> entry in entries)
                    {
                        if (entry.Value.lastAccessTicks < oldestTicks)
                        {
                            oldestTicks = entry.Value.lastAccessTicks;

                            oldestKey = entry.Key;
                        }
                    }

                    entries[oldestKey].tile.Dispose();
                    
                    entries.Remove(oldestKey);
                }
            }
        }

        /// <summary>
        /// Gets a render tile from the cache.
        /// </summary>
        /// <param name="key">Key of the render tile.</param>
        /// <param name="zoom">Scale factor.</param>
        /// <param name="anyZoom">Indicates if the render tile is returned whatever its scale factor.</param>
        /// <returns>Render tile.</returns>
        internal RenderTile Get(int key, double zoom, bool anyZoom)
        {
            RenderTile result = null;

            if (this.entries.ContainsKey(key))
            {
                CacheEntry cacheEntry = this.entries[key];

                // A tile at another zoom is kept only when anyZoom is set. Otherwise it is
                // disposed and removed, so later lookups of that key miss until it is re-rendered.
                if (cacheEntry.tile.zoom == zoom || anyZoom)
                {
                    cacheEntry.lastAccessTicks = DateTime.Now.Ticks;

                    result = cacheEntry.tile;
                }
                else
                {
                    cacheEntry.tile.Dispose();

                    this.entries.Remove(key);
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the specified render tile from the cache.
        /// </summary>
        /// <param name="tileIndex">Index of the render tile to remove.</param>
        internal void Remove(RenderTileIndex tileIndex)
        {
            if (entries.ContainsKey(tileIndex.Key))
            {
                entries.Remove(tileIndex.Key);
            }
        }

        /// <summary>
        /// Disposes and removes all cached render tiles.
        /// </summary>
        internal void Clear()
        {
            foreach (var item in entries)
            {
                item.Value.tile.Dispose();
            }

            entries.Clear();
        }

        /// <summary>
        /// Removes the render tiles whose scale factor differs from the specified one.
        /// </summary>
        /// <param name="zoom">Scale factor.</param>
        internal void RemoveOtherZooms(double zoom)
        {
            // The keys are copied first, because removing from a dictionary while enumerating it
            // throws.
            int[] array = new int[entries.Count];

            entries.Keys.CopyTo(array, 0);

            for (int i = 0; i < array.Length; i++)
            {
                CacheEntry cacheEntry = entries[array[i]];

                if (cacheEntry.tile.zoom != zoom)
                {
                    cacheEntry.tile.Dispose();

                    entries.Remove(array[i]);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets caches to maintain.
        /// </summary>
        internal int MaxItems
        {
            get
            {
                return maxItems;
            }
            set
            {
                maxItems = value;
            }
        }

        #endregion



        #region Nested type
        private class CacheEntry
        {
            /// <summary>
            /// Initializes an instance of <see cref="CacheEntry"/> class.
            /// </summary>
            /// <param name="tile">Cached render tile.</param>
            internal CacheEntry(RenderTile tile)
            {
                this.tile = tile;
            }

            /// <summary>
            /// Represents the cached render tile.
            /// </summary>
            internal RenderTile tile;

            /// <summary>
            /// Represents tick when cache updated. 
            /// </summary>
            internal long lastAccessTicks;
        }
        #endregion

        #region Privates

		private int maxItems;
		private Dictionary<int, CacheEntry> entries;
        #endregion
    }
}
