namespace MivaFen.Inspector
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// The tile cache's part that takes tiles back (the part its callers use and TileCache.cs lacks).
  /// </summary>
  internal partial class TileCache
  {
    /// <summary>
    /// Puts a tile back into the cache under its key, stamped with the time. A tile still in use by a request, or
    /// already disposed, is not taken. Over capacity, the least recently used tiles are disposed and dropped.
    /// </summary>
    internal void Return(ViewTile lineAvailable)
    {
      if (lineAvailable.ViewVector || lineAvailable.ResolveNetwork)
      {
        return;
      }

      CacheEntry entry = new CacheEntry(lineAvailable);
      entry.LastAccess = DateTime.Now.Ticks;
      entries[lineAvailable.Key] = entry;

      while (entries.Count > capacity)
      {
        long oldestAccess = long.MaxValue;
        long oldestKey = 0;
        foreach (KeyValuePair<long,CacheEntry> item in entries)
        {
          if (item.Value.LastAccess < oldestAccess)
          {
            oldestAccess = item.Value.LastAccess;
            oldestKey = item.Key;
          }
        }

        entries[oldestKey].Tile.Dispose();
        entries.Remove(oldestKey);
      }
    }
  }
}
