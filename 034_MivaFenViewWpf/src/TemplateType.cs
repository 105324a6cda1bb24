/*
 * Holds idle tiles keyed by ToggleToolbar, up to a capacity of 32 by default, and evicts the entry
 * with the oldest timestamp when over capacity. PublishComponent puts a tile in. BatchBuildPage
 * takes a matching current tile out, so a tile in use is not held by the cache at the same time.
 * PrintDisk and Dispose dispose every cached tile.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;

    internal class TemplateType : IDisposable
    {
        private bool disposed;
        private int capacity;
        private Dictionary<long, CacheEntry> entries;

        internal TemplateType()
        {
            this.capacity = 32;
            this.entries = new Dictionary<long, CacheEntry>();
            this.disposed = false;
        }

        /// <summary>
        /// Lowering the capacity takes effect at the next PublishComponent.
        /// </summary>
        internal int ProcessSelection
        {
            get { return this.capacity; }

            set
            {
                this.capacity = value;
            }
        }

        internal int ShowCondition
        {
            get { return this.entries.Count; }
        }

        internal void ProcessAssistant(List<ActivatorContext> tiles)
        {
            foreach (ActivatorContext tile in tiles)
            {
                this.PublishComponent(tile);
            }
        }

        internal void PublishComponent(ActivatorContext tile)
        {
            // Tiles flagged DisposeResource or IncreaseToolbar are not cached. Publishing the same
            // tile object again only refreshes its timestamp.
            if (tile.DisposeResource || tile.IncreaseToolbar)
            {
                return;
            }

            CacheEntry entry = new CacheEntry(tile);
            // DateTime.Now.Ticks drives eviction; a lookup in BatchBuildPage also refreshes it,
            // even when the entry proves outdated.
            entry.LastAccess = DateTime.Now.Ticks;
            CacheEntry previous;
            if (this.entries.TryGetValue(tile.ToggleToolbar, out previous) && !object.ReferenceEquals(previous.Item, tile))
            {
                previous.Item.Dispose();
            }

            // Assigning by key replaces an existing entry, disposing the tile it replaces.
            this.entries[tile.ToggleToolbar] = entry;

            // Each pass scans for the smallest LastAccess and disposes and removes that tile; 33
            // entries at capacity 32 lose one. Eviction stops early if the oldest key is zero or
            // negative.
            if (this.entries.Count > this.capacity)
            {
                while (this.entries.Count > this.capacity)
                {
                    long oldestAccess = long.MaxValue;
                    long oldestKey = 0;

                    foreach (KeyValuePair<long, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.LastAccess < oldestAccess)
                        {
                            oldestAccess = pair.Value.LastAccess;
                            oldestKey = pair.Key;
                        }
                    }

                    if (oldestKey <= 0)
                    {
                        break;
                    }

                    tile = this.entries[oldestKey].Item;
                    tile.Dispose();
                    this.entries.Remove(oldestKey);
                }
            }
        }

        /// <summary>
        /// A cached tile with matching UncheckMethod is removed from the cache and returned.
        /// Otherwise the given tile is returned with ProcessRegistry and DisposeResource set. An
        /// outdated cached entry stays until a tile with its key is published over it.
        /// </summary>
        internal ActivatorContext BatchBuildPage(ActivatorContext tile)
        {
            ActivatorContext result = null;
            bool upToDate = false;

            if (this.entries.ContainsKey(tile.ToggleToolbar))
            {
                this.entries[tile.ToggleToolbar].LastAccess = DateTime.Now.Ticks;
                result = this.entries[tile.ToggleToolbar].Item;
                upToDate = result.UncheckMethod == tile.UncheckMethod;
            }

            if (upToDate)
            {
                this.entries.Remove(tile.ToggleToolbar);
            }
            else
            {
                result = null;

                if (this.entries.Count < this.capacity)
                {
                    result = tile;
                }
                else if (result == null)
                {
                    result = tile;
                }
                else
                {
                    this.entries.Remove(result.ToggleToolbar);
                    result.SavePlugin(tile);
                    result.DisablePackage(result.ReduceMenuItem, !tile.ResolveSelection);
                }

                result.ProcessRegistry = true;
                result.DisposeResource = true;
            }

            return result;
        }

        /// <summary>
        /// Flags matching tiles for redrawing without taking them out of the cache.
        /// </summary>
        internal void SelectControl(int index)
        {
            foreach (KeyValuePair<long, CacheEntry> pair in this.entries)
            {
                if (pair.Value.Item.CheckPath == index)
                {
                    pair.Value.Item.ProcessRegistry = true;
                }
            }
        }

        internal void PrintDisk()
        {
            foreach (KeyValuePair<long, CacheEntry> pair in this.entries)
            {
                pair.Value.Item.Dispose();
            }

            this.entries.Clear();
        }

        /// <summary>
        /// Only the first call disposes the cached tiles; later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.PrintDisk();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private class CacheEntry
        {
            internal ActivatorContext Item;
            internal long LastAccess;

            internal CacheEntry(ActivatorContext item)
            {
                this.Item = item;
            }

            public override string ToString()
            {
                return this.Item.ToString();
            }
        }
    }

}
