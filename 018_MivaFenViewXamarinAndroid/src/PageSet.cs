/*
 * Caches rendered ImageTree tiles keyed by their pane's RemoveWindow, stamping each entry with the
 * ticks of its last store or lookup. When a new key pushes the count past the capacity, the least
 * recently used entry's bitmap is disposed and the entry dropped. The capacity is 32 by default
 * and can be changed through FormatMethod. Lookups can discard an entry drawn at another zoom, and
 * PrintFile purges all such entries at once.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
  internal sealed class PageSet
  {
    private int capacity;
    private Dictionary<int, CacheEntry> entries;

    internal PageSet()
    {
      capacity = 32;
      entries = new Dictionary<int, CacheEntry>();
    }

    internal int FormatMethod
    {
      get => capacity;

      set => capacity = value;
    }

    /// <summary>
    /// Storing under an existing key disposes the previous image's bitmap and refreshes the stamp;
    /// only new keys trigger the capacity check.
    /// </summary>
    internal void EditActivator(ImageTree image)
    {
      DateTime now;
      if (entries.ContainsKey(image.variable.RemoveWindow))
      {
        var entry = entries[image.variable.RemoveWindow];
        entry.Image.PrintFile();
        entry.Image = image;
        now = DateTime.Now;
        entry.LastAccess = now.Ticks;
      }
      else
      {
        var newEntry = new CacheEntry(image);
        now = DateTime.Now;
        newEntry.LastAccess = now.Ticks;
        entries[image.variable.RemoveWindow] = newEntry;
        if (entries.Count <= capacity)
          return;
        // A linear scan finds the smallest stamp; the entry just added carries the newest stamp,
        // so with 33 entries and capacity 32 an older one is evicted unless stamps tie.
        var oldestTicks = long.MaxValue;
        var oldestKey = 0;
        foreach (KeyValuePair<int, CacheEntry> keyValuePair in entries)
        {
          if (keyValuePair.Value.LastAccess < oldestTicks)
          {
            oldestTicks = keyValuePair.Value.LastAccess;
            oldestKey = keyValuePair.Key;
          }
        }
        entries[oldestKey].Image.PrintFile();
        entries.Remove(oldestKey);
      }
    }

    /// <summary>
    /// A hit whose zoom matches, or any hit when ignoreZoom is set, refreshes the stamp and is
    /// returned. A hit at another zoom is disposed, removed and reported as null.
    /// </summary>
    internal ImageTree ExitConfig(int key, double zoom, bool ignoreZoom)
    {
      ImageTree imageTree = null;
      if (entries.ContainsKey(key))
      {
        var entry = entries[key];
        if (entry.Image.timerLength == zoom | ignoreZoom)
        {
          entry.LastAccess = DateTime.Now.Ticks;
          imageTree = entry.Image;
        }
        else
        {
          entry.Image.PrintFile();
          entries.Remove(key);
        }
      }
      return imageTree;
    }

    /// <summary>
    /// Unlike the other removal paths, this one does not dispose the entry's bitmap.
    /// </summary>
    internal void SplitTemplate(DockingPane pane)
    {
      if (!entries.ContainsKey(pane.RemoveWindow))
        return;
      entries.Remove(pane.RemoveWindow);
    }

    internal void ExtractRegistry()
    {
      foreach (var keyValuePair in entries)
        keyValuePair.Value.Image.PrintFile();
      entries.Clear();
    }

    internal void PrintFile(double zoom)
    {
      // Keys are copied first because removing from a Dictionary while enumerating it throws.
      var keys = new int[entries.Count];
      entries.Keys.CopyTo(keys, 0);
      for (var index = 0; index < keys.Length; ++index)
      {
        var entry = entries[keys[index]];
        if (entry.Image.timerLength != zoom)
        {
          entry.Image.PrintFile();
          entries.Remove(keys[index]);
        }
      }
    }

    private class CacheEntry
    {
      internal ImageTree Image;
      internal long LastAccess;

      internal CacheEntry(ImageTree image)
      {
        Image = image;
      }
    }
  }
}
