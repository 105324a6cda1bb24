/*
 * Caches StreamSet objects keyed by the integer tile key of each set's DriveInvoker
 * (rootSession.ProcessServer), up to maxEntries entries (32 by default). Whenever EditForm,
 * OrderOptions, JoinTemplate or the zoom-based RegisterImage drops a StreamSet, it first calls
 * RegisterImage on that set. ViewMethod removes an entry without that call. Entries are stamped
 * with the current tick count on store and on a matching read, and the oldest stamp is evicted
 * when the count goes over the limit.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    class DiskContext
    {
        #region Classes

        private class TileEntry
        {
            internal StreamSet streamSet;
            internal long lastAccess;

            #region Methods

            internal TileEntry(StreamSet streamSet)
            {
                this.streamSet = streamSet;
            }

            #endregion
        }

        #endregion

        private int maxEntries;
        private Dictionary<int, TileEntry> entries;

        #region Methods

        internal DiskContext()
        {
            maxEntries = 32;
            entries = new Dictionary<int, TileEntry>();
        }

        internal int OpenBookmark
        {
            get
            {
                return maxEntries;
            }
            set
            {
                maxEntries = value;
            }
        }

        /// <summary>
        /// If the tile key is already cached, the old StreamSet gets RegisterImage before the new
        /// one takes its place in the same entry.
        /// </summary>
        internal void EditForm(StreamSet streamSet)
        {
            if (entries.ContainsKey(streamSet.rootSession.ProcessServer))
            {
                TileEntry containerInstance = entries[streamSet.rootSession.ProcessServer];
                containerInstance.streamSet.RegisterImage();
                containerInstance.streamSet = streamSet;

                containerInstance.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                TileEntry containerInstance = new TileEntry(streamSet);
                containerInstance.lastAccess = DateTime.Now.Ticks;

                entries[streamSet.rootSession.ProcessServer] = containerInstance;

                // After an insert that goes over the limit, the scan finds the entry with the
                // smallest stamp. RegisterImage is called on its StreamSet, and then that entry is
                // removed.
                if (entries.Count > this.maxEntries)
                {
                    long timeDifmin = long.MaxValue;
                    Int32 remKey = 0;

                    foreach (KeyValuePair<int, TileEntry> pair in entries)
                    {
                        if (pair.Value.lastAccess < timeDifmin)
                        {
                            timeDifmin = pair.Value.lastAccess;
                            remKey = pair.Key;
                        }
                    }

                    entries[remKey].streamSet.RegisterImage();
                    bool vBoolean = entries.Remove(remKey);
                }
            }
        }

        /// <summary>
        /// Returns the cached set only if its optionsInitialized equals the requested zoom, or if
        /// force is true. On a zoom mismatch without force, the entry is dropped through
        /// RegisterImage and null is returned, so a caller looking up an old zoom loses that entry.
        /// A missing key also returns null.
        /// </summary>
        internal StreamSet OrderOptions(int key, double zoom, bool force)
        {
            StreamSet returnValues = null;

            if (this.entries.ContainsKey(key))
            {
                TileEntry containerInstance = this.entries[key];

                if (containerInstance.streamSet.optionsInitialized == zoom | force)
                {
                    containerInstance.lastAccess = DateTime.Now.Ticks;

                    returnValues = containerInstance.streamSet;
                }
                else
                {
                    containerInstance.streamSet.RegisterImage();
                    bool vBoolean = this.entries.Remove(key);
                }
            }

            return returnValues;
        }

        /// <summary>
        /// Removes the tile's entry without calling RegisterImage on its StreamSet.
        /// </summary>
        internal void ViewMethod(DriveInvoker tile)
        {
            if (entries.ContainsKey(tile.ProcessServer))
            {
                bool vBoolean = entries.Remove(tile.ProcessServer);
            }
        }

        /// <summary>
        /// Calls RegisterImage on every cached StreamSet before emptying the dictionary.
        /// </summary>
        internal void JoinTemplate()
        {
            foreach (KeyValuePair<int, TileEntry> pair in entries)
            {
                pair.Value.streamSet.RegisterImage();
            }

            entries.Clear();
        }

        /// <summary>
        /// Drops every entry whose StreamSet has an optionsInitialized different from zoom. The
        /// keys are copied into an array first, because removing from a Dictionary while
        /// enumerating it throws.
        /// </summary>
        internal void RegisterImage(double zoom)
        {
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                TileEntry containerInstance = entries[keys[i]];

                if (containerInstance.streamSet.optionsInitialized != zoom)
                {
                    containerInstance.streamSet.RegisterImage();
                    bool vBoolean = entries.Remove(keys[i]);
                }
            }
        }

        #endregion
    }
}
