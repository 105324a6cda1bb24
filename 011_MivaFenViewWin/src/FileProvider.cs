/*
 * Keeps up to capacity ConditionConverter items keyed by InsertTemplate, each stamped with the
 * time of its last access. ExtractOutline adds items and evicts the least recently accessed ones,
 * disposing them. ConnectToolbox takes items back out, either the matching entry or a same-sized
 * one to recycle, and removes any item it hands out from the dictionary, so the caller owns it
 * from then on. TestProcess and Dispose dispose every item still held.
 */
using System.Collections.Generic;
using System;

namespace MivaFen.View.Win
{
  internal class FileProvider : IDisposable
  {
    private class CacheEntry
    {
      internal ConditionConverter item;
      internal long lastAccess;
      internal CacheEntry(ConditionConverter item)
      {
        this.item = item;
      }

      public override string ToString()
      {
        return item.ToString();
      }
    }

    private bool disposed;
    private int capacity;
    private Dictionary<long, CacheEntry> entries;
    internal FileProvider()
    {
      // Default limit of 32; a lower value set through GeneratePane takes effect on the next
      // ExtractOutline.
      capacity = 32;
      entries = new Dictionary<long, CacheEntry>();
      disposed = false;
    }

    internal int GeneratePane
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

    internal int RemoveFunction
    {
      get
      {
        return entries.Count;
      }
    }

    internal void FindFunction(List<ConditionConverter> items)
    {
      foreach (ConditionConverter item in items)
      {
        ExtractOutline(item);
      }
    }

    internal void ExtractOutline(ConditionConverter item)
    {
      // Items with AllocateResource or PublishMenu set are not cached; ConnectToolbox sets
      // AllocateResource on items it hands out, so those stay out while the flag remains set.
      if (item.AllocateResource || item.PublishMenu)
      {
        return;
      }

      CacheEntry newEntry = new CacheEntry(item);
      newEntry.lastAccess = DateTime.Now.Ticks;
      // An existing entry with the same key is replaced.
      entries[item.InsertTemplate] = newEntry;
      if (entries.Count > capacity)
      {
        while (entries.Count > capacity)
        {
          // Each pass scans every entry for the smallest lastAccess, and on a tie the first one
          // found wins. If the oldest entry's key is zero or below, eviction stops and the cache
          // stays over capacity.
          var oldestAccess = long.MaxValue;
          long oldestKey = 0;
          foreach (var kv in entries)
          {
            var v = kv.Value;
            if (v.lastAccess < oldestAccess)
            {
              oldestAccess = v.lastAccess;
              oldestKey = kv.Key;
            }
          }

          if (oldestKey <= 0)
          {
            break;
          }

          item = entries[oldestKey].item;
          item.Dispose();
          bool _ = entries.Remove(oldestKey);
        }
      }
    }

    /// <summary>
    /// Returns the cached item with the request's key when its SaveSolution matches, removing it
    /// from the cache. Otherwise the request itself is returned when the cache is below capacity;
    /// at capacity, a cached item with the same UpdateAddin and QuoteAssembly is removed and
    /// reconfigured from the request, and the request is the fallback. A key match with a different
    /// SaveSolution only refreshes that entry's time and leaves it cached.
    /// </summary>
    internal ConditionConverter ConnectToolbox(ConditionConverter request)
    {
      ConditionConverter result = null;
      bool reuse = false;
      if (entries.ContainsKey(request.InsertTemplate))
      {
        entries[request.InsertTemplate].lastAccess = DateTime.Now.Ticks;
        result = entries[request.InsertTemplate].item;
        reuse = result.SaveSolution == request.SaveSolution;
      }

      if (reuse)
      {
        entries.Remove(request.InsertTemplate);
      }
      else
      {
        result = null;
        if (entries.Count < capacity)
        {
          result = request;
        }
        else
        {
          foreach (var kv in entries)
          {
            if (kv.Value.item.UpdateAddin != request.UpdateAddin
                || kv.Value.item.QuoteAssembly != request.QuoteAssembly)
            {
              continue;
            }

            result = kv.Value.item;
            break;
          }

          if (result == null)
          {
            result = request;
          }
          else
          {
            bool _ = entries.Remove(result.InsertTemplate);
            result.ChangeToolbox(request);
            result.SearchRegistry(result.CloneDeployment, (!request.AttachForm));
          }
        }

        // Anything not reused as-is gets ReplaceServer and AllocateResource set.
        result.ReplaceServer = true;
        result.AllocateResource = true;
      }

      return result;
    }

    /// <summary>
    /// Sets ReplaceServer on each cached item whose ChangeAddin equals id; nothing is removed.
    /// </summary>
    internal void DisconnectControl(int id)
    {
      foreach (var kv in entries)
      {
        if (kv.Value.item.ChangeAddin == id)
        {
          kv.Value.item.ReplaceServer = true;
        }
      }
    }

    internal void TestProcess()
    {
      foreach (var kv in entries)
      {
        kv.Value.item.Dispose();
      }

      entries.Clear();
    }

    /// <summary>
    /// Runs once; the first call disposes all cached items.
    /// </summary>
    protected virtual void CheckPath(bool disposing)
    {
      if (disposed)
      {
        return;
      }

      TestProcess();
      disposed = true;
    }

    public void Dispose()
    {
      CheckPath(true);
      GC.SuppressFinalize(this);
    }
  }
}
