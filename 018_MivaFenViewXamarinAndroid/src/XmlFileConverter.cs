/*
 * Caches one render list per PdfPage, holding up to 32 by default. When a new page pushes the
 * count over the limit, the entry with the oldest timestamp is dropped, and lookups refresh an
 * entry's timestamp. Unlike the tile cache, nothing is disposed on eviction or removal.
 */
using MivaFen;
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    // Timestamp-based renderer cache
    class XmlFileConverter
    {
        int maxItems;
        Dictionary<PdfPage , CacheItem > items;

        internal XmlFileConverter()
        {
            maxItems = 32;
            items = new Dictionary<PdfPage , CacheItem >();
        }

        internal int ClearMemory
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

        /// <summary>
        /// Storing for a known page replaces its render list and counts as use.
        /// </summary>
        internal void LoadControl(PdfPage  page, PdfRenderList renderList)
        {
            if (this.items.ContainsKey(page))
            {
                CacheItem  item = this.items[page];
                item.renderList = renderList;
                item.timestamp = DateTime.Now.Ticks;
            }
            else
            {
                CacheItem  item = new CacheItem (renderList);
                item.timestamp = DateTime.Now.Ticks;
                this.items[page] = item;
                // Adding the 33rd page under the default limit removes the single entry with the
                // smallest timestamp; each insert removes at most one entry, even after the limit
                // is lowered.
                if (this.items.Count > this.maxItems)
                {
                    long minTime = Int64.MaxValue;
                    PdfPage  keyToRemove = null;

                    foreach (KeyValuePair<PdfPage , CacheItem > pair in this.items)
                    {
                        if (pair.Value.timestamp < minTime)
                        {
                            minTime = pair.Value.timestamp;
                            keyToRemove = pair.Key;
                        }
                    } // foreach
                    if (keyToRemove != null)
                    {
                        bool removed = this.items.Remove(keyToRemove);
                    }
                } // if (this.items.Count >
            } // else
        }

        /// <summary>
        /// Returns null for an unknown page; a hit refreshes the entry's timestamp.
        /// </summary>
        internal PdfRenderList DisableFunction(PdfPage  page)
        {
            PdfRenderList renderList = null;
            if (items.ContainsKey(page))
            {
                CacheItem  item = items[page];
                item.timestamp = DateTime.Now.Ticks;
                renderList = item.renderList;
            }
            return renderList;
        }

        internal void HideConnection(PdfPage  page)
        {
            if (items.ContainsKey(page))
            {
                items.Remove(page);
            }
        }

        /// <summary>
        /// Drops all entries at once without touching the render lists.
        /// </summary>
        internal void RebuildQueue()
        {
            items.Clear();
        }

        /// <summary>
        /// A render list paired with the tick count of its last store or lookup.
        /// </summary>
        class CacheItem
        {
            internal PdfRenderList renderList;
            internal long timestamp;

            internal CacheItem (PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
