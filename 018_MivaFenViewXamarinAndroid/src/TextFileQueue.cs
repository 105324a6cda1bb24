/*
 * Caches finished tile images (SolutionScope) keyed by each tile's DisposeLine, holding at most a
 * configurable count. When over the limit, it evicts the least recently used entry by its
 * DateTime.Now.Ticks stamp. Whenever it replaces or drops a scope it disposes that scope's bitmap,
 * except in SearchDeployment, which only forgets the entry. Lookups can require a matching zoom,
 * and InsertNetwork purges every entry made at a different zoom.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.View.Xamarin.Android
{
    class TextFileQueue
    {
        int capacity;
        class CacheEntry
        {
            internal SolutionScope scope;
            internal long lastAccess;
            internal CacheEntry(SolutionScope scope)
            {
                this.scope = scope;
            }
        }
        Dictionary<int, CacheEntry> entries;
        internal TextFileQueue()
        {
            // The default limit is 32; lowering SearchSelection only trims one entry per later
            // insert of a new key.
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }
        internal int SearchSelection { get {return capacity;} set {capacity = value;} }
        internal void SaveGroup(SolutionScope scope)
        {
            // Storing over an existing key disposes the old scope's bitmap before the new scope
            // takes its place.
            if (entries.ContainsKey(scope.captionToken.DisposeLine))
            {
                CacheEntry existingEntry = entries[scope.captionToken.DisposeLine];
                existingEntry.scope.InsertNetwork();
                existingEntry.scope = scope;
                existingEntry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(scope);
                newEntry.lastAccess = DateTime.Now.Ticks;
                entries[scope.captionToken.DisposeLine] = newEntry;
                // Only here can the count exceed the limit, and only by one; disposing and
                // removing the oldest-stamped entry restores it.
                if (entries.Count > this.capacity)
                {
                    long oldestAccess = long.MaxValue;
                    // The scan always replaces this default, because the dictionary is non-empty
                    // and every stamp is below long.MaxValue.
                    int oldestKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> entry in entries)
                    {
                        if (entry.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = entry.Value.lastAccess;
                            oldestKey = entry.Key;
                        }
                    }
                    entries[oldestKey].scope.InsertNetwork();
                    bool removed = entries.Remove(oldestKey);
                }
            }
        }
        /// <summary>
        /// Returns the scope and refreshes its stamp when its zoom equals the requested one or
        /// ignoreZoom is set. An entry at another zoom is disposed and removed, and null is
        /// returned, as for an absent key. Example: an entry at 1.5 requested at 2.0 without
        /// ignoreZoom is evicted and null comes back.
        /// </summary>
        internal SolutionScope ConnectToolbox(int key, double zoom, bool ignoreZoom)
        {
            SolutionScope scope = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                // This is exact double equality, so a match needs the very value that was stored.
                if (entry.scope.addressInstance == zoom || ignoreZoom)
                {
                    entry.lastAccess = DateTime.Now.Ticks;
                    scope = entry.scope;
                }
                else
                {
                    entry.scope.InsertNetwork();
                    this.entries.Remove(key);
                }
            }
            return scope;
        }
        /// <summary>
        /// Forgets the entry without disposing its bitmap.
        /// </summary>
        internal void SearchDeployment(ResourceEditor tile)
        {
            if (entries.ContainsKey(tile.DisposeLine))
            {
                bool removed = this.entries.Remove(tile.DisposeLine);
            }
        }
        internal void CleanMenuItem()
        {
            foreach (KeyValuePair<int, CacheEntry> entry in this.entries)
            {
                entry.Value.scope.InsertNetwork();
            }
            this.entries.Clear();
        }
        /// <summary>
        /// The keys are copied first because removing from a Dictionary while enumerating it
        /// throws.
        /// </summary>
        internal void InsertNetwork(double zoom)
        {
            int[] keys = new int[this.entries.Count];
            this.entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry entry = this.entries[keys[i]];
                if (entry.scope.addressInstance != zoom)
                {
                    entry.scope.InsertNetwork();
                    bool removed = this.entries.Remove(keys[i]);
                }
            }
        }
    }
}
