/*
 * Caches a PdfRenderList per PdfPage with last-access tick stamps. Once a new page pushes the
 * count past the capacity, the least recently used page is evicted. The capacity is 32 by default
 * and can be changed through FormatMethod. Eviction only drops the entry and disposes nothing.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
  internal class ToolboxManager
  {
    private int capacity;
    private Dictionary<PdfPage, CacheEntry> entries;

    internal ToolboxManager()
    {
      capacity = 32;
      entries = new Dictionary<PdfPage, CacheEntry>();
    }

    internal int FormatMethod
    {
      get => capacity;

      set => capacity = value;
    }

    internal void EditActivator(PdfPage page, PdfRenderList renderList)
    {
      DateTime now;
      if (entries.ContainsKey(page))
      {
        var entry = entries[page];
        // Replacing an existing page's list refreshes its stamp and skips the capacity check.
        entry.RenderList = renderList;
        now = DateTime.Now;
        entry.LastAccess = now.Ticks;
      }
      else
      {
        var newEntry = new CacheEntry(renderList);
        now = DateTime.Now;
        newEntry.LastAccess = now.Ticks;
        entries[page] = newEntry;
        if (entries.Count <= capacity)
          return;
        // A linear scan finds the smallest stamp; oldestPage remains null only when no stamp is
        // below long.MaxValue, and the check below then returns.
        var oldestTicks = long.MaxValue;
        PdfPage oldestPage = null;
        foreach (KeyValuePair<PdfPage, CacheEntry> keyValuePair in entries)
        {
          if (keyValuePair.Value.LastAccess < oldestTicks)
          {
            oldestTicks = keyValuePair.Value.LastAccess;
            oldestPage = keyValuePair.Key;
          }
        }
        if (oldestPage == null)
          return;
        entries.Remove(oldestPage);
      }
    }

    /// <summary>
    /// A hit refreshes the access stamp, so lookups count as use for eviction, and a miss returns
    /// null.
    /// </summary>
    internal PdfRenderList ExitConfig(PdfPage page)
    {
      PdfRenderList pdfRenderList = null;
      if (entries.ContainsKey(page))
      {
        var entry = entries[page];
        entry.LastAccess = DateTime.Now.Ticks;
        pdfRenderList = entry.RenderList;
      }
      return pdfRenderList;
    }

    internal void SplitTemplate(PdfPage page)
    {
      if (!entries.ContainsKey(page))
        return;
      entries.Remove(page);
    }

    /// <summary>
    /// Drops every entry at once.
    /// </summary>
    internal void ExtractRegistry()
    {
      entries.Clear();
    }

    private class CacheEntry
    {
      internal PdfRenderList RenderList;
      internal long LastAccess;

      internal CacheEntry(PdfRenderList renderList)
      {
        RenderList = renderList;
      }
    }
  }
}
