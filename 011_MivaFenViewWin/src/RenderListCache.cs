/*
 * Keeps render lists per page with least-recently-used eviction, using DateTime.Now ticks as the
 * access time. Add and Get both refresh an entry's time. Adding a new page past Capacity evicts
 * the single oldest entry: with capacity 2, adding A and B, reading A, then adding C evicts B.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Win;

internal class RenderListCache
{
    private class CacheEntry
    {
        internal PdfRenderList RenderList;

        internal long LastAccessTicks;

        internal CacheEntry(PdfRenderList renderList)
        {
            RenderList = renderList;
        }
    }

    private int capacity;

    private Dictionary<PdfPage, CacheEntry> entries;

    /// <summary>
    /// Changing Capacity evicts nothing by itself; the count is checked only when a new page is
    /// added.
    /// </summary>
    internal int Capacity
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

    internal RenderListCache()
    {
        capacity = 32;
        entries = new Dictionary<PdfPage, CacheEntry>();
    }

    internal void Add(PdfPage page, PdfRenderList renderList)
    {
        DateTime now;
        // Replacing an existing page's list leaves the count unchanged, so no eviction runs here.
        if (entries.ContainsKey(page))
        {
            CacheEntry entry = entries[page];
            entry.RenderList = renderList;
            now = DateTime.Now;
            entry.LastAccessTicks = now.Ticks;
        }
        else
        {
            CacheEntry newEntry = new CacheEntry(renderList);
            now = DateTime.Now;
            newEntry.LastAccessTicks = now.Ticks;
            entries[page] = newEntry;
            if (entries.Count > capacity)
            {
                long oldestTicks = long.MaxValue;
                PdfPage oldestPage = null;
                foreach (KeyValuePair<PdfPage, CacheEntry> item in entries)
                {
                    if (item.Value.LastAccessTicks < oldestTicks)
                    {
                        oldestTicks = item.Value.LastAccessTicks;
                        oldestPage = item.Key;
                    }
                }

                if (oldestPage != null)
                {
                    entries.Remove(oldestPage);
                }
            }
        }
    }

    internal PdfRenderList Get(PdfPage page)
    {
        // Returns null for a page that is not cached.
        PdfRenderList result = null;
        if (entries.ContainsKey(page))
        {
            CacheEntry entry = entries[page];
            entry.LastAccessTicks = DateTime.Now.Ticks;
            result = entry.RenderList;
        }

        return result;
    }

    internal void Remove(PdfPage page)
    {
        if (entries.ContainsKey(page))
        {
            entries.Remove(page);
        }
    }

    internal void Clear()
    {
        entries.Clear();
    }
}
