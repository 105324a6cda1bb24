/*
 * Caches rendered tiles by their integer key with least-recently-used eviction, capped by Capacity
 * (32 by default), and disposes tile images as entries are replaced, evicted or cleared. Get also
 * enforces zoom: an entry rendered at another zoom is released and removed unless force is set.
 * RemoveOtherZoomLevels sweeps out all such entries at once. Stamps come from DateTime.Now ticks,
 * set on Add and on a successful Get.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
  internal class TileCache
  {
    private class CachedTile
    {
      internal RenderedTile tile;
      /// <summary>
      /// The entry with the smallest value is evicted first.
      /// </summary>
      internal long lastAccess;

      internal CachedTile(RenderedTile tile)
      {
        this.tile = tile;
      }
    }

    private int capacity;
    private Dictionary<int, CachedTile> items;

    internal TileCache()
    {
      this.capacity = 32;
      this.items = new Dictionary<int, CachedTile>();
    }

    internal int Capacity
    {
      get { return this.capacity; }
      set { this.capacity = value; }
    }

    internal void Add(RenderedTile tile)
    {
      // Replacing an existing key releases the old tile's image before the new tile is stored.
      if (this.items.ContainsKey(tile.tileInfo.Key))
      {
        var si = this.items[tile.tileInfo.Key];
        si.tile.ReleaseImage();
        si.tile = tile;
        si.lastAccess = DateTime.Now.Ticks;
        return;
      }

      var cachedItem = new CachedTile(tile);
      cachedItem.lastAccess = DateTime.Now.Ticks;

      this.items[tile.tileInfo.Key] = cachedItem;

      // One entry is evicted per Add: the one with the smallest stamp has its image released and
      // is then removed.
      if (this.items.Count > this.capacity)
      {
        long ticks = long.MaxValue;
        int key = 0;

        foreach (var i in this.items)
        {
          if (i.Value.lastAccess < ticks)
          {
            ticks = i.Value.lastAccess;
            key = i.Key;
          }
        }

        this.items[key].tile.ReleaseImage();
        bool removed = this.items.Remove(key);
      }
    }

    internal RenderedTile Get(int key, double zoom, bool force)
    {
      RenderedTile retElement = null;

      if (this.items.ContainsKey(key))
      {
        var si = this.items[key];

        // With force set, a tile from another zoom is returned and its stamp refreshed instead of
        // being dropped.
        if (si.tile.zoom == zoom || force)
        {
          si.lastAccess = DateTime.Now.Ticks;
          retElement = si.tile;
        }
        else
        {
          si.tile.ReleaseImage();
          bool disposed = this.items.Remove(key);
        }
      }

      return retElement;
    }

    internal void Remove(TileInfo tileInfo)
    {
      if (this.items.ContainsKey(tileInfo.Key))
      {
        this.items.Remove(tileInfo.Key);
      }
    }

    internal void Clear()
    {
      foreach (var i in this.items)
        i.Value.tile.ReleaseImage();

      this.items.Clear();
    }

    internal void RemoveOtherZoomLevels(double zoom)
    {
      // Keys are copied first because entries are removed inside the loop, and .NET does not allow
      // changing a dictionary while enumerating it.
      int[] keys = new int[this.items.Count];
      this.items.Keys.CopyTo(keys, 0);

      CachedTile si;

      for (int i = 0; i < keys.Length; i++)
      {
        si = this.items[keys[i]];

        if (si.tile.zoom != zoom)
        {
          si.tile.ReleaseImage();
          bool removed = this.items.Remove(keys[i]);
        }
      }
    }
  }
}
