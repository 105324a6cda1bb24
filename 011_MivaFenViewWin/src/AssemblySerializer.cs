/*
 * Keeps up to CloseStore rendered tile bitmaps (ResourceSite), keyed by the tile's CloseDevice
 * number. When a new key pushes the count past that limit, it evicts the least recently used one.
 * Each entry remembers the scale it was rendered at, so lookups and the Resolve(double) sweep can
 * discard entries whose scale differs. Removal paths other than HideReference call Resolve on the
 * site first, which disposes its Bitmap and frees its pinned pixel buffer.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Collections.Generic;

    internal class AssemblySerializer
    {
        // Fields
        private int capacity;
        /// <summary>
        /// Maps a tile key to its entry; lastAccess holds DateTime.Now ticks from the last store or
        /// hit, and eviction is based on it.
        /// </summary>
        private Dictionary<int, CacheEntry> entries;

        // Constructors
        internal AssemblySerializer()
        {
            this.capacity = 0x20;
            this.entries = new Dictionary<int, CacheEntry>();
        }

        // Properties
        internal int CloseStore
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        // Methods
        internal void ResolveDrive(ResourceSite site)
        {
            // Replacing an existing key releases the old site first, so each key holds one live
            // bitmap; the count does not change, so no eviction is needed.
            if (this.entries.ContainsKey(site.pathPosition.CloseDevice))
            {
                CacheEntry editor;
                editor = this.entries[site.pathPosition.CloseDevice];
                editor.site.Resolve();
                editor.site = site;
                editor.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry editor = new CacheEntry(site);
                editor.lastAccess = DateTime.Now.Ticks;
                this.entries[site.pathPosition.CloseDevice] = editor;
                if (this.entries.Count > this.capacity)
                {
                    // Starting at long.MaxValue makes the first entry seen the candidate; with
                    // capacity 32, the 33rd distinct key evicts the entry with the smallest ticks
                    // and the count returns to 32.
                    long num = 0x7fffffffffffffffL;
                    int key = 0;
                    using (Dictionary<int, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<int, CacheEntry> current = enumerator.Current;
                            if (current.Value.lastAccess < num)
                            {
                                num = current.Value.lastAccess;
                                key = current.Key;
                            }
                        }
                    }
                    this.entries[key].site.Resolve();
                    this.entries.Remove(key);
                }
            }
        }

        internal ResourceSite QuoteDisk(int index, double scale, bool ignoreScale)
        {
            ResourceSite site = null;
            if (this.entries.ContainsKey(index))
            {
                CacheEntry editor;
                editor = this.entries[index];
                // A hit needs an exact scale match unless ignoreScale is set; a mismatched entry
                // is released and removed, so the caller gets null and must render again.
                if ((editor.site.versionInitialized == scale) | ignoreScale)
                {
                    editor.lastAccess = DateTime.Now.Ticks;
                    site = editor.site;
                }
                else
                {
                    editor.site.Resolve();
                    this.entries.Remove(index);
                }
            }
            return site;
        }

        internal void HideReference(ReferenceManager propertyStore)
        {
            // Drops the entry only; unlike the other removal paths it does not call Resolve on the
            // site.
            if (this.entries.ContainsKey(propertyStore.CloseDevice))
            {
                this.entries.Remove(propertyStore.CloseDevice);
            }
        }

        internal void DetachOptions()
        {
            using (Dictionary<int, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.site.Resolve();
                }
            }
            this.entries.Clear();
        }

        internal void Resolve(double scale)
        {
            // The keys are copied first because removing from a Dictionary while enumerating it
            // would throw; every entry not rendered at scale is then released and removed.
            int[] destination = new int[this.entries.Count];
            this.entries.Keys.CopyTo(destination, 0);
            for (int i = 0; i < destination.Length; i++)
            {
                CacheEntry editor;
                editor = this.entries[destination[i]];
                if (editor.site.versionInitialized != scale)
                {
                    editor.site.Resolve();
                    this.entries.Remove(destination[i]);
                }
            }
        }

        private class CacheEntry
        {
            // Fields
            internal ResourceSite site;
            internal long lastAccess;

            // Constructors
            internal CacheEntry(ResourceSite site)
            {
                this.site = site;
            }
        }
    }
}
