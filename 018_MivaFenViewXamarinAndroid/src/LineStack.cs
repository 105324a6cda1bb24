/*
 * A bounded cache of rendered tiles keyed by tile key, evicting the entry with the oldest access
 * time in DateTime ticks. Lookups refresh an entry's time. Every removal except OpenPath disposes
 * the tile's bitmap through TogglePane. Zoom values are compared exactly as doubles.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    internal class LineStack
    {
        /// <summary>
        /// Defaults to 32 and is checked only when a new key is added, so lowering it removes one
        /// entry per later insert.
        /// </summary>
        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal LineStack()
        {
            this.capacity = 32;
            this.entries = new Dictionary<int, CacheEntry>();
        }

        internal int SplitDirectory
        {
            get
            {
                return this.capacity;
            }

            set
            {
                this.capacity = value;
            }
        }

        /// <summary>
        /// Replacing an existing key disposes the old tile first. A new key beyond capacity evicts
        /// the entry with the smallest LastAccess, keeping the first found on a tie because the
        /// comparison is strict; with capacity 32, the 33rd key removes one entry.
        /// </summary>
        internal void FreeConfig(ProcessTable tile)
        {
            DateTime now;

            if (this.entries.ContainsKey(tile.valuesMap.ResolveDirectory))
            {
                CacheEntry existing = this.entries[tile.valuesMap.ResolveDirectory];
                existing.Tile.TogglePane();
                existing.Tile = tile;
                now = DateTime.Now;
                existing.LastAccess = now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(tile);
                now = DateTime.Now;
                entry.LastAccess = now.Ticks;
                this.entries[tile.valuesMap.ResolveDirectory] = entry;
                if (this.entries.Count > this.capacity)
                {
                    long oldestTicks = long.MaxValue;
                    int oldestKey = 0;

                    foreach (KeyValuePair<int, CacheEntry> item in this.entries)
                    {
                        if (item.Value.LastAccess < oldestTicks)
                        {
                            oldestTicks = item.Value.LastAccess;
                            oldestKey = item.Key;
                        }
                    }

                    this.entries[oldestKey].Tile.TogglePane();

                    this.entries.Remove(oldestKey);
                }
            }
        }

        /// <summary>
        /// Returns the tile when its zoom matches exactly or ignoreZoom is set. A mismatch disposes
        /// and removes the entry and returns null, as does a missing key.
        /// </summary>
        internal ProcessTable QuoteDockingPane(int key, double zoom, bool ignoreZoom)
        {
            ProcessTable result = null;

            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                if ((entry.Tile.queryInitialized == zoom) || ignoreZoom)
                {
                    entry.LastAccess = DateTime.Now.Ticks;
                    result = entry.Tile;
                }
                else
                {
                    entry.Tile.TogglePane();
                    this.entries.Remove(key);
                }
            }

            return result;
        }

        internal void OpenPath(TreeNodeService tile)
        {
            if (this.entries.ContainsKey(tile.ResolveDirectory))
            {
                this.entries.Remove(tile.ResolveDirectory);
            }
        }

        /// <summary>
        /// Clears only after enumeration ends, since a Dictionary cannot change while it is being
        /// enumerated.
        /// </summary>
        internal void GenerateResource()
        {
            using (var enumerator = this.entries.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Tile.TogglePane();
                }
            }

            this.entries.Clear();
        }

        internal void TogglePane(double zoom)
        {
            // Keys are copied first so entries can be removed inside the loop.
            int[] keys = new int[this.entries.Count];
            this.entries.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry entry = this.entries[keys[i]];
                if (entry.Tile.queryInitialized != zoom)
                {
                    entry.Tile.TogglePane();

                    this.entries.Remove(keys[i]);
                }
            }
        }

        private class CacheEntry
        {
            internal ProcessTable Tile;

            internal long LastAccess;

            internal CacheEntry(ProcessTable tile)
            {
                this.Tile = tile;
            }
        }
    }
}
