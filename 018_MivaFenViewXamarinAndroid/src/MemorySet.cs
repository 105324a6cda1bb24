/*
 * Keeps PdfRenderList objects keyed by PdfPage, up to a configurable count. When an insert pushes
 * the count over the limit, the least recently touched entry is evicted. Each store and each
 * successful lookup stamps the entry with DateTime.Now.Ticks, and eviction scans every entry for
 * the smallest stamp. Entries are removed without any disposal.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen;
namespace MivaFen.View.Xamarin.Android
{
    class MemorySet
    {
        int capacity;
        class CacheEntry
        {
            internal MivaFen.Rendering.PdfRenderList renderList;
            internal long lastAccess;
            internal CacheEntry(MivaFen.Rendering.PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
        Dictionary<PdfPage, CacheEntry> entries;
        internal MemorySet()
        {
            // The default limit is 32. SearchSelection can change it, but a lower value only trims
            // entries as new pages are inserted, one entry per insert.
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }
        internal int SearchSelection { get {return capacity;} set {capacity = value;} }
        internal void SaveGroup(PdfPage page, MivaFen.Rendering.PdfRenderList renderList)
        {
            // Replacing an existing page's list refreshes its stamp and never evicts anything,
            // since the count does not grow.
            if (this.entries.ContainsKey(page))
            {
                CacheEntry existingEntry = this.entries[page];
                existingEntry.renderList = renderList;
                existingEntry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(renderList);
                newEntry.lastAccess = DateTime.Now.Ticks;
                this.entries[page] = newEntry;
                // After the add, the count can be capacity + 1, and removing the single oldest
                // entry brings it back to capacity. The new entry carries the latest stamp, so an
                // older entry is chosen before it.
                if (this.entries.Count > this.capacity)
                {
                    long oldestAccess = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (KeyValuePair<PdfPage, CacheEntry> entry in this.entries)
                    {
                        if (entry.Value.lastAccess < oldestAccess)
                        {
                            oldestAccess = entry.Value.lastAccess;
                            oldestPage = entry.Key;
                        }
                    }
                    if (oldestPage != null)
                    {
                        bool removed = this.entries.Remove(oldestPage);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when the page is not cached. A hit also counts as a use when the eviction
        /// order is worked out.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderList ConnectToolbox(PdfPage page)
        {
            MivaFen.Rendering.PdfRenderList renderList = null;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.lastAccess = DateTime.Now.Ticks;
                renderList = entry.renderList;
            }
            return renderList;
        }
        /// <summary>
        /// Forgets the page's render list; nothing is disposed.
        /// </summary>
        internal void SearchDeployment(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                bool removed = this.entries.Remove(page);
            }
        }
        /// <summary>
        /// Drops all entries at once.
        /// </summary>
        internal void CleanMenuItem() { entries.Clear(); }
    }
}
