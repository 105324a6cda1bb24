/*
 * Caches rendered tiles by ImageInternalID and evicts the least recently used once more than
 * Capacity entries exist. Each entry keeps a timestamp that is refreshed on insert and on a
 * successful lookup. Eviction scans every entry for the oldest one. Replacing, evicting,
 * level-mismatch lookups, Close(level) and Clear all dispose the editors they drop.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    class MenuItemQueue
	{
        int capacity;
        Dictionary<int, FileDictionary> items;

        internal MenuItemQueue()
        {
            // Default of 32 tiles. The limit is checked only when a new key is added, so lowering
            // Capacity evicts at most one entry per later insert.
            this.capacity = 32;
            this.items = new Dictionary<int, FileDictionary>();
        }

        internal int Capacity
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        internal void Update(ComponentEditor editor)
        {
            // For a known key, the old editor is disposed and the new one takes its place. The
            // count does not change, so nothing is evicted.
            if (this.items.ContainsKey(editor.tile.ImageInternalID))
            {
                FileDictionary item = this.items[editor.tile.ImageInternalID];
                item.bitmapContainer.Dispose();
                item.bitmapContainer = editor;
                item.ticks = DateTime.Now.Ticks;
                return;
            }

            FileDictionary newItem = new FileDictionary(editor);
            newItem.ticks = DateTime.Now.Ticks;
            this.items[editor.tile.ImageInternalID] = newItem;

            // With capacity 32, the 33rd distinct key triggers a scan for the smallest ticks. The
            // entry just added carries the latest timestamp.
            if (this.items.Count > this.capacity)
            {
                long oldestTicks = long.MaxValue;
                int oldestKey = 0;

                foreach(KeyValuePair<int, FileDictionary> pair in this.items)
                {
                    if(pair.Value.ticks < oldestTicks)
                    {
                        oldestTicks = pair.Value.ticks;
                        oldestKey = pair.Key;
                    }
                }

                this.items[oldestKey].bitmapContainer.Dispose();
                this.items.Remove(oldestKey);
            }
        }

        /// <summary>
        /// Returns the editor when its level matches or ignoreLevel is set, and refreshes its
        /// timestamp. On a level mismatch without ignoreLevel, the entry is disposed and removed
        /// and null is returned. Levels are compared with exact double equality.
        /// </summary>
        internal ComponentEditor Close(int internalID, double level, bool ignoreLevel)
        {
        	ComponentEditor container = null;

            if (this.items.ContainsKey(internalID))
            {
                FileDictionary item = this.items[internalID];
                if (item.bitmapContainer.level == level || ignoreLevel)
                {
                    item.ticks = DateTime.Now.Ticks;
                    container = item.bitmapContainer;
                }
                else
                {
                    item.bitmapContainer.Dispose();
                    this.items.Remove(internalID);
                }
            }

            return container;
        }

        internal void Remove(ActivatorManager tile)
        {
            if (this.items.ContainsKey(tile.ImageInternalID))
            {
                this.items.Remove(tile.ImageInternalID);
            }
        }

        internal void Clear()
        {
            foreach (KeyValuePair<int, FileDictionary> pair in this.items)
            {
                pair.Value.bitmapContainer.Dispose();
            }

            this.items.Clear();
        }

        /// <summary>
        /// Copies the keys first because entries are removed during the loop. Every tile whose
        /// level differs from the given one is disposed.
        /// </summary>
        internal void Close(double level)
        {
            int[] keys = new int[this.items.Count];
            this.items.Keys.CopyTo(keys, 0);
            for (int index = 0; index < keys.Length; index++)
            {
                FileDictionary item = this.items[keys[index]];
                if (item.bitmapContainer.level != level)
                {
                    item.bitmapContainer.Dispose();
                    this.items.Remove(keys[index]);
                }
            }
        }

        /// <summary>
        /// Entry pairing a cached editor with its last-use time in DateTime ticks.
        /// </summary>
        class FileDictionary
        {
            internal ComponentEditor bitmapContainer;
            internal long ticks;

            internal FileDictionary(ComponentEditor bitmapContainer)
            {
                this.bitmapContainer = bitmapContainer;
            }
        }
    }
}
