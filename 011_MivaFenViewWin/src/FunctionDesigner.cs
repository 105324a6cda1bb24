using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Provides cache for stream dictionaries related to the specified PDF pages.
    /// </summary>
    internal class FunctionDesigner
    {
        #region Classic Code

        /// <summary>
        /// Upper bound on cached pages. When an insert goes over it, the least recently accessed
        /// entry is removed.
        /// </summary>
        private int maxEntries;
        private Dictionary<PdfPage, CacheEntry> entries;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionDesigner"/> class.
        /// </summary>
        internal FunctionDesigner()
        {
            this.maxEntries = 32;

            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the maximum number of cache entries.
        /// </summary>
        internal int BuildMenu
        {
            // The value is not checked. A lower limit takes effect only on the next insert of a
            // new page, and that insert removes just one entry.
            get
            {
                return this.maxEntries;
            }
            set
            {
                this.maxEntries = value;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Stores the specified stream dictionary associated with the specified page.
        /// </summary>
        /// <param name="page">A PDF page.</param>
        /// <param name="streamDictionary">A stream dictionary.</param>
        internal void OrderProject(PdfPage page, StreamDictionary streamDictionary)
        {
            // Replacing the entry for a known page only refreshes its access time. The count does
            // not grow, so nothing is evicted.
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.StreamDictionary = streamDictionary;
                entry.LastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(streamDictionary)
                {
                    LastAccess = DateTime.Now.Ticks
                };

                this.entries[page] = entry;

                // The new entry is added before eviction, so the count briefly reaches maxEntries
                // + 1. With the default 32, storing a 33rd page removes one entry.
                if (this.entries.Count > this.maxEntries)
                {
                    // Linear scan for the smallest tick value. With equal ticks, the first entry
                    // met in enumeration order is the one removed.
                    long oldestTicks = long.MaxValue;
                    PdfPage oldestPage = null;

                    foreach (KeyValuePair<PdfPage, CacheEntry> item in this.entries)
                    {
                        if (item.Value.LastAccess < oldestTicks)
                        {
                            oldestTicks = item.Value.LastAccess;
                            oldestPage = item.Key;
                        }
                    }

                    if (oldestPage != null)
                    {
                        var result = this.entries.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the stream dictionary associated with the specified page. Returns <c>null</c> if cache entry is not found.
        /// </summary>
        /// <param name="page">A PDF page.</param>
        internal StreamDictionary IncreaseStream(PdfPage page)
        {
            StreamDictionary streamDictionary = null;
            // A read counts as an access, so pages that are read often are kept when eviction
            // happens.
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];

                entry.LastAccess = DateTime.Now.Ticks;

                streamDictionary = entry.StreamDictionary;
            }
            return streamDictionary;
        }

        /// <summary>
        /// Removes stream dictionary associated with the specified page.
        /// </summary>
        /// <param name="page">A PDF page.</param>
        internal void AttachOutline(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                var result = this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Clears cache.
        /// </summary>
        internal void BuildPage()
        {
            this.entries.Clear();
        }

        #endregion

        #region Classes

        /// <summary>
        /// This is a reference type, so changing fields of an entry taken from the dictionary
        /// changes the stored entry in place.
        /// </summary>
        private class CacheEntry
        {
            internal CacheEntry(StreamDictionary streamDictionary)
            {
                this.StreamDictionary = streamDictionary;
            }

            internal StreamDictionary StreamDictionary;
            internal long LastAccess;
        }

        #endregion

        #endregion
    }
}
