/*
 * Caches tiles by their RegisterGroup key with a last-access timestamp, with a default capacity of
 * 32. SelectDisk takes a tile out for reuse: an exact hit with matching RemoveAssistant, or, when
 * the cache is full, a cached tile of the same size that is rewritten for the new request. Tiles
 * that do not come from an exact hit are marked for redraw. FindTemplate puts a tile back and
 * disposes the least recently accessed entries while the count exceeds capacity. ReduceGroup and
 * Dispose dispose every cached tile.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
  internal class ProcessHelper : IDisposable
  {
    private bool disposed;
    private int capacity;
    private Dictionary<long, ProcessHelper.CacheEntry> cache;

    internal ProcessHelper()
    {
      this.capacity = 32;
      this.cache = new Dictionary<long, ProcessHelper.CacheEntry>();
      this.disposed = false;
    }

    /// <summary>
    /// Lowering the capacity evicts nothing until the next FindTemplate.
    /// </summary>
    internal int SelectSolution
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

    internal int DisconnectMemory
    {
      get
      {
        return this.cache.Count;
      }
    }

    /// <summary>
    /// Returns each tile under the same rules as FindTemplate.
    /// </summary>
    internal void GenerateToolbar(List<SymbolFactory> tiles)
    {
      using (List<SymbolFactory>.Enumerator enumerator = tiles.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SymbolFactory current = enumerator.Current;
          this.FindTemplate(current);
        }
      }
    }

    /// <summary>
    /// Tiles still marked taken (DeleteOptions) or marked DeployEmulator are ignored. A different
    /// tile already stored under the same key is disposed before being replaced.
    /// </summary>
    internal void FindTemplate(SymbolFactory tile)
    {
      if (tile.DeleteOptions || tile.DeployEmulator)
        return;
      ProcessHelper.CacheEntry previous;
      if (this.cache.TryGetValue(tile.RegisterGroup, out previous) && !object.ReferenceEquals((object) previous.Tile, (object) tile))
        previous.Tile.Dispose();
      ProcessHelper.CacheEntry cacheEntry = new ProcessHelper.CacheEntry(tile);
      cacheEntry.LastAccess = DateTime.Now.Ticks;
      this.cache[tile.RegisterGroup] = cacheEntry;
      if (this.cache.Count <= this.capacity)
        return;
      // Each pass evicts the entry with the smallest LastAccess. The loop ends early if that
      // entry's key is not positive.
      while (this.cache.Count > this.capacity)
      {
        long num1 = long.MaxValue;
        long num2 = 0;
        using (Dictionary<long, ProcessHelper.CacheEntry>.Enumerator enumerator = this.cache.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<long, ProcessHelper.CacheEntry> current = enumerator.Current;
            if (current.Value.LastAccess < num1)
            {
              num1 = current.Value.LastAccess;
              num2 = current.Key;
            }
          }
        }
        if (num2 > 0L)
        {
          SymbolFactory oldest = this.cache[num2].Tile;
          oldest.Dispose();
          this.cache.Remove(num2);
        }
        else
          break;
      }
    }

    /// <summary>
    /// An exact hit requires a matching RemoveAssistant; the entry is then removed and returned
    /// with its flags unchanged. Otherwise, below capacity, the argument itself is returned. At
    /// capacity, any cached tile with the same DisconnectPartition and LoadOptions is removed and
    /// rewritten from the request via CleanDialog and SortBookmark. A mismatched hit stays cached
    /// until FindTemplate replaces and disposes it.
    /// </summary>
    internal SymbolFactory SelectDisk(SymbolFactory tile)
    {
      SymbolFactory symbolFactory1 = (SymbolFactory) null;
      bool flag = false;
      if (this.cache.ContainsKey(tile.RegisterGroup))
      {
        this.cache[tile.RegisterGroup].LastAccess = DateTime.Now.Ticks;
        symbolFactory1 = this.cache[tile.RegisterGroup].Tile;
        flag = symbolFactory1.RemoveAssistant == tile.RemoveAssistant;
      }
      if (flag)
      {
        bool flag1 = this.cache.Remove(tile.RegisterGroup);
        return symbolFactory1;
      }
      symbolFactory1 = (SymbolFactory) null;
      if (this.cache.Count < this.capacity)
      {
        symbolFactory1 = tile;
      }
      else
      {
        using (Dictionary<long, ProcessHelper.CacheEntry>.Enumerator enumerator = this.cache.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            KeyValuePair<long, ProcessHelper.CacheEntry> current = enumerator.Current;
            if (current.Value.Tile.DisconnectPartition == tile.DisconnectPartition && current.Value.Tile.LoadOptions == tile.LoadOptions)
            {
              symbolFactory1 = current.Value.Tile;
              break;
            }
          }
        }
        if (symbolFactory1 == null)
        {
          symbolFactory1 = tile;
        }
        else
        {
          SymbolFactory symbolFactory2 = symbolFactory1;
          bool flag1 = this.cache.Remove(symbolFactory2.RegisterGroup);
          symbolFactory2.CleanDialog(tile);
          symbolFactory2.SortBookmark(symbolFactory2.InsertComponent, !tile.FindSolution);
        }
      }
      // Marks the tile for redraw and as taken, which makes FindTemplate ignore it until a handler
      // clears DeleteOptions.
      symbolFactory1.GenerateSelection = true;
      symbolFactory1.DeleteOptions = true;
      return symbolFactory1;
    }

    /// <summary>
    /// Marks matching tiles for redraw without removing them from the cache.
    /// </summary>
    internal void FindComponent(int id)
    {
      using (Dictionary<long, ProcessHelper.CacheEntry>.Enumerator enumerator = this.cache.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<long, ProcessHelper.CacheEntry> current = enumerator.Current;
          if (current.Value.Tile.AttachStream == id)
          {
            current.Value.Tile.GenerateSelection = true;
          }
        }
      }
    }

    internal void ReduceGroup()
    {
      using (Dictionary<long, ProcessHelper.CacheEntry>.Enumerator enumerator = this.cache.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          KeyValuePair<long, ProcessHelper.CacheEntry> current = enumerator.Current;
          current.Value.Tile.Dispose();
        }
      }
      this.cache.Clear();
    }

    /// <summary>
    /// The disposed flag makes repeat calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this.disposed)
        return;
      this.ReduceGroup();
      this.disposed = true;
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    /// <summary>
    /// A class rather than a struct, so LastAccess can be updated in place through the dictionary
    /// indexer in SelectDisk.
    /// </summary>
    private class CacheEntry
    {
      internal SymbolFactory Tile;
      internal long LastAccess;

      internal CacheEntry(SymbolFactory tile)
      {
        this.Tile = tile;
      }

      public override string ToString()
      {
        return this.Tile.ToString();
      }
    }
  }
}
