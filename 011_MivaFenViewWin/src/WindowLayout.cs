/*
 * Caches one render list per PdfPage, up to ListComponent entries (32 by default). Lookups and
 * stores stamp lastAccessTicks, and storing a new page past capacity drops the entry with the
 * oldest stamp. Nothing is disposed here; entries are only removed.
 */
using MivaFen.Rendering;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class WindowLayout
    {
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal WindowLayout()
        {
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int ListComponent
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

        internal void UncheckDockingPane(PdfPage page, PdfRenderList renderList)
        {
            // Storing for a page that is already present replaces its list and refreshes the stamp
            // without any eviction.
            if (entries.ContainsKey(page))
            {
                CacheEntry toItem = entries[page];
                toItem.renderList = renderList;
                toItem.lastAccessTicks = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry toolbarItem = new CacheEntry(renderList);
                toolbarItem.lastAccessTicks = DateTime.Now.Ticks;
                entries[page] = toolbarItem;

                // One entry leaves per insert; for example, the 33rd page at capacity 32 removes
                // the page read or stored longest ago.
                if (entries.Count > capacity)
                {
                    long oldestTicks = long.MaxValue;
                    PdfPage pageToRemove = null;
                    foreach (var pair in entries)
                    {
                        if (pair.Value.lastAccessTicks < oldestTicks)
                        {
                            oldestTicks = pair.Value.lastAccessTicks;
                            pageToRemove = pair.Key;
                        }
                    }
                    // Guards the case where no stamp was below long.MaxValue, so no page was
                    // chosen.
                    if (pageToRemove != null)
                    {
                        bool success = entries.Remove(pageToRemove);
                    }
                }
            }
        }

        internal PdfRenderList EnableDialog(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (entries.ContainsKey(page))
            {
                CacheEntry item = entries[page];
                // A hit refreshes the stamp, which keeps pages in use from being evicted; a miss
                // returns null.
                item.lastAccessTicks = DateTime.Now.Ticks;
                renderList = item.renderList;
            }
            return renderList;
        }

        internal void ResolveActivity(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                bool success = entries.Remove(page);
            }
        }

        internal void SearchQueue()
        {
            entries.Clear();
        }

        private class CacheEntry
        {
            internal PdfRenderList renderList;
            internal long lastAccessTicks;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
