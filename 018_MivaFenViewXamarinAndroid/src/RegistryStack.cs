/*
 * A bounded cache mapping pages to render lists, evicting the entry with the oldest access time in
 * DateTime ticks, with a default capacity of 32. Unlike LineStack, it disposes nothing; evicted or
 * replaced render lists are simply dropped.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Rendering;

    internal class RegistryStack
    {
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal RegistryStack()
        {
            this.capacity = 32;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int SplitDirectory
        {
            get
            {
                return this.capacity;
            }

            set
            {
                this.capacity = value;
            }
        }

        /// <summary>
        /// An existing page gets the new list and a fresh time with no capacity check. A new page
        /// beyond capacity removes the entry with the smallest LastAccess, keeping the first found
        /// on a tie.
        /// </summary>
        internal void FreeConfig(PdfPage page, PdfRenderList renderList)
        {
            DateTime now;

            if (this.entries.ContainsKey(page))
            {
                CacheEntry existing = this.entries[page];
                existing.RenderList = renderList;
                now = DateTime.Now;
                existing.LastAccess = now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(renderList);
                now = DateTime.Now;
                entry.LastAccess = now.Ticks;
                this.entries[page] = entry;
                if (this.entries.Count > this.capacity)
                {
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
                        this.entries.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// A hit refreshes the access time; a miss returns null and loads nothing.
        /// </summary>
        internal PdfRenderList QuoteDockingPane(PdfPage page)
        {
            PdfRenderList result = null;

            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                DateTime now = DateTime.Now;
                entry.LastAccess = now.Ticks;
                result = entry.RenderList;
            }

            return result;
        }

        /// <summary>
        /// Removes the page's entry, if present, with no further effect.
        /// </summary>
        internal void OpenPath(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Drops every entry at once without touching the render lists.
        /// </summary>
        internal void GenerateResource()
        {
            this.entries.Clear();
        }

        private class CacheEntry
        {
            internal PdfRenderList RenderList;

            internal long LastAccess;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.RenderList = renderList;
            }
        }
    }
}
