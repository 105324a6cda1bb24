/*
 * Caches finished tile bitmaps by tile key, up to ListComponent entries (32 by default). A bitmap
 * is disposed when its key is replaced, when it is evicted, when EnableDialog finds it at the
 * wrong zoom, or when the cache is cleared or purged by zoom. Reads and replacements stamp
 * lastAccessTicks. Adding a new key past capacity evicts the entry with the oldest stamp.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class DirectoryEventArgs
    {
        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal DirectoryEventArgs()
        {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int ListComponent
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

        internal void UncheckDockingPane(AssistantCollection bitmap)
        {
            // An existing key keeps its entry; the old bitmap is disposed and replaced. No
            // eviction check is needed because the count does not change.
            if (entries.ContainsKey(bitmap.lastReason.PrintOutline))
            {
                CacheEntry toItem = entries[bitmap.lastReason.PrintOutline];
                toItem.bitmap.AttachXmlFile();
                toItem.bitmap = bitmap;
                toItem.lastAccessTicks = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry memoryItem = new CacheEntry(bitmap);
                memoryItem.lastAccessTicks = DateTime.Now.Ticks;
                entries[bitmap.lastReason.PrintOutline] = memoryItem;

                // Only one entry is evicted per insert, so lowering ListComponent does not shrink
                // the cache at once. For example, with capacity 32 the 33rd key removes the entry
                // read or written longest ago.
                if (entries.Count > capacity)
                {
                    long oldestTicks = long.MaxValue;
                    int pageToRemove = 0;
                    foreach (KeyValuePair<int, CacheEntry> pair in entries)
                    {
                        if (pair.Value.lastAccessTicks < oldestTicks)
                        {
                            oldestTicks = pair.Value.lastAccessTicks;
                            pageToRemove = pair.Key;
                        }
                    }
                    entries[pageToRemove].bitmap.AttachXmlFile();
                    bool success = entries.Remove(pageToRemove);
                }
            }
        }

        internal AssistantCollection EnableDialog(int key, double zoom, bool acceptAnyZoom)
        {
            AssistantCollection result = null;
            if (entries.ContainsKey(key))
            {
                CacheEntry item = entries[key];
                // The non-short-circuit | evaluates both sides. A hit needs the same zoom unless
                // acceptAnyZoom is set; a zoom mismatch disposes and removes the entry and returns
                // null.
                if (item.bitmap.currentWrapper == zoom | acceptAnyZoom)
                {
                    item.lastAccessTicks = DateTime.Now.Ticks;
                    result = item.bitmap;
                }
                else
                {
                    item.bitmap.AttachXmlFile();
                    bool removed = entries.Remove(key);
                }
            }
            return result;
        }

        internal void ResolveActivity(ViewStream tile)
        {
            if (entries.ContainsKey(tile.PrintOutline))
            {
                bool removed = entries.Remove(tile.PrintOutline);
            }
        }

        internal void SearchQueue()
        {
            foreach (var value in entries.Values)
            {
                value.bitmap.AttachXmlFile();
            }
            entries.Clear();
        }

        internal void AttachXmlFile(double zoom)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry item = entries[keys[i]];
                if (item.bitmap.currentWrapper != zoom)
                {
                    item.bitmap.AttachXmlFile();
                    bool removed = entries.Remove(keys[i]);
                }
            }
        }

        private class CacheEntry
        {
            internal AssistantCollection bitmap;
            internal long lastAccessTicks;

            internal CacheEntry(AssistantCollection bitmap)
            {
                this.bitmap = bitmap;
            }
        }
    }
}
