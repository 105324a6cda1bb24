/*
 * Caches rendered tiles by PageTile key and evicts the least recently used tile once the count
 * passes the capacity, which starts at 32. It releases a tile's bitmap whenever it evicts or
 * replaces that tile. Each tile records the scale it was rendered at, so lookups can reject tiles
 * at a stale scale and RemoveOtherScales can purge them together.
 */
using System;
using System.Collections.Generic;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android {
    internal class TileCache {

        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        private class CacheEntry {
            internal RenderedTile tile;
            internal long lastAccess;

            internal CacheEntry(RenderedTile tile) {
                this.tile = tile;
            }
        }

        internal TileCache() {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int Capacity {
            get { return capacity; }
            set { capacity = value; }
        }

        internal void Add(RenderedTile tile) {
            // Replacing an existing key disposes the old tile's bitmap before the new tile goes
            // in, then restamps the entry.
            if (entries.ContainsKey(tile.pageTile.Key)) {
                CacheEntry set = entries[tile.pageTile.Key];
                set.tile.ReleaseBitmap();
                set.tile = tile;
                set.lastAccess = DateTime.Now.Ticks;
            } else {
                CacheEntry set = new CacheEntry(tile) { lastAccess = DateTime.Now.Ticks };
                entries[tile.pageTile.Key] = set;
                if (entries.Count > capacity) {
                    long ticks = long.MaxValue;
                    // The entry just added is always present, so the scan always finds some key to
                    // evict.
                    int key = 0;
                    foreach (KeyValuePair<int, CacheEntry> kvp in entries) {
                        if (kvp.Value.lastAccess < ticks) {
                            ticks = kvp.Value.lastAccess;
                            key = kvp.Key;
                        }
                    }
                    entries[key].tile.ReleaseBitmap();
                    entries.Remove(key);
                }
            }
        }

        internal RenderedTile Get(int key, double scale, bool anyScale) {
            RenderedTile tile = null;
            if (entries.ContainsKey(key)) {
                CacheEntry set = entries[key];
                // With anyScale set, a tile at any scale is accepted. Otherwise a scale mismatch
                // counts as stale: the bitmap is released, the entry is removed and null is
                // returned.
                if (set.tile.scale == scale || anyScale) {
                    set.lastAccess = DateTime.Now.Ticks;
                    tile = set.tile;
                } else {
                    set.tile.ReleaseBitmap();
                    bool result = entries.Remove(key);
                }
            }
            return tile;
        }

        internal void Remove(PageTile pageTile) {
            if (entries.ContainsKey(pageTile.Key)) {
                bool result = entries.Remove(pageTile.Key);
            }
        }

        internal void Clear() {
            // Every cached tile's bitmap is released before the entries are dropped.
            foreach (KeyValuePair<int, CacheEntry> kvp in entries) {
                kvp.Value.tile.ReleaseBitmap();
            }
            entries.Clear();
        }

        internal void RemoveOtherScales(double scale) {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++) {
                CacheEntry set = entries[keys[i]];
                if (set.tile.scale != scale) {
                    set.tile.ReleaseBitmap();
                    bool result = entries.Remove(keys[i]);
                }
            }
        }
    }
}
