/*
 * Keeps render lists per page with a last-access time, evicting the least recently touched page
 * when an insert pushes the count past MaxItems. Add refreshes or inserts an entry. Get returns
 * null for an unknown page and otherwise refreshes the access time, so pages read often stay
 * cached.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageRenderListCache
    {
        private class CacheItem
        {
            internal PdfRenderList renderList;
            internal long lastAccess;

            internal CacheItem(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }

        private int maxItems;
        private Dictionary<PdfPage, CacheItem> items;

        internal PageRenderListCache()
        {
            this.maxItems = 32;
            this.items = new Dictionary<PdfPage, CacheItem>();
        }

        internal int MaxItems
        {
            get { return this.maxItems; }
            set { this.maxItems = value; }
        }

        internal void Add(PdfPage page, PdfRenderList renderList)
        {
            // Replacing an existing page's list never evicts, because the count does not change.
            if (this.items.ContainsKey(page) == true)
            {
                CacheItem o = this.items[page];
                o.renderList = renderList;
                o.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheItem cacheItem = new CacheItem(renderList);
                cacheItem.lastAccess = DateTime.Now.Ticks;
                
                this.items[page] = cacheItem;

                // Eviction runs only here, after insertion, and removes one entry. Lowering
                // MaxItems below the current count therefore shrinks the cache by just one entry
                // per later insert. The new item has the newest timestamp, so an older page is
                // chosen.
                if (this.items.Count > this.maxItems)
                {
                    long minValue = long.MaxValue;
                    PdfPage pdfPage = null;

                    foreach (KeyValuePair<PdfPage, CacheItem> pair in this.items)
                    {
                        // A strict less-than keeps the first entry found among equal timestamps.
                        if (pair.Value.lastAccess < minValue)
                        {
                            minValue = pair.Value.lastAccess;
                            pdfPage = pair.Key;
                        }
                    }

                    if (pdfPage != null)
                        this.items.Remove(pdfPage);
                }
            }
        }

        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList renderList = null;

            if (this.items.ContainsKey(page) == true)
            {
                CacheItem cacheItem = this.items[page];
                cacheItem.lastAccess = DateTime.Now.Ticks;
                renderList = cacheItem.renderList;
            }

            return renderList;
        }

        internal void Remove(PdfPage page)
        {
            if (items.ContainsKey(page) == true)
                items.Remove(page);
        }

        internal void Clear()
        {
            this.items.Clear();
        }
    }
}
