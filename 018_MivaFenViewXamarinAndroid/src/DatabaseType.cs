/*
 * Caches one PdfRenderList per PdfPage and evicts the least recently used entry once the count
 * passes a capacity, which defaults to 32 pages. Every store or lookup stamps the entry with the
 * current DateTime ticks, and eviction removes the entry with the smallest stamp. Setting
 * ReplaceVector evicts nothing by itself: the limit is checked only when a new page is added, and
 * each such addition removes at most one entry.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using System.Collections.Generic;
  using MivaFen.Rendering;

  internal class DatabaseType
  {
    int capacity;
    Dictionary<PdfPage, CacheEntry> entries;

    internal DatabaseType()
    {
      capacity = 32; //default caching capacity is 32 pdf pages
      entries = new Dictionary<PdfPage, CacheEntry>();
    }

    internal int ReplaceVector
    {
      get { return capacity; }
      set
      {
        capacity = value;
      }
    }

    /// <summary>
    /// Storing a page that is already cached replaces its render list and refreshes its stamp, with
    /// no eviction check. A new page is added first and the cache is trimmed afterwards: with
    /// capacity 32, the 33rd page raises the count to 33, and the scan removes the entry with the
    /// oldest stamp.
    /// </summary>
    internal void ExitTreeNode(PdfPage page, PdfRenderList renderList)
    {
      if(this.entries.ContainsKey(page))
      {
        CacheEntry entry = this.entries[page];
        entry.renderList = renderList;
        entry.lastAccessTicks = DateTime.Now.Ticks;
      }
      else
      {
        CacheEntry entry = new CacheEntry(renderList);
        entry.lastAccessTicks = DateTime.Now.Ticks;
        this.entries[page] = entry;

        if(this.entries.Count > this.capacity) // oldest entry must be evicted
        {
          Int64 minTicks = Int64.MaxValue;
          PdfPage keyOfTheOldestEntry = null;

          foreach(KeyValuePair<PdfPage, CacheEntry> item in this.entries)
          {
            if(item.Value.lastAccessTicks < minTicks)
            {
              minTicks = item.Value.lastAccessTicks;
              keyOfTheOldestEntry = item.Key;
            }
          }

          if(keyOfTheOldestEntry != null)
          {
            bool res = this.entries.Remove(keyOfTheOldestEntry);
          }
        }
      }
    }

    /// <summary>
    /// Returns null when the page is absent. A hit counts as an access and refreshes the stamp.
    /// </summary>
    internal PdfRenderList ProcessVector(PdfPage page)
    {
      PdfRenderList pageData = null;

      if(entries.ContainsKey(page))
      {
        CacheEntry entry = entries[page];
        entry.lastAccessTicks = DateTime.Now.Ticks;
        pageData = entry.renderList;
      }

      return pageData;
    }

    internal void RemoveVector(PdfPage page)
    {
      if(entries.ContainsKey(page))
      {
        bool res = entries.Remove(page);
      }
    }

    internal void ViewServer()
    {
      entries.Clear();
    }

    class CacheEntry
    {
      internal PdfRenderList renderList;
      internal Int64 lastAccessTicks;

      internal CacheEntry(PdfRenderList renderList)
      {
        this.renderList = renderList;
      }
    }
  }
}
