/*
 * Caches rendered tiles by their packed tile key, up to 32 by default, and evicts the entry with
 * the oldest access stamp. It disposes a tile's bitmap when it replaces, evicts or prunes that
 * tile. Lookups can reject tiles whose pathCount differs from the requested scale, and
 * SearchImage(double) drops every tile that is not at the given scale.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System.Collections.Generic;
  using System;

  internal class MenuScope
  {
    int capacity;
    Dictionary<int, CacheEntry> entries;

    internal MenuScope()
    {
      capacity = 32; //default caching capacity is 32 tiles
      entries = new Dictionary<int, CacheEntry>();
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
    /// Replacing a cached tile disposes the previous tile's bitmap first. A new key is simply
    /// added; if that pushes the count past capacity, the entry with the smallest stamp is disposed
    /// and removed.
    /// </summary>
    internal void ExitTreeNode(GroupEventArgs tileData)
    {
      if(entries.ContainsKey(tileData.previousReason.RemoveDrive))
      {
        CacheEntry entry = entries[tileData.previousReason.RemoveDrive];
        entry.tileData.SearchImage();
        entry.tileData = tileData;
        entry.lastAccessTicks = DateTime.Now.Ticks;
      }
      else
      {
        CacheEntry entry = new CacheEntry(tileData);
        entry.lastAccessTicks = DateTime.Now.Ticks;
        this.entries[tileData.previousReason.RemoveDrive] = entry;

        if(this.entries.Count > this.capacity) // oldest entry must be evicted
        {
          Int64 minTicks = Int64.MaxValue;
          // The scan always overwrites this zero, because the dictionary is non-empty here and
          // every stamp is below Int64.MaxValue.
          int keyOfTheOldestEntry = 0;

          foreach(KeyValuePair<int, CacheEntry> item in this.entries)
          {
            if(item.Value.lastAccessTicks < minTicks)
            {
              minTicks = item.Value.lastAccessTicks;
              keyOfTheOldestEntry = item.Key;
            }
          }

          this.entries[keyOfTheOldestEntry].tileData.SearchImage();
          bool res = this.entries.Remove(keyOfTheOldestEntry);
        }
      }
    }

    /// <summary>
    /// A hit is returned when its scale equals the requested one or acceptAnyScale is true, and
    /// that counts as an access. Otherwise the stale tile is disposed and removed. For example, a
    /// tile cached at 1.0 and requested at 1.5 without acceptAnyScale returns null and leaves the
    /// cache.
    /// </summary>
    internal GroupEventArgs ProcessVector(int tileKey, double scale, bool acceptAnyScale)
    {
      GroupEventArgs tileData = null;

      if(this.entries.ContainsKey(tileKey))
      {
        CacheEntry entry = this.entries[tileKey];

        if(entry.tileData.pathCount == scale || acceptAnyScale)
        {
          entry.lastAccessTicks = DateTime.Now.Ticks;
          tileData = entry.tileData;
        }
        else
        {
          entry.tileData.SearchImage();
          bool res = this.entries.Remove(tileKey);
        }
      }

      return tileData;
    }

    /// <summary>
    /// Removes the entry without disposing its bitmap.
    /// </summary>
    internal void RemoveVector(GroupScope tile)
    {
      if(entries.ContainsKey(tile.RemoveDrive))
      {
        bool res = entries.Remove(tile.RemoveDrive);
      }
    }

    internal void ViewServer()
    {
      foreach(KeyValuePair<int, CacheEntry> item in entries)
      {
          item.Value.tileData.SearchImage();
      }

      entries.Clear();
    }

    internal void SearchImage(double scale)
    {
      // Keys are copied first, because removing from a Dictionary while enumerating it throws.
      int[] keys = new int[entries.Count];
      entries.Keys.CopyTo(keys, 0);

      for(int i = 0; i < keys.Length; i++)
      {
        CacheEntry entry = entries[keys[i]];

        if(entry.tileData.pathCount != scale)
        {
          entry.tileData.SearchImage();
          bool res = entries.Remove(keys[i]);
        }
      }
    }

    class CacheEntry
    {
      internal GroupEventArgs tileData;
      internal Int64 lastAccessTicks;

      internal CacheEntry(GroupEventArgs tileData)
      {
        this.tileData = tileData;
      }
    }
  }
}
