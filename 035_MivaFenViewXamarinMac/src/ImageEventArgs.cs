/*
 * Keeps a least-recently-used cache from each PdfPage to its PdfRenderList, stamping an entry with
 * DateTime.Now ticks whenever it is stored or read. EnablePackage inserts or replaces an entry,
 * and SearchProject returns the list or null on a miss. IncreaseQueue drops a single page, and
 * UnregisterForm empties the cache.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ImageEventArgs
    {
        private class CacheEntry
        {
            internal PdfRenderList renderList;
            /// <summary>
            /// Tick count of the last store or lookup; the eviction scan removes the entry with the
            /// smallest value.
            /// </summary>
            internal long lastAccess;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }

        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal ImageEventArgs()
        {
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// Lowering the capacity removes nothing at once; it is checked only on the next insert of
        /// a new page, and that insert removes at most one entry.
        /// </summary>
        internal int DisconnectDomain
        {
            get
            {
                return capacity;
            }

            set
            {
                capacity = value;
            }
        }

        internal void EnablePackage(PdfPage page, PdfRenderList renderList)
        {
            // Replacing an existing page keeps the count unchanged, so this branch never evicts.
            if (entries.ContainsKey(page))
            {
                CacheEntry entry = entries[page];
                entry.renderList = renderList;
                entry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(renderList);
                entry.lastAccess = DateTime.Now.Ticks;
                entries[page] = entry;
                // With capacity 32, storing a 33rd distinct page makes the count 33, so the scan
                // below runs over all entries, including the one just added, and removes the
                // oldest.
                if (entries.Count > capacity)
                {
                    long min = long.MaxValue;
                    PdfPage minKey = null;
                    foreach (KeyValuePair<PdfPage, CacheEntry> image in entries)
                    {
                        // The strict less-than keeps the first entry met in enumeration order when
                        // two entries share the same tick.
                        if (image.Value.lastAccess < min)
                        {
                            min = image.Value.lastAccess;
                            minKey = image.Key;
                        }
                    }
                    if (minKey != null)
                    {
                        entries.Remove(minKey);
                    }
                }
            }
        }

        internal PdfRenderList SearchProject(PdfPage page)
        {
            PdfRenderList renderedImage = null;
            // A hit refreshes the timestamp, so pages that are read often stay out of eviction.
            if (entries.ContainsKey(page))
            {
                CacheEntry entry = entries[page];
                entry.lastAccess = DateTime.Now.Ticks;
                renderedImage = entry.renderList;
            }
            return renderedImage;
        }

        internal void IncreaseQueue(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                bool removed = entries.Remove(page);
            }
        }

        internal void UnregisterForm()
        {
            entries.Clear();
        }
    }
}
