/*
 * Keeps a bounded cache of FileType stores keyed by their UnregisterDisk value and evicts the
 * least recently used ones. Allocate puts a store in with the current time and disposes the oldest
 * entries while the count exceeds the capacity (32 by default, changed through FormatGroup).
 * EnableEmulator hands a store back out. That is either the cached store with the same key and
 * LoadPath, which it removes from the cache, or, when the cache is full, a store reused from an
 * entry matching NavigateBuilder and RemoveAssistant. UncheckConnection and Dispose dispose every
 * cached store and empty the cache.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering;

namespace MivaFen.View.Win {
    internal class ConnectionProvider : IDisposable {
        private bool disposed;

        private int capacity;
        private Dictionary<long, CacheEntry> cache;

        internal ConnectionProvider() {
            capacity = 32;
            cache = new Dictionary<long, CacheEntry>();
            disposed = false;
        }

        internal int FormatGroup {
            get {
                return capacity;
            }
            set {
                capacity = value;
            }
        }

        internal int ViewForm {
            get {
                return cache.Count;
            }
        }

        internal void SearchContext(List<FileType> stores) {
            foreach (FileType store in stores) {
                Allocate(store);
            }
        }

        internal void Allocate(FileType store) {
            // Stores flagged DisposeStore (which EnableEmulator sets on the stores it returns from
            // its miss path) or ShowControl are not cached.
            if (store.DisposeStore || store.ShowControl) {
                return;
            }

            CacheEntry newStoreHelper = new CacheEntry(store);
            newStoreHelper.LastAccess = DateTime.Now.Ticks;
            cache[store.UnregisterDisk] = newStoreHelper;

            // Each pass scans all entries for the smallest LastAccess tick, disposes that store
            // and removes it; e.g. with capacity 32 and 34 entries, two passes run.
            if (cache.Count > this.capacity) {
                while (cache.Count > this.capacity) {
                    long age = long.MaxValue;
                    long oldestStoreKey = 0;
                    foreach (KeyValuePair<long, CacheEntry> item in cache) {
                        if (item.Value.LastAccess < age) {
                            age = item.Value.LastAccess;
                            oldestStoreKey = item.Key;
                        }
                    }

                    // Stops when the oldest key is 0 or negative, so such entries are not evicted
                    // here and the cache may stay above capacity.
                    if (oldestStoreKey <= 0) {
                        break;
                    }

                    store = cache[oldestStoreKey].Store;
                    store.Dispose();

                    bool removed = cache.Remove(oldestStoreKey);
                }
            }
        }

        /// <summary>
        /// A hit needs both the same key and the same LoadPath; the entry's time is refreshed, then
        /// the entry is removed and the cached store goes to the caller.
        /// </summary>
        internal FileType EnableEmulator(FileType store) {
            FileType cachedStore = null;
            bool result = false;

            if (cache.ContainsKey(store.UnregisterDisk)) {
                cache[store.UnregisterDisk].LastAccess = DateTime.Now.Ticks;
                cachedStore = cache[store.UnregisterDisk].Store;
                result = cachedStore.LoadPath == store.LoadPath;
            }

            // On a miss or a LoadPath mismatch, the given store itself is returned while the cache
            // is below capacity. When the cache is full, an entry with equal NavigateBuilder and
            // RemoveAssistant is taken out, updated from the given store through EnableOutline and
            // SaveConfig, and returned instead.
            if (!result) {
                cachedStore = null;
                if (cache.Count < this.capacity) {
                    cachedStore = store;
                } else {
                    foreach (KeyValuePair<long, CacheEntry> item in cache) {
                        if (item.Value.Store.NavigateBuilder == store.NavigateBuilder) {
                            if (item.Value.Store.RemoveAssistant == store.RemoveAssistant) {
                                cachedStore = item.Value.Store;
                                break;
                            }
                        }
                    }

                    if (cachedStore == null) {
                        cachedStore = store;
                    } else {
                        bool removed = cache.Remove(cachedStore.UnregisterDisk);
                        cachedStore.EnableOutline(store);
                        cachedStore.SaveConfig(cachedStore.FreeContext, !store.DeployTextFile.BatchBuildForm);
                    }
                }

                // Both flags are set on every store returned from this branch; DisposeStore makes
                // Allocate skip the store.
                cachedStore.QuoteForm = true;
                cachedStore.DisposeStore = true;
                return cachedStore;
            }

            bool removed2 = cache.Remove(store.UnregisterDisk);
            return cachedStore;
        }

        /// <summary>
        /// Marks every cached store whose UncheckResource equals the id with QuoteForm, leaving it
        /// in the cache.
        /// </summary>
        internal void CloseTextFile(int resourceId) {
            foreach (KeyValuePair<long, CacheEntry> item in cache) {
                if (item.Value.Store.UncheckResource == resourceId) {
                    item.Value.Store.QuoteForm = true;
                }
            }
        }

        internal void UncheckConnection() {
            foreach (KeyValuePair<long, CacheEntry> connection in cache) {
                connection.Value.Store.Dispose();
            }

            cache.Clear();
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the disposing argument is not
        /// consulted.
        /// </summary>
        protected virtual void JoinIcon(bool disposing) {
            if (!this.disposed) {
                UncheckConnection();
                this.disposed = true;
            }
        }

        public void Dispose() {
            JoinIcon(true);
            GC.SuppressFinalize(this);
        }

        private class CacheEntry {
            internal FileType Store;

            internal long LastAccess;

            internal CacheEntry(FileType store) {
                this.Store = store;
            }

            public override string ToString() {
                return Store.ToString();
            }
        }
    }
}
