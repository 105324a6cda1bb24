namespace MivaFen.Inspector
{
  using System;
  using System.Collections.Generic;
  
  internal partial class TileCache:System.IDisposable
  {
    private bool disposed;
    private int capacity;
    private System.Collections.Generic.Dictionary<long,CacheEntry> entries;
    
    // Constructor 
    internal TileCache()
    {
      this.capacity = PaneManagerContextEditor.SaveLine(6844);
      this.entries = new System.Collections.Generic.Dictionary<long,CacheEntry>();
      this.disposed = PaneManagerContextEditor.SaveLine(6848)!=0;
    }
    
    /// <summary>
    /// Cache entry: the tile plus the tick count of its last access.
    /// </summary>
    private class CacheEntry
    {
      internal ViewTile Tile;
      internal long LastAccess;
      
      internal CacheEntry(ViewTile lineAvailable)
      {
        this.Tile = lineAvailable;
      }
      
      public override string ToString()
      {
        return Tile.ToString();
      }
    }
    
  // property Capacity 
    internal int Capacity
    {
      get { return capacity; }
      set { capacity = value; }
    }
    
  // property Count 
    internal int Count
    {
      get { return entries.Count; }
    }

    internal void ReturnAll(System.Collections.Generic.List<ViewTile> lineAvailable)
    {
      foreach (ViewTile item in lineAvailable)
      {
        Return(item);
      }
    }
    
    /// <summary>
    /// Looks up a tile in the cache. A hit with a matching Version is taken out of the cache and
    /// returned as is. Otherwise the incoming tile is used while the cache is below capacity; once
    /// full, an entry of the same size is recycled by loading the new tile into it.
    /// </summary>
    internal ViewTile Acquire(ViewTile lineAvailable)
    {
      ViewTile rij = null;
      
      bool iia = PaneManagerContextEditor.SaveLine(6808)!=0;
      
      if (entries.ContainsKey(lineAvailable.Key))
      {
        CacheEntry jbe = entries[lineAvailable.Key];
        
        // The access time is updated even when the entry ends up rejected.
        jbe.LastAccess = DateTime.Now.Ticks;
        
        rij = entries[lineAvailable.Key].Tile;
        
        // A cached tile is valid only while its Version still matches the request's.
        iia = rij.Version == lineAvailable.Version;
      }
      
      if (iia)
      {
        entries.Remove(lineAvailable.Key);
      }
      else
      {
        rij = null;
        
        if (entries.Count < capacity)
        {
          rij = lineAvailable;
        }
        else
        {
          foreach (System.Collections.Generic.KeyValuePair<long,CacheEntry> item in entries)
          {
            // Recycling needs a tile with equal Width and Height, so its pixel storage
            // can hold the new content.
            if ((byte)(item.Value.Tile.Width != lineAvailable.Width ? PaneManagerContextEditor.SaveLine(6812) : item.Value.Tile.Height == lineAvailable.Height ? 1 : 0)!=0)
            {
              rij = item.Value.Tile;
              
              break;
            }
          }
          
          if (rij == null)
          {
            rij = lineAvailable;
          }
          else
          {
            entries.Remove(rij.Key);
            
            rij.CopyFrom(lineAvailable);
            rij.SaveDevice((lineAvailable.Owner.FindPartition ? 1 : 0)==PaneManagerContextEditor.SaveLine(6816));
          }
        }
        
        // Any tile not taken straight from the cache gets both of these flags reset.
        rij.CloneMenuItem = PaneManagerContextEditor.SaveLine(6820)!=0;
        rij.ViewVector = PaneManagerContextEditor.SaveLine(6824)!=0;
      }
      return rij;
    }
    
    /// <summary>
    /// Changes a flag on every cached tile whose ExitToolbar equals the given value; the entries
    /// themselves stay in the cache.
    /// </summary>
    internal void Invalidate(int lineAvailable)
    {
      foreach (System.Collections.Generic.KeyValuePair<long,CacheEntry> item in entries)
      {
        System.Collections.Generic.KeyValuePair<long,CacheEntry> button = item;
        
        if (button.Value.Tile.ExitToolbar == lineAvailable)
        {
          button.Value.Tile.CloneMenuItem = PaneManagerContextEditor.SaveLine(6828)!=0;
        }
      }
    }
    
    /// <summary>
    /// Disposes every cached tile and then empties the cache.
    /// </summary>
    internal void Clear()
    {
      foreach (System.Collections.Generic.KeyValuePair<long,CacheEntry> item in entries)
      {
        item.Value.Tile.Dispose();
      }
      
      entries.Clear();
    }

    /// <summary>
    /// Guarded by a flag so the cache is released at most once; the parameter is not read.
    /// </summary>
    protected virtual void Dispose(bool lineAvailable)
    {
      if ((this.disposed ? 1 : 0)==PaneManagerContextEditor.SaveLine(6832))
      {
        Clear();
        
        this.disposed = PaneManagerContextEditor.SaveLine(6836)!=0;
      }
    }

    public void Dispose()
    {
      Dispose(PaneManagerContextEditor.SaveLine(6840)!=0);
      
      GC.SuppressFinalize(this);
    }
  }
}
