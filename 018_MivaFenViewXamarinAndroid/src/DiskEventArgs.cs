/*
 * Keeps rendered tiles keyed by tile key, up to Capacity entries (32 by default), and evicts the
 * least recently touched entry when an insert overflows. Add and any successful Get both refresh
 * an entry's tick count. Tiles that leave through replacement, eviction, a zoom mismatch in Get,
 * Clear or RemoveOtherZooms have Release called on them. Remove drops the entry without releasing
 * its tile.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	internal class DiskEventArgs
	{
		private class CacheEntry
		{
			internal ImageDesigner tile;

			internal long lastAccess;

			internal CacheEntry(ImageDesigner tile)
			{
				this.tile = tile;
			}
		}

		private int capacity;

		private Dictionary<int, CacheEntry> entries;

		internal int Capacity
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

		internal DiskEventArgs()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

		internal void Add(ImageDesigner tile)
		{
			int key = tile.tileInfo.Key;
			if (entries.ContainsKey(key))
			{
				// When a tile is already cached under this key, the old tile is released and
				// replaced in place. The count does not grow, so no eviction runs.
				CacheEntry entry = entries[key];
				entry.tile.Release();
				entry.tile = tile;
				entry.lastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(tile);
			newEntry.lastAccess = DateTime.Now.Ticks;
			entries[key] = newEntry;
			if (entries.Count <= capacity)
			{
				return;
			}
			// Finds the entry with the smallest tick by a linear scan. The entry just inserted
			// carries the newest tick, so an older entry is the one evicted.
			long oldestTicks = long.MaxValue;
			int oldestKey = 0;
			foreach (KeyValuePair<int, CacheEntry> item in entries)
			{
				if (item.Value.lastAccess < oldestTicks)
				{
					oldestTicks = item.Value.lastAccess;
					oldestKey = item.Key;
				}
			}
			entries[oldestKey].tile.Release();
			entries.Remove(oldestKey);
		}

		internal ImageDesigner Get(int key, double zoom, bool ignoreZoom)
		{
			ImageDesigner result = null;
			if (entries.ContainsKey(key))
			{
				CacheEntry entry = entries[key];
				// The non-short-circuit OR means that ignoreZoom set to true always returns the
				// entry. Otherwise a zoom mismatch releases the tile, drops the entry and returns
				// null.
				if (entry.tile.zoom == zoom | ignoreZoom)
				{
					entry.lastAccess = DateTime.Now.Ticks;
					result = entry.tile;
				}
				else
				{
					entry.tile.Release();
					entries.Remove(key);
				}
			}
			return result;
		}

		internal void Remove(DiskManager tileInfo)
		{
			if (entries.ContainsKey(tileInfo.Key))
			{
				entries.Remove(tileInfo.Key);
			}
		}

		internal void Clear()
		{
			foreach (KeyValuePair<int, CacheEntry> item in entries)
			{
				item.Value.tile.Release();
			}
			entries.Clear();
		}

		internal void RemoveOtherZooms(double zoom)
		{
			// The keys are copied first because removing from a dictionary while enumerating it
			// would throw.
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				CacheEntry entry = entries[keys[i]];
				if (entry.tile.zoom != zoom)
				{
					entry.tile.Release();
					entries.Remove(keys[i]);
				}
			}
		}
	}
}
