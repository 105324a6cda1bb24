/*
 * Keeps finished tile images in a least-recently-used cache keyed by tile key, 32 entries by
 * default. Each hit and each insert stamps the entry with DateTime.Now ticks. Inserting a new key
 * past the capacity evicts the entry with the oldest stamp. Images that leave through replacement,
 * eviction, dpi mismatch, RegisterDisk or NavigateXmlFile(dpi) have NavigateXmlFile called on
 * them; LoadAddin removes an entry without that call.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    class PartitionScope
    {
        /// <summary>
        /// Checked only when a new key is inserted, and then at most one entry is evicted, so
        /// lowering it does not shrink the cache at once.
        /// </summary>
        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        #region properties

        /// <summary>
        /// Gets or sets maximum number of page images that are maintained in cache. After this
        /// limit has been reached and a new image is added, the least recently used one is discarded.
        /// </summary>
        internal int DeployDatabase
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

        #endregion

        #region Methods and events

        private class CacheEntry
        {
            internal ClientProvider image;
            internal long lastAccess;

            internal CacheEntry(ClientProvider image)
            {
                this.image = image;
            }
        }

        internal PartitionScope()
        {
            this.capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal void DeployMethod(ClientProvider image)
        {
            // An existing key is updated in place: the old image gets NavigateXmlFile and the
            // stamp is refreshed, so the count does not change.
            if (entries.ContainsKey(image.childPath.AddStub))
            {
                CacheEntry tree = entries[image.childPath.AddStub];
                tree.image.NavigateXmlFile();
                tree.image = image;
                tree.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry tree = new CacheEntry(image);
                tree.lastAccess = DateTime.Now.Ticks;
                entries[image.childPath.AddStub] = tree;
                if (entries.Count > this.capacity)
                {
                    long tick = long.MaxValue;
                    int lowKey = 0;
                    // Linear scan for the smallest stamp; because the comparison is strict, the
                    // first minimum met in enumeration wins a tie.
                    foreach (KeyValuePair<int, CacheEntry> keyValue in entries)
                    {
                        if (keyValue.Value.lastAccess < tick)
                        {
                            tick = keyValue.Value.lastAccess;
                            lowKey = keyValue.Key;
                        }
                    }
                    entries[lowKey].image.NavigateXmlFile();
                    entries.Remove(lowKey);
                }
            }
        }

        /// <summary>
        /// On a hit whose dpi matches exactly, or with ignoreDpi set, the image is returned and its
        /// stamp refreshed. A dpi mismatch evicts the entry and returns null, as does a miss.
        /// </summary>
        internal ClientProvider IncreaseDomain(int key, double dpi, bool ignoreDpi)
        {
            ClientProvider pageImageInfo = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry tree = this.entries[key];
                if (tree.image.lastMessage == dpi || ignoreDpi)
                {
                    tree.lastAccess = DateTime.Now.Ticks;
                    pageImageInfo = tree.image;
                }
                else
                {
                    tree.image.NavigateXmlFile();
                    bool ret = this.entries.Remove(key);
                }
            }
            return pageImageInfo;
        }

        internal void LoadAddin(GroupSerializer tile)
        {
            if (entries.ContainsKey(tile.AddStub))
            {
                bool ret = entries.Remove(tile.AddStub);
            }
        }

        internal void RegisterDisk()
        {
            foreach (KeyValuePair<int, CacheEntry> keyValue in entries)
            {
                keyValue.Value.image.NavigateXmlFile();
            }
            entries.Clear();
        }

        internal void NavigateXmlFile(double dpi)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it throws
            // InvalidOperationException.
            int[] array = new int[entries.Count];
            entries.Keys.CopyTo(array, 0);
            for (int i = 0; i < array.Length; i++)
            {
                CacheEntry tree = entries[array[i]];
                // Entries at 100, 100 and 150 with dpi 100 leave only the two at 100.
                if (tree.image.lastMessage != dpi)
                {
                    tree.image.NavigateXmlFile();
                    bool ret = entries.Remove(array[i]);
                }
            }
        }

        #endregion
    }
}
