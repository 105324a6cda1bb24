/*
 * Keeps up to CloseStore render lists keyed by PdfPage, refreshing a timestamp on every store and
 * hit. When a new page pushes the count past the limit, the least recently used page is dropped.
 * Entries hold nothing that needs releasing, so removal is a plain dictionary remove.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Rendering;

    internal class TemplateDictionary
    {
        // Fields
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        // Constructors
        internal TemplateDictionary()
        {
            this.capacity = 0x20;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        // Properties
        internal int CloseStore
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        // Methods
        internal void ResolveDrive(PdfPage page, PdfRenderList renderList)
        {
            // Storing for a page already present replaces its render list and leaves the count
            // unchanged, so no eviction runs.
            if (this.entries.ContainsKey(page))
            {
                CacheEntry type;
                type = this.entries[page];
                type.renderList = renderList;
                type.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry type = new CacheEntry(renderList);
                type.lastAccess = DateTime.Now.Ticks;
                this.entries[page] = type;
                if (this.entries.Count > this.capacity)
                {
                    // The search starts at long.MaxValue so the first entry becomes the candidate;
                    // with capacity 32, the 33rd page removes the one with the oldest ticks.
                    long num = 0x7fffffffffffffffL;
                    PdfPage key = null;
                    using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<PdfPage, CacheEntry> current = enumerator.Current;
                            if (current.Value.lastAccess < num)
                            {
                                num = current.Value.lastAccess;
                                key = current.Key;
                            }
                        }
                    }
                    // key stays null only if no entry had ticks below long.MaxValue.
                    if (key != null)
                    {
                        this.entries.Remove(key);
                    }
                }
            }
        }

        internal PdfRenderList QuoteDisk(PdfPage page)
        {
            // A miss returns null; a hit marks the page as recently used.
            PdfRenderList renderList = null;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry type;
                type = this.entries[page];
                type.lastAccess = DateTime.Now.Ticks;
                renderList = type.renderList;
            }
            return renderList;
        }

        internal void HideReference(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                this.entries.Remove(page);
            }
        }

        internal void DetachOptions()
        {
            this.entries.Clear();
        }

        private class CacheEntry
        {
            // Fields
            internal PdfRenderList renderList;
            /// <summary>
            /// DateTime.Now ticks of the last store or lookup hit.
            /// </summary>
            internal long lastAccess;

            // Constructors
            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
