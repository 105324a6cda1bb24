using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Represents the paged render list cache.
    /// </summary>
    internal class RenderListCache
    {
        #region Constructors

        /// <summary>
        /// Initializes an instance of <see cref="RenderListCache"/> class.
        /// </summary>
        internal RenderListCache()
        {
            // By default at most 32 page render lists are kept; MaxItems changes the limit.
            maxItems = 32;

            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Caches a page render list.
        /// </summary>
        /// <param name="page">Page to cache.</param>
        /// <param name="renderList">Page render list associated with page.</param>
        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            // Adding a page that is already cached replaces its list and counts as a use; the
            // entry count does not change.
            if (this.entries.ContainsKey(page))
            {
                CacheEntry existingEntry = this.entries[page];

                existingEntry.renderList = renderList;

                existingEntry.lastAccessTicks = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry cacheEntry = new CacheEntry(renderList);

                cacheEntry.lastAccessTicks = DateTime.Now.Ticks;

                this.entries[page] = cacheEntry;

                // Only a new page can push the count over the limit, and each add evicts at most
                // one entry. After MaxItems is lowered, the cache shrinks by one entry per later
                // add of a new page.
                if (this.entries.Count > maxItems)
                {
                    // Linear scan for the entry used longest ago. The entry just added carries the
                    // newest time, so it is normally not the one removed.
                    long oldestTicks = long.MaxValue;

                    PdfPage oldestPage = null;

                    foreach (KeyValuePair<PdfPage, RenderListCache.CacheEntry> entry in this.entries)
                    {
                        if (entry.Value.lastAccessTicks < oldestTicks)
                        {
                            oldestTicks = entry.Value.lastAccessTicks;

                            oldestPage = entry.Key;
                        }
                    }

                    if (oldestPage != null)
                    {
                        this.entries.Remove(oldestPage);
                    }
                }
            }            
        }

        /// <summary>
        /// Gets the cached render list for the specified page.
        /// </summary>
        /// <param name="page">Page to get the render list for.</param>
        /// <returns>Page render list associated with page.</returns>
        internal PdfRenderList Get(PdfPage page)
        {
            // Returns null for a page that is not cached.
            PdfRenderList result = null;

            if (entries.ContainsKey(page))
            {
                CacheEntry cacheEntry = entries[page];

                // Reading counts as a use, so pages that are read often stay cached.
                cacheEntry.lastAccessTicks = DateTime.Now.Ticks;

                result = cacheEntry.renderList;
            }

            return result;
        }

        /// <summary>
        /// Removes the specified page from the cache.
        /// </summary>
        /// <param name="page">Page to remove.</param>
        internal void Remove(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                entries.Remove(page);
            }
        }

        /// <summary>
        /// Removes all cached render lists.
        /// </summary>
        internal void Clear()
        {
            entries.Clear();
        }

        #endregion



        #region Properties

        /// <summary>
        /// Gets and sets caches to maintain.
        /// </summary>
        internal int MaxItems
        {
            get
            {
                return maxItems;
            }
            set
            {
                maxItems = value;
            }
        }

        #endregion



        #region Nested classes

        private class CacheEntry
        {
            /// <summary>
            /// Initializes an instance of <see cref="CacheEntry"/> class.
            /// </summary>
            /// <param name="renderList">Page render list associated with the page.</param>
            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }

            /// <summary>
            /// Represents the page render list.
            /// </summary>
            internal PdfRenderList renderList;

            /// <summary>
            /// Represents tick when cache updated. 
            /// </summary>
            internal long lastAccessTicks;
        }

        #endregion

        #region Privates

		private int maxItems;
		private Dictionary<PdfPage, CacheEntry> entries;

		#endregion
	}
}
