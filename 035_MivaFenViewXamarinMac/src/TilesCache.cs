/*
 * Keeps rendered TileBitmaps keyed by ExitToolbox, capped at Size entries (32 by default), with
 * least-recently-used eviction based on tick stamps. Unlike PageRenderListCache, it frees the
 * bitmaps it drops. Replacement, eviction, zoom-mismatched lookups, Clear and RemoveOtherZooms all
 * call Free; Remove does not.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TilesCache
    {
        private class TileEntry
        {
            internal TileBitmap tileBitmap;
            internal long ticks;

            internal TileEntry(TileBitmap tileBitmap)
            {
                this.tileBitmap = tileBitmap;
            }
        }

        private int m_size;
        private Dictionary<int, TileEntry> m_dictionary;
        internal TilesCache()
        {
            m_size = 32;
            m_dictionary = new Dictionary<int, TileEntry>();
        }

        internal int Size { get { return m_size; } set { m_size = value; } }

        internal void Add(TileBitmap tile)
        {
            // Replacing an existing key frees the previous bitmap first and refreshes the stamp.
            // It never triggers eviction, because the count does not grow.
            if (m_dictionary.ContainsKey(tile.tileInfo.ExitToolbox))
            {
                TileEntry tileTree = m_dictionary[tile.tileInfo.ExitToolbox];
                tileTree.tileBitmap.Free();
                tileTree.tileBitmap = tile;
                tileTree.ticks = DateTime.Now.Ticks;
            }
            else
            {
                TileEntry tileTree = new TileEntry(tile);
                tileTree.ticks = DateTime.Now.Ticks;
                m_dictionary[tile.tileInfo.ExitToolbox] = tileTree;
                // With the default Size, the 33rd distinct key triggers a scan for the oldest
                // stamp. That entry's bitmap is freed and the entry is removed.
                if (m_dictionary.Count > m_size)
                {
                    long minTicks = long.MaxValue;
                    int minKey = 0;
                    foreach (var keyvalue in m_dictionary)
                    {
                        if (keyvalue.Value.ticks < minTicks)
                        {
                            minTicks = keyvalue.Value.ticks;
                            minKey = keyvalue.Key;
                        }
                    }
                    m_dictionary[minKey].tileBitmap.Free();
                    m_dictionary.Remove(minKey);
                }
            }
        }

        internal TileBitmap Get(int key, double zoom, bool skipZoom)
        {
            TileBitmap tileBitmap = null;
            if (m_dictionary.ContainsKey(key))
            {
                TileEntry tileTree = m_dictionary[key];
                // With skipZoom set, a tile of any zoom is returned and its stamp refreshed.
                // Otherwise a zoom mismatch frees and evicts the tile, so a strict lookup at a new
                // zoom empties that slot and returns null.
                if (tileTree.tileBitmap.zoom == zoom || skipZoom)
                {
                    tileTree.ticks = DateTime.Now.Ticks;
                    tileBitmap = tileTree.tileBitmap;
                }
                else
                {
                    tileTree.tileBitmap.Free();
                    m_dictionary.Remove(key);
                }
            }
            return tileBitmap;
        }

        internal void Remove(VectorTree tile)
        {
            if (m_dictionary.ContainsKey(tile.ExitToolbox))
            {
                m_dictionary.Remove(tile.ExitToolbox);
            }
        }

        internal void Clear()
        {
            foreach(var keyvalue in m_dictionary)
            {
                keyvalue.Value.tileBitmap.Free();
            }
            m_dictionary.Clear();
        }

        internal void RemoveOtherZooms(double zoom)
        {
            // The keys are copied first because removing from a Dictionary while enumerating it
            // throws an exception.
            int[] array = new int[m_dictionary.Count];
            m_dictionary.Keys.CopyTo(array, 0);
            for (int i = 0; i < array.Length; i++)
            {
                TileEntry tileTree = m_dictionary[array[i]];
                if (tileTree.tileBitmap.zoom != zoom)
                {
                    tileTree.tileBitmap.Free();
                    m_dictionary.Remove(array[i]);
                }
            }
        }
    }
}
