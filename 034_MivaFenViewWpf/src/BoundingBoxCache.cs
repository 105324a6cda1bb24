/*
 * Caches SolutionStack nodes keyed by SaveConfig so that nodes from an earlier layout pass can be
 * reused. Add stamps each entry with the current tick count and, once the count passes the
 * capacity, disposes and removes the oldest entries. Take returns the cached node when its
 * DisableGroup matches, and otherwise returns the caller's node flagged for rendering.
 * InvalidatePage flags the entries of one page, and Clear or Dispose disposes every cached node.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
  {
  internal class BoundingBoxCache : IDisposable
    {
    private bool disposed;
    private int capacity;
    private Dictionary<long, BoundingBoxCacheItem> cache;

    internal BoundingBoxCache()
      {
      this.capacity = 32;
      this.cache = new Dictionary<long, BoundingBoxCacheItem>();
      this.disposed = false;
      }

    /// <summary>
    /// Lowering the capacity trims nothing until the next Add.
    /// </summary>
    internal int Capacity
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

    internal int Count
      {
      get
        {
        return this.cache.Count;
        }
      }

    internal void AddRange(List<SolutionStack> nodes)
      {
      foreach (SolutionStack node in nodes)
        {
        this.Add(node);
        }
      }

    internal void Add(SolutionStack node)
      {
      // Nodes flagged CheckMenu are not cached, and neither are nodes flagged ShowForm, which Take
      // sets on the nodes it hands out for rendering.
      if (node.ShowForm == true || node.CheckMenu == true)
        {
        return;
        }

      BoundingBoxCacheItem cacheItem = new BoundingBoxCacheItem(node);
      cacheItem.Timestamp = DateTime.Now.Ticks;
      this.cache[node.SaveConfig] = cacheItem;

      if (cache.Count > this.capacity)
        {
        // Each pass scans every entry for the smallest timestamp; with capacity 32, adding a 33rd
        // node disposes the entry that was added or taken least recently.
        while (cache.Count > this.capacity)
          {
          long minTimestamp = long.MaxValue;
          long minTimestampIndex = 0;
          foreach (KeyValuePair<long, BoundingBoxCacheItem> entry in this.cache)
            {
            if (entry.Value.Timestamp < minTimestamp)
              {
              minTimestamp = entry.Value.Timestamp;
              minTimestampIndex = entry.Key;
              }
            }

          // An entry whose key is not positive is never evicted here; the loop stops instead.
          if (minTimestampIndex > 0)
            {
            node = this.cache[minTimestampIndex].blockInfo;
            node.Dispose();
            this.cache.Remove(minTimestampIndex);
            }
          else
            {
            break;
            }
          }
        }
      }

    internal SolutionStack Take(SolutionStack node)
      {
      SolutionStack cacheItem = null;
      bool match = false;

      if (this.cache.ContainsKey(node.SaveConfig))
        {
        // A hit refreshes the timestamp even when DisableGroup differs.
        this.cache[node.SaveConfig].Timestamp = DateTime.Now.Ticks;
        cacheItem = this.cache[node.SaveConfig].blockInfo;
        match = cacheItem.DisableGroup == node.DisableGroup;
        }

      if (match)
        {
        // On a match the entry leaves the cache and the caller owns its node.
        this.cache.Remove(node.SaveConfig);
        }
      else
        {
        cacheItem = null;
        if (this.cache.Count < this.capacity)
          {
          cacheItem = node;
          }
        else if (cacheItem == null)
          {
          cacheItem = node;
          }
        else
          {
          this.cache.Remove(cacheItem.SaveConfig);
          cacheItem.RebuildForm(node);
          cacheItem.DetachDrive(cacheItem.SelectVector, !node.ReduceDirectory);
          }
        cacheItem.ViewBookmark = true;
        cacheItem.ShowForm = true;
        }

      return cacheItem;
      }

    internal void InvalidatePage(int pageIndex)
      {
      foreach (var pair in this.cache)
        {
        // Entries stay cached; a later matching Take returns them with ViewBookmark set, so the
        // caller re-renders them.
        if (pair.Value.blockInfo.ToggleAssistant == pageIndex)
          {
          pair.Value.blockInfo.ViewBookmark = true;
          }
        }
      }

    internal void Clear()
      {
      foreach (var pair in this.cache)
        {
        pair.Value.blockInfo.Dispose();
        }

      this.cache.Clear();
      }

    protected virtual void Dispose(bool disposing)
      {
      if (!disposed)
        {
        // Only an explicit Dispose disposes the cached nodes; the flag makes repeat calls do
        // nothing.
        if (disposing)
          {
          Clear();
          }
        disposed = true;
        }
      }

    public void Dispose()
      {
      Dispose(true);
      GC.SuppressFinalize(this);
      }
    /// <summary>
    /// Pairs a node with the ticks of its last Add or Take, which the eviction scan compares.
    /// </summary>
    private class BoundingBoxCacheItem
      {
      internal SolutionStack blockInfo;
      internal long Timestamp;
      internal BoundingBoxCacheItem(SolutionStack generator)
        {
        this.blockInfo = generator;
        }

      public override string ToString()
        {
        return this.blockInfo.ToString();
        }
      }
    }
  }
