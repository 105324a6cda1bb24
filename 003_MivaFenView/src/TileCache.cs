/*
 * Keeps rendered tiles keyed by tile ID, at most Size of them, and evicts the least recently used.
 * Entries are stamped with the current time on add and on each successful lookup. On lookup, a
 * tile whose zoom no longer matches is dropped unless a dirty tile is requested. Tiles that are
 * evicted, replaced, cleared or dropped for zoom are released, which frees their image.
 */
using Windows.UI.Xaml.Media.Imaging;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using System.Runtime.InteropServices.WindowsRuntime;
namespace MivaFen.View
{
    internal class TileCache
    {
        #region Fields

        private int size;
        private Dictionary<int, CacheItem> cacheItems;
        #endregion Fields

        #region Constructors

        internal TileCache()
        {
            // Default capacity of 32 tiles.
            this.size = 32;
            cacheItems = new Dictionary<int, CacheItem>();
        }

        #endregion Constructors

        #region Properties

        internal int Size
        {
            set
            {
                size = value;
            }
            get
            {
                return size;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adding an ID that is already present replaces and releases the old tile. A new entry can
        /// push the count one over Size; the entry with the lowest tick is then evicted after a
        /// linear scan. For example, with Size 32 the 33rd distinct tile evicts the oldest one.
        /// </summary>
        internal void Add(TileData tile)
        {
            if (cacheItems.ContainsKey(tile.Definition.ID))
            {
                CacheItem cacheItem = cacheItems[tile.Definition.ID];
                cacheItem.Tile.Release();
                cacheItem.Tile = tile;
                cacheItem.Ticks = System.DateTime.Now.Ticks;
            }
            else
            {
                CacheItem item = new CacheItem(tile) { Ticks = System.DateTime.Now.Ticks };
                cacheItems[tile.Definition.ID] = item;

                if (cacheItems.Count > size)
                {
                    long lowTick = long.MaxValue;
                    int tileID = 0;

                    foreach (KeyValuePair<int, CacheItem> entry in cacheItems)
                    {
                        if (entry.Value.Ticks < lowTick)
                        {
                            lowTick = entry.Value.Ticks;
                            tileID = entry.Key;
                        }
                    }

                    cacheItems[tileID].Tile.Release();
                    cacheItems.Remove(tileID);
                }
            }
        }

        /// <summary>
        /// Returns null on a miss. A hit at another zoom with returnDirtyTile false also evicts
        /// that entry, so the caller must render the tile again.
        /// </summary>
        internal TileData Get(int id, double zoom, bool returnDirtyTile)
        {
            TileData result = null;

            if (cacheItems.ContainsKey(id))
            {
                CacheItem cacheItem = cacheItems[id];

                if (cacheItem.Tile.Zoom == zoom || returnDirtyTile)
                {
                    cacheItem.Ticks = System.DateTime.Now.Ticks;
                    result = cacheItem.Tile;
                }
                else
                {
                    cacheItem.Tile.Release();
                    cacheItems.Remove(id);
                }
            }

            return result;
        }

        /// <summary>
        /// Drops the entry without calling Release on its tile.
        /// </summary>
        internal void Remove(TileDefinition td)
        {
            if (cacheItems.ContainsKey(td.ID))
                cacheItems.Remove(td.ID);
        }

        internal void Clear()
        {
            foreach (KeyValuePair<int, CacheItem> entry in cacheItems)
                entry.Value.Tile.Release();

            cacheItems.Clear();
        }

        /// <summary>
        /// Keys are copied first because removing from a Dictionary while enumerating it throws.
        /// </summary>
        internal void KeepTilesForZoom(double zoom)
        {
            int[] keys = new int[cacheItems.Count];
            cacheItems.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                CacheItem item = cacheItems[keys[i]];

                if (item.Tile.Zoom != zoom)
                {
                    item.Tile.Release();
                    cacheItems.Remove(keys[i]);
                }
            }
        }

        #endregion Methods

        private class CacheItem
        {
            #region Fields

            internal TileData Tile;
            /// <summary>
            /// DateTime.Now ticks of the last add or hit; the entry with the smallest value is the
            /// one evicted.
            /// </summary>
            internal long Ticks;
            #endregion Fields

            #region Constructors

            internal CacheItem(TileData tile)
            {
                Tile = tile;
            }

            #endregion Constructors
        }
    }
}
