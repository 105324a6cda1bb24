using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Page render list cache.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class ReferenceManager
    {
        /// <summary>
        /// This is the number of entries kept before the oldest by last-access time is evicted; it
        /// defaults to 32.
        /// </summary>
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> dict;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal ReferenceManager()
        {
            capacity = 32;
            dict = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// Maximum number of render lists that can be stored in cache.
        /// </summary>
        internal int MaxCacheSize
        {
            get
            {
                return capacity;
            }
            set
            {
                // A smaller value takes effect only on the next Add, which evicts one entry at a
                // time.
                capacity = value;
            }
        }

        /// <summary>
        /// Add a render list to cache.
        /// </summary>
        /// <param name="page">Page.</param>
        /// <param name="list">Render list.</param>
        internal void Add(PdfPage page, PdfRenderList list)
        {
            // Re-adding a page replaces its list and refreshes its time without counting toward
            // capacity.
            if (dict.ContainsKey(page))
            {
                CacheEntry p = dict[page];
                p.rList = list;
                p.time = DateTime.Now.Ticks;
                return;
            }

            CacheEntry o = new CacheEntry(list);
            o.time = DateTime.Now.Ticks;
            dict[page] = o;

            // At most one entry is evicted per Add, so after shrinking MaxCacheSize the count
            // falls back only gradually.
            if (dict.Count > capacity)
            {
                long minTime = long.MaxValue;
                PdfPage minPage = null;

                // This is a linear scan for the least recently used entry, with ties going to the
                // first one enumerated.
                foreach (KeyValuePair<PdfPage, CacheEntry> o2 in dict)
                {
                    if (o2.Value.time < minTime)
                    {
                        minTime = o2.Value.time;
                        minPage = o2.Key;
                    }
                }

                if (minPage != null)
                {
                    dict.Remove(minPage);
                }
            }
        }

        /// <summary>
        /// Return render list for a specified page.
        /// </summary>
        /// <param name="page">Page for which list should be returned.</param>
        /// <returns>Render list.</returns>
        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList list = null;
            if (dict.ContainsKey(page))
            {
                CacheEntry o = dict[page];
                // Reading counts as use, so a hit refreshes the entry's time and protects it from
                // eviction.
                o.time = DateTime.Now.Ticks;
                list = o.rList;
            }
            return list;
        }

        /// <summary>
        /// Remove a render list from cache.
        /// </summary>
        /// <param name="page">Page for which render list should be removed.</param>
        internal void Release(PdfPage page)
        {
            if (dict.ContainsKey(page))
            {
                dict.Remove(page);
            }
        }

        /// <summary>
        /// Remove all render lists from cache.
        /// </summary>
        internal void ReleaseAll()
        {
            dict.Clear();
        }

        /// <summary>
        /// Wraps render list and time.
        /// </summary>
        private class CacheEntry
        {
            internal PdfRenderList rList;
            internal long time;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="rList">Render list.</param>
            internal CacheEntry(PdfRenderList rList)
            {
                this.rList = rList;
            }
        }
    }
}
