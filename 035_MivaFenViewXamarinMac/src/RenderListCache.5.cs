/*
 * Keeps one render list per page with least-recently-used eviction, bounded by Capacity (32 by
 * default). Add and Get both stamp the entry with DateTime.Now ticks. When an insert pushes the
 * count above capacity, the entry with the oldest stamp is dropped. Get returns null for a page it
 * does not hold.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
  internal class RenderListCache
  {
    private class CachedRenderList
    {
      internal PdfRenderList renderList;
      /// <summary>
      /// Set by Add and refreshed by Get; the smallest value is evicted first.
      /// </summary>
      internal long lastAccess;

      internal CachedRenderList(PdfRenderList renderList)
      {
        this.renderList = renderList;
      }
    }

    private int capacity;
    private Dictionary<PdfPage, CachedRenderList> items;

    internal RenderListCache()
    {
      this.capacity = 32;
      this.items = new Dictionary<PdfPage, CachedRenderList>();
    }

    internal int Capacity
    {
      get { return this.capacity; }
      set { this.capacity = value; }
    }

    internal void Add(PdfPage page, PdfRenderList renderList)
    {
      // Re-adding a known page replaces its list and refreshes its stamp without any eviction.
      if (this.items.ContainsKey(page))
      {
        var existingItem = this.items[page];
        existingItem.renderList = renderList;
        existingItem.lastAccess = DateTime.Now.Ticks;
        return;
      }

      var cachedItem = new CachedRenderList(renderList);
      cachedItem.lastAccess = DateTime.Now.Ticks;

      this.items[page] = cachedItem;

      // Only one entry is removed per Add. Lowering Capacity therefore does not shrink the cache
      // until more pages are inserted.
      if (this.items.Count > this.capacity)
      {
        long ticks = long.MaxValue;
        PdfPage pg = null;

        foreach (var i in this.items)
        {
          if (i.Value.lastAccess < ticks)
          {
            ticks = i.Value.lastAccess;
            pg = i.Key;
          }
        }

        if (pg != null)
        {
          bool removed = this.items.Remove(pg);
        }
      }
    }

    internal PdfRenderList Get(PdfPage page)
    {
      PdfRenderList retElement = null;

      if (this.items.ContainsKey(page))
      {
        var cachedItem = this.items[page];
        cachedItem.lastAccess = DateTime.Now.Ticks;
        retElement = cachedItem.renderList;
      }

      return retElement;
    }

    internal void Remove(PdfPage page)
    {
      if (this.items.ContainsKey(page))
      {
        bool removed = this.items.Remove(page);
      }
    }

    internal void Clear()
    {
      this.items.Clear();
    }
  }
}
