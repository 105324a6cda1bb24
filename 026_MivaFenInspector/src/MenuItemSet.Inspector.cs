namespace MivaFen.Inspector
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// The tile cache's part that takes tiles back (the part its callers use and MenuItemSet.cs lacks).
  /// </summary>
  internal partial class MenuItemSet
  {
    /// <summary>
    /// Puts a tile back into the cache under its key, stamped with the time. A tile still in use by a request, or
    /// already disposed, is not taken. Over capacity, the least recently used tiles are disposed and dropped.
    /// </summary>
    internal void EditConfig(ViewTile lineAvailable)
    {
      if (lineAvailable.ViewVector || lineAvailable.ResolveNetwork)
      {
        return;
      }

      QueueSet entry = new QueueSet(lineAvailable);
      entry.managerInitialized = DateTime.Now.Ticks;
      activeMessage[lineAvailable.Key] = entry;

      while (activeMessage.Count > managerInitialized)
      {
        long oldestAccess = long.MaxValue;
        long oldestKey = 0;
        foreach (KeyValuePair<long,QueueSet> item in activeMessage)
        {
          if (item.Value.managerInitialized < oldestAccess)
          {
            oldestAccess = item.Value.managerInitialized;
            oldestKey = item.Key;
          }
        }

        activeMessage[oldestKey].lineAvailable.Dispose();
        activeMessage.Remove(oldestKey);
      }
    }
  }
}
