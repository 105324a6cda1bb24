/*
 * Holds rendered tiles keyed by the integer tile.session.ShowDockingPane and evicts the least
 * recently used tile once the count exceeds the capacity, 32 by default. Each tile carries the
 * zoom it was rendered at in fontToken. Get and RemoveOtherZoomLevels drop tiles whose zoom no
 * longer matches. When a tile leaves through replacement, eviction, a zoom mismatch or Clear, the
 * cache first calls ListDrive on it; Remove drops the entry without that call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class TileCache
    {
        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal TileCache()
        {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int Capacity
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
        internal void Add(StreamStream tile)
        {
            if (entries.ContainsKey(tile.session.ShowDockingPane))
            {
                CacheEntry cacheEntry = entries[tile.session.ShowDockingPane];
                cacheEntry.tile.ListDrive();
                cacheEntry.tile = tile;
                cacheEntry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry cacheEntry = new CacheEntry(tile);
                cacheEntry.lastAccess = DateTime.Now.Ticks;
                entries[tile.session.ShowDockingPane] = cacheEntry;
                // The capacity is checked only when a new key is added, and at most one entry is
                // removed per call, so a lowered capacity takes effect gradually.
                if (entries.Count > capacity)
                {
                    long oldestAccess = long.MaxValue;
                    int oldestKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> entry in entries)
                    {
                        if (entry.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = entry.Value.lastAccess;
                            oldestKey = entry.Key;
                        }
                    }
                    entries[oldestKey].tile.ListDrive();
                    entries.Remove(oldestKey);
                }
            }
        }

        internal StreamStream Get(int key, double zoom, bool ignoreZoom)
        {
            StreamStream result = null;
            if (entries.ContainsKey(key))
            {
                CacheEntry item = entries[key];
                // Zooms are compared with exact double equality, so 150.0 matches only 150.0.
                // Unless ignoreZoom is set, a mismatched tile is not kept: it is released and
                // removed, and the caller gets null as on a miss.
                if (item.tile.fontToken == zoom || ignoreZoom)
                {
                    item.lastAccess = DateTime.Now.Ticks;
                    result = item.tile;
                }
                else
                {
                    item.tile.ListDrive();
                    entries.Remove(key);
                }
            }
            return result;
        }

        internal void Remove(XmlFileDictionary tileInfo)
        {
            if (entries.ContainsKey(tileInfo.ShowDockingPane))
            {
                entries.Remove(tileInfo.ShowDockingPane);
            }
        }

        internal void Clear()
        {
            foreach (CacheEntry cacheEntry in entries.Values)
            {
                cacheEntry.tile.ListDrive();
            }
            entries.Clear();
        }

        internal void RemoveOtherZoomLevels(double zoom)
        {
            // The keys are copied into an array first because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry item = entries[keys[i]];
                if (item.tile.fontToken != zoom)
                {
                    item.tile.ListDrive();
                    entries.Remove(keys[i]);
                }
            }
        }

        private class CacheEntry
        {
            internal StreamStream tile;
            internal long lastAccess;
            internal CacheEntry(StreamStream tile)
            {
                this.tile = tile;
            }
        }
    }
}
