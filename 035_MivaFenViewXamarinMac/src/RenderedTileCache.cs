using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Contains cached rendered tiles.
    /// </summary>
    internal class RenderedTileCache
    {
        private int maxCount;
        private Dictionary<int, CacheEntry> entries;

        /// <summary>
        /// Initializes a new instance of the RenderedTileCache class.
        /// </summary>
        internal RenderedTileCache()
        {
            this.maxCount = 32;
            this.entries = new Dictionary<int, CacheEntry>();
        }        

        /// <summary>
        /// Gets or sets maximum number of rendered search areas.
        /// </summary>
        internal int MaxCount
        {
            get
            {
                return this.maxCount;
            }
            set
            {
                this.maxCount = value;
            }
        }

        /// <summary>
        /// Loads rendered tile into the collection.
        /// </summary>
        /// <param name="renderedTile">Rendered tile.</param>
        internal void Add(RenderedTile renderedTile)
        {
            DateTime now;
            if (this.entries.ContainsKey(renderedTile.tile.Key))
            {
                CacheEntry entry = this.entries[renderedTile.tile.Key];
                // The replaced tile's image is disposed before the new tile takes its place.
                entry.renderedTile.Clear();
                entry.renderedTile = renderedTile;
                now = DateTime.Now;
                entry.lastAccess = now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(renderedTile);
                now = DateTime.Now;
                newEntry.lastAccess = now.Ticks;
                this.entries[renderedTile.tile.Key] = newEntry;

                if (this.entries.Count > this.maxCount)
                {
                    long oldestAccess = long.MaxValue;
                    // The loop always finds a key, because the new entry exists and every time is
                    // below long.MaxValue.
                    int oldestKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = pair.Value.lastAccess;
                            oldestKey = pair.Key;
                        }
                    }
                    this.entries[oldestKey].renderedTile.Clear();
                    this.entries.Remove(oldestKey);
                }
            }
        }

        /// <summary>
        /// Returns rendered tile.
        /// </summary>
        /// <param name="key">Tile key.</param>
        /// <param name="zoomFactor">Tile zoom factor.</param>
        /// <param name="ignoreZoomFactor">Indicates whether a tile with another zoom factor is returned too.</param>
        /// <returns>Rendered tile.</returns>
        internal RenderedTile Get(int key, double zoomFactor, bool ignoreZoomFactor)
        {
            RenderedTile renderedTile = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                if (entry.renderedTile.zoomFactor == zoomFactor | ignoreZoomFactor)
                {
                    entry.lastAccess = DateTime.Now.Ticks;
                    renderedTile = entry.renderedTile;
                }
                else
                {
                    entry.renderedTile.Clear();
                    this.entries.Remove(key);
                }
            }
            return renderedTile;
        }

        /// <summary>
        /// Removes rendered tile corresponding to the specified tile from cache.
        /// </summary>
        /// <param name="tile">Tile.</param>
        internal void Remove(Tile tile)
        {
            if (this.entries.ContainsKey(tile.Key))
            {
                this.entries.Remove(tile.Key);
            }
        }

        /// <summary>
        /// Removes all cached rendered tiles.
        /// </summary>
        internal void Clear()
        {
            foreach (KeyValuePair<int, CacheEntry> pair in this.entries)
            {
                pair.Value.renderedTile.Clear();
            }
            this.entries.Clear();
        }

        /// <summary>
        /// Removes cached tiles with zoom factors different to the zoom factor specified.
        /// </summary>
        /// <param name="zoomFactor">Tile zoom factor.</param>
        internal void RemoveOtherZoomFactors(double zoomFactor)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[this.entries.Count];
            this.entries.Keys.CopyTo(keys, 0);
            for (int index = 0; index < keys.Length; index++)
            {
                CacheEntry entry = this.entries[keys[index]];
                if (entry.renderedTile.zoomFactor != zoomFactor)
                {
                    entry.renderedTile.Clear();
                    this.entries.Remove(keys[index]);
                }
            }
        }

        /// <summary>
        /// Contains cached rendered tile and its last access time.
        /// </summary>
        private class CacheEntry
        {
            internal RenderedTile renderedTile;
            internal long lastAccess;

            internal CacheEntry(RenderedTile renderedTile)
            {
                this.renderedTile = renderedTile;
            }

        }
    }
}
