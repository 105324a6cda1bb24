/*
 * Caches rendered tiles by their TestCommand key and keeps at most a set capacity, which starts at
 * 32, by evicting the entries used least recently. AllocateContext stores a tile and stamps its
 * access time. LoadView hands a cached tile back and removes it from the cache when its
 * ReplaceFunction matches the requested one; otherwise it returns the request itself marked for
 * re-rendering. FormatResource only marks entries for re-rendering, while JoinNode disposes every
 * cached tile, which Dispose also does once.
 */
namespace MivaFen.View.Wpf
{
    using global::System;
    using global::System.Collections.Generic;
    internal class DriveService : IDisposable
    {
        private bool disposed;
        private int capacity;
        private Dictionary<long, CacheEntry> entries;

        internal DriveService()
        {
            capacity = 32;
            entries = new Dictionary<long, CacheEntry>();
            disposed = false;
        }

        /// <summary>
        /// Capacity is checked only when a tile is stored, so lowering it evicts nothing until the
        /// next AllocateContext call.
        /// </summary>
        internal int DeleteConnection
        {
            get => capacity;
            set => capacity = value;
        }
        internal int OrderAssistant => entries.Count;

        internal void PrintResource(List<AssistantOptions> dragQuadList)
        {
            foreach (var item in dragQuadList)
            {
                AllocateContext(item);
            }
        }
        /// <summary>
        /// Tiles flagged hidden or as ReduceCondition are not cached. Storing an existing key
        /// replaces the entry and disposes the old tile if it is another one.
        /// </summary>
        internal void AllocateContext(AssistantOptions dragQuad)
        {
            if (dragQuad.HideNode || dragQuad.ReduceCondition)
                return;

            CacheEntry item = new CacheEntry(dragQuad);
            // Tick stamps order the entries for eviction; LoadView refreshes the stamp on each
            // hit.
            item.LastAccess = DateTime.Now.Ticks;
            CacheEntry old;
            // The old tile is disposed only when a different object replaces it, so storing the
            // same instance again keeps it alive.
            if (entries.TryGetValue(dragQuad.TestCommand, out old) && !ReferenceEquals(old.Tile, dragQuad))
                old.Tile.Dispose();
            entries[dragQuad.TestCommand] = item;

            //delete of oldest element that was not used for a long time
            if (entries.Count > capacity)
            {
                // Each pass scans all entries for the smallest LastAccess and removes that one.
                // With capacity 32 and 33 entries, one pass drops the stalest tile and the loop
                // ends.
                while (entries.Count > capacity)
                {
                    long ticks = long.MaxValue;
                    long key = 0;
                    foreach (var item2 in entries)
                    {
                        if (item2.Value.LastAccess < ticks)
                        {
                            ticks = item2.Value.LastAccess;
                            key = item2.Key;
                        }
                    }

                    // If the stalest entry's key is zero or negative, eviction stops here and the
                    // cache stays above capacity until a later store.
                    if (key <= 0) //not found disposable element
                        break;

                    dragQuad = entries[key].Tile;

                    dragQuad.Dispose();
                    entries.Remove(key);
                }
            }
        }

        internal AssistantOptions LoadView(AssistantOptions dragQuad)
        {
            bool isSameVersion = false;
            AssistantOptions quad = null;
            // On a hit the access stamp is refreshed even when the version turns out not to match.
            if (entries.ContainsKey(dragQuad.TestCommand))
            {
                entries[dragQuad.TestCommand].LastAccess = DateTime.Now.Ticks;

                quad = entries[dragQuad.TestCommand].Tile;
                isSameVersion = quad.ReplaceFunction == dragQuad.ReplaceFunction;
            }

            // On a match the entry leaves the cache and the cached tile comes back with its own
            // flags, so a tile marked by FormatResource is still queued for rendering by the
            // caller. On a mismatch the stale entry stays cached until AllocateContext stores the
            // same key and disposes it.
            if (isSameVersion)
            {
                entries.Remove(dragQuad.TestCommand);
            }
            else
            {
                quad = dragQuad;
                //return to delete unused tile
                quad.CloseTreeNode = true;
                // HideNode also stops AllocateContext from caching this tile unless the flag is
                // cleared again, as OnRegionRendered does.
                quad.HideNode = true;
            }

            return quad;
        }

        internal void FormatResource(int key)
        {
            foreach (var item in entries)
            {
                // Marked tiles stay cached and are re-rendered only after LoadView next takes them
                // out.
                if (item.Value.Tile.CopyMenu == key)
                    item.Value.Tile.CloseTreeNode = true;
            }
        }
        internal void JoinNode()
        {
            foreach (var item in entries)
            {
                item.Value.Tile.Dispose();
            }
            entries.Clear();
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls clear the tiles only once.
            if (!disposed)
            {
                    JoinNode();
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        class CacheEntry
        {
            internal AssistantOptions Tile;
            internal long LastAccess;
            internal CacheEntry(AssistantOptions tile)
            {
                this.Tile = tile;
            }
            public override string ToString()
            {
                return Tile.ToString();
            }
        }
    }
}
