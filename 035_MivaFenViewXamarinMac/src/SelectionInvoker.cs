/*
 * Caches rendered tiles by tile key and evicts the least recently used entry once more than
 * ShowGroup entries (32 by default) are held. Each hit refreshes an entry's access ticks. A lookup
 * can demand a matching document timestamp, and stale or evicted entries have their images
 * released as they leave.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    class SelectionInvoker
    {
        #region Constructors

        internal SelectionInvoker()
        {
            this.capacity = 32;
            this.entries = new Dictionary<int, CacheEntry>();
        }

        #endregion

        #region Properties

        internal int ShowGroup
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replacing an existing entry releases the old tile's image first. A new entry can push
        /// the count one past capacity, and the entry with the oldest access ticks is then released
        /// and removed; with capacity 32, the 33rd insert evicts one entry.
        /// </summary>
        internal void OpenDialog(DialogToken tile)
        {
            if (this.entries.ContainsKey(tile.managerAvailable.DetachProcess))
            {
                CacheEntry entry = this.entries[tile.managerAvailable.DetachProcess];
                entry.tile.ListLine();
                entry.tile = tile;
                entry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(tile);
                entry.lastAccess = DateTime.Now.Ticks;
                this.entries[tile.managerAvailable.DetachProcess] = entry;
                if (this.entries.Count > this.capacity)
                {
                    long earliestTime = Int64.MaxValue;
                    int dropKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> kv in this.entries)
                    {
                        if (kv.Value.lastAccess < earliestTime)
                        {
                            earliestTime = kv.Value.lastAccess;
                            dropKey = kv.Key;
                        }
                    }
                    this.entries[dropKey].tile.ListLine();
                    var successfulRemove = this.entries.Remove(dropKey);
                }
            }
        }

        internal DialogToken ExtractControl(int key, double documentTimeStamp, bool ignoreTimeStamp)
        {
            DialogToken tile = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                // Non-short-circuit or: the entry is returned when its timestamp matches or when
                // the caller ignores timestamps; otherwise it is released and removed, and null is
                // returned.
                if (entry.tile.messageToken == documentTimeStamp | ignoreTimeStamp)
                {
                    entry.lastAccess = DateTime.Now.Ticks;
                    tile = entry.tile;
                }
                else
                {
                    entry.tile.ListLine();
                    var successfulRemove = this.entries.Remove(key);
                }
            }

            return tile;
        }

        /// <summary>
        /// Forgets the entry without releasing its image.
        /// </summary>
        internal void UpdateBuilder(SelectionTable tile)
        {
            int key = tile.DetachProcess;
            if (this.entries.ContainsKey(key)) this.entries.Remove(key);
        }


        internal void DisableDevice()
        {
            foreach (KeyValuePair<int, CacheEntry> kv in this.entries)
            {
                kv.Value.tile.ListLine();
            }
            this.entries.Clear();
        }

        /// <summary>
        /// Evicts every entry that was rendered for a timestamp other than the given one.
        /// </summary>
        internal void ListLine(double documentTimeStamp)
        {
            // Keys are copied first, because removing from the dictionary while enumerating it
            // would throw.
            int[] keyCopy = new int[this.entries.Count];
            this.entries.Keys.CopyTo(keyCopy, 0);
            for (int i = 0; i < keyCopy.Length; i++)
            {
                CacheEntry entry = this.entries[keyCopy[i]];
                if (entry.tile.messageToken != documentTimeStamp)
                {

                    entry.tile.ListLine();
                    var successfulRemove = this.entries.Remove(keyCopy[i]);
                }
            }
        }

        #endregion

        #region Private Class

        private class CacheEntry
        {
            internal CacheEntry(DialogToken tile)
            {
                this.tile = tile;
            }

            internal DialogToken tile;
            /// <summary>
            /// DateTime ticks of the last insert or hit; the entry with the smallest value is
            /// evicted first.
            /// </summary>
            internal long lastAccess;
        }

        #endregion

        #region Fields

        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        #endregion
    }
}
