using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// A cache of render tokens with at most one entry per page key. Once Capacity is exceeded, the
    /// entry that was stored or found longest ago is evicted.
    /// </summary>
    class StubTable
    {
        internal StubTable()
        {
            // Up to 32 pages are kept by default. Eviction only happens in Store, so lowering
            // Capacity does not shrink the cache at once.
            this.capacity = 32;
            this.entries = new Dictionary<int, PageSettings>();
        }

        internal int Capacity
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        /// <summary>
        /// Saves specified render token is cache storage.
        /// </summary>
        /// <param name="renderToken"></param>
        internal void Store(NetworkManager renderToken)
        {
            DateTime now;

            // A page keeps a single entry. The token it replaces has its resources released, and
            // only the timestamp is refreshed, so the count does not grow.
            if (this.entries.ContainsKey(renderToken.logLength.OpenOutline))
            {
                PageSettings containerTable = this.entries[renderToken.logLength.OpenOutline];
                containerTable.RenderToken.RemoveVector();
                containerTable.RenderToken = renderToken;
                now = DateTime.Now;
                containerTable.Ticks = now.Ticks;
                return;
            }

            PageSettings container = new PageSettings(renderToken);
            now = DateTime.Now;
            container.Ticks = now.Ticks;
            this.entries[renderToken.logLength.OpenOutline] = container;

            // Evicts one entry, the one with the oldest Ticks. This can be the entry just added if
            // an older entry has a later timestamp. Each Store adds at most one entry, so a single
            // eviction keeps the count at Capacity.
            if (this.entries.Count > this.capacity)
            {
                long lowestTicks = long.MaxValue;
                int lowestToken = 0;

                foreach (var pair in this.entries)
                {
                    if (pair.Value.Ticks < lowestTicks)
                    {
                        lowestTicks = pair.Value.Ticks;
                        lowestToken = pair.Key;
                    }
                }

                this.entries[lowestToken].RenderToken.RemoveVector();
                bool removeRenderTokenCacheEntryResult = this.entries.Remove(lowestToken);
            }
        }

        /// <summary>
        /// Searches the cache for renderToken. Returns null if not found.
        /// </summary>
        /// <param name="element">renderToken.elementIndex</param>
        /// <param name="requestedZoom">renderToken.zoom</param>
        /// <param name="any">match any renderToken for the specified element.</param>
        /// <returns></returns>
        internal NetworkManager Find(int element, double requestedZoom, bool any)
        {
            NetworkManager result = null;

            if (this.entries.ContainsKey(element))
            {
                PageSettings container = this.entries[element];

                // When the zoom differs and any is false, the stale entry is released and dropped,
                // so a later Store starts fresh for this page.
                if ((container.RenderToken.wrapperInstance == requestedZoom || any))
                {
                    // A hit refreshes the timestamp, so pages in use survive eviction.
                    container.Ticks = DateTime.Now.Ticks;
                    result = container.RenderToken;
                }
                else
                {
                    container.RenderToken.RemoveVector();
                    this.entries.Remove(element);
                }
            }

            return result;
        }

        /// <summary>
        /// Clears cache of data associated witht the specified page.
        /// </summary>
        /// <param name="page"></param>
        internal void Remove(Assembly page)
        {
            if (this.entries.ContainsKey(page.OpenOutline))
            {
                bool removeRenderTokenCachePageEntryResult = this.entries.Remove(page.OpenOutline);
            }
        }

        /// <summary>
        /// Releases all allocated resources and clears this cache.
        /// </summary>
        internal void Clear()
        {
            foreach (var pair in this.entries) { pair.Value.RenderToken.RemoveVector(); }
            this.entries.Clear();
        }

        /// <summary>
        /// Removes all entries that have different render scale then specified.
        /// </summary>
        /// <param name="requestedZoom"></param>
        internal void RemoveOtherZooms(double requestedZoom)
        {
            // The keys are copied first because removing entries from a Dictionary while
            // enumerating it throws.
            int[] keys = new int[this.entries.Count];
            this.entries.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                PageSettings container = this.entries[keys[i]];
                if (container.RenderToken.wrapperInstance != requestedZoom)
                {
                    container.RenderToken.RemoveVector();
                    bool removeRenderTokenCacheEntryResult = this.entries.Remove(keys[i]);
                }
            }
        }

        /// <summary>
        /// Private class representing cache entry data.
        /// </summary>
        private class PageSettings
        {
            internal PageSettings(NetworkManager renderToken) { this.RenderToken = renderToken; }

            /// <summary>
            /// The cached render token.
            /// </summary>
            internal NetworkManager RenderToken;

            /// <summary>
            /// Determines age of the cached item.
            /// </summary>
            internal long Ticks;
        }

        private int capacity;
        private Dictionary<int, PageSettings> entries;
    }
}
