/*
 * Caches rendered tiles by tile key, holding up to 32 by default, and evicts the entry with the
 * oldest timestamp. Inserts and successful lookups refresh an entry's timestamp. Eviction for
 * capacity or resolution disposes the tile's bitmap first, while HideConnection removes an entry
 * without disposing.
 */
using MivaFen;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    // Timestamp-based tile cache
    class ProjectInfo
    {
        int maxItems;
        Dictionary<int, CacheItem > items;

        internal ProjectInfo ()
        {
            maxItems = 32;
            items = new Dictionary<int, CacheItem >();
        }

        /// <summary>
        /// A lower limit takes effect only on the next insert of a new key, and that insert evicts
        /// just one entry.
        /// </summary>
        internal int ClearMemory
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

        internal void LoadControl(DatabaseConverter  tile)
        {
            // Replacing an existing key disposes the old tile's bitmap before storing the new
            // tile.
            if (items.ContainsKey(tile.activeLog.DeletePage))
            {
                CacheItem  item = items[tile.activeLog.DeletePage];

                // Dispose bitmap
                item.tile.AllocatePath();

                item.tile = tile;
                item.timestamp = DateTime.Now.Ticks;
            }
            else
            {
                CacheItem  item = new CacheItem (tile);
                item.timestamp = DateTime.Now.Ticks;
                items[tile.activeLog.DeletePage] = item;

                // Adding the 33rd key under the default limit disposes and removes the single
                // entry with the smallest timestamp.
                if (items.Count > this.maxItems)
                {
                    long minTime = Int64.MaxValue;
                    int keyToRemove = 0;

                    foreach (KeyValuePair<int, CacheItem > pair in items)
                    {
                        if (pair.Value.timestamp < minTime)
                        {
                            minTime = pair.Value.timestamp;
                            keyToRemove = pair.Key;
                        }
                    } // foreach

                    items[keyToRemove].tile.AllocatePath();
                    bool removed = items.Remove(keyToRemove);
                } // if (this.items.Count >
            } // else
        }

        internal DatabaseConverter  DisableFunction(int key, double resolution, bool acceptAnyResolution)
        {
            DatabaseConverter  block = null;

            if (this.items.ContainsKey(key))
            {
                CacheItem  item = this.items[key];

                // A hit at the requested resolution, or any hit when acceptAnyResolution is set,
                // counts as use and refreshes the timestamp.
                if (item.tile.generatorToken == resolution || acceptAnyResolution)
                {
                    item.timestamp = DateTime.Now.Ticks;
                    block = item.tile;
                }
                else
                {
                    // Dispose bitmap
                    item.tile.AllocatePath();
                    // A tile of another resolution is disposed and removed, so the next lookup for
                    // that key misses.
                    bool removed = this.items.Remove(key);
                }
            }

            return block;
        }

        internal void HideConnection(DomainInfo  tileInfo)
        {
            if (items.ContainsKey(tileInfo.DeletePage))
            {
                bool removed = items.Remove(tileInfo.DeletePage);
            }
        }

        internal void RebuildQueue()
        {
            foreach (KeyValuePair<int, CacheItem > pair in items)
            {
                // Dispose bitmap
                pair.Value.tile.AllocatePath();
            }

            items.Clear();
        }

        /// <summary>
        /// Keeps only the tiles rendered at the given resolution and disposes the rest.
        /// </summary>
        internal void AllocatePath(double resolution)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[items.Count];
            items.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                CacheItem  item = items[keys[i]];
                if (item.tile.generatorToken != resolution)
                {
                    // Dispose bitmap
                    item.tile.AllocatePath();
                    bool removed = items.Remove(keys[i]);
                }
            }
        }

        /// <summary>
        /// Pairs a tile with the time of its last insert or lookup, in DateTime ticks.
        /// </summary>
        class CacheItem
        {
            internal DatabaseConverter  tile;
            internal long timestamp;

            internal CacheItem (DatabaseConverter  tile)
            {
                this.tile = tile;
            }
        }
    }
}
