/*
 * Caches one PdfRenderList per PdfPage, up to maxEntries entries (32 by default). Storing or
 * reading an entry stamps it with the current tick count. When an insert pushes the count over the
 * limit, the entry with the oldest stamp is dropped.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    class CommandProvider
    {
        #region Classes

        /// <summary>
        /// Pairs a cached render list with the tick count of its last store or read, which eviction
        /// uses to choose the oldest entry.
        /// </summary>
        private class CacheEntry
        {
            internal PdfRenderList renderList;
            internal long lastAccess;

            #region Methods

            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }

            #endregion
        }

        #endregion

        private int maxEntries;
        private Dictionary<PdfPage, CacheEntry> entries;

        #region Methods

        internal CommandProvider()
        {
            maxEntries = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// For a page already in the cache, this replaces its render list and refreshes its stamp,
        /// and nothing is evicted. A new page is added first and the limit is checked afterwards.
        /// </summary>
        internal void EditForm(PdfPage page, PdfRenderList renderList)
        {
            if (this.entries.ContainsKey(page))
            {
                CacheEntry containerInstance = this.entries[page];
                containerInstance.renderList = renderList;

                containerInstance.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry containerInstance = new CacheEntry(renderList);
                containerInstance.lastAccess = DateTime.Now.Ticks;

                this.entries[page] = containerInstance;

                // At most one entry is removed per insert. If maxEntries was lowered below the
                // current count, the cache only shrinks by one entry on each later insert.
                if (this.entries.Count > this.maxEntries)
                {
                    long timeDifmin = long.MaxValue;
                    PdfPage remKey = null;

                    foreach (KeyValuePair<PdfPage, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.lastAccess < timeDifmin)
                        {
                            timeDifmin = pair.Value.lastAccess;
                            remKey = pair.Key;
                        }
                    }

                    if (remKey != null)
                    {
                        this.entries.Remove(remKey);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the page is not cached. A hit refreshes the entry's stamp, so pages
        /// that are read often survive eviction.
        /// </summary>
        internal PdfRenderList OrderOptions(PdfPage page)
        {
            PdfRenderList returnValues = null;

            if (entries.ContainsKey(page))
            {
                CacheEntry containerInstance = entries[page];

                containerInstance.lastAccess = DateTime.Now.Ticks;

                returnValues = containerInstance.renderList;
            }

            return returnValues;
        }

        /// <summary>
        /// Removes the page's entry, and does nothing if the page is absent.
        /// </summary>
        internal void ViewMethod(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                entries.Remove(page);
            }
        }

        internal void JoinTemplate()
        {
            entries.Clear();
        }

        /// <summary>
        /// Changing the limit evicts nothing right away. The new limit is checked only on the next
        /// insert of a new page.
        /// </summary>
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
        #endregion
    }
}
