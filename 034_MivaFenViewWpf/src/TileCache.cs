/*
 * Keeps rendered tile bitmaps keyed by the tile's packed key and evicts the least recently used
 * one once Capacity is passed. Every path that drops an entry, except Remove, calls Release so the
 * tile's WPF image is detached. Find also checks zoom, so a lookup at another zoom evicts the
 * stale tile.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
	internal class TileCache
	{
		private int capacity;

		private Dictionary<int, CacheEntry> entries;

		internal TileCache()
		{
			this.capacity = 32;
			this.entries = new Dictionary<int, CacheEntry>();
		}

		internal void Remove(TileInfo tile)
		{
			if (this.entries.ContainsKey(tile.Key))
			{
				this.entries.Remove(tile.Key);
			}
		}

		internal void RemoveOtherZooms(double zoom)
		{
			// Keys are copied first because the dictionary cannot be changed while it is being
			// enumerated.
			int[] keys = new int[this.entries.Count];
			this.entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < (int)keys.Length; i++)
			{
				CacheEntry entry = this.entries[keys[i]];
				if (entry.tile.zoom != zoom)
				{
					entry.tile.Release();
					this.entries.Remove(keys[i]);
				}
			}
		}

		internal void Clear()
		{
			using (Dictionary<int, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.tile.Release();
				}
			}
			this.entries.Clear();
		}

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

		internal void Add(TileBitmap tile)
		{
			// A tile with the same key replaces the old bitmap, which is released first.
			if (this.entries.ContainsKey(tile.tile.Key))
			{
				CacheEntry entry = this.entries[tile.tile.Key];
				entry.tile.Release();
				entry.tile = tile;
				entry.lastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(tile)
			{
				lastAccess = DateTime.Now.Ticks
			};
			this.entries[tile.tile.Key] = newEntry;
			// Only one entry is evicted per Add: the one with the oldest stamp, found by the same
			// scan as in the render-list cache.
			if (this.entries.Count > this.capacity)
			{
				long oldestTicks = 9223372036854775807L;
				int oldestKey = 0;
				using (Dictionary<int, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<int, CacheEntry> current = enumerator.Current;
						if (current.Value.lastAccess < oldestTicks)
						{
							oldestTicks = current.Value.lastAccess;
							oldestKey = current.Key;
						}
					}
				}
				this.entries[oldestKey].tile.Release();
				this.entries.Remove(oldestKey);
			}
		}

		/// <summary>
		/// Returns the tile only when its zoom matches or ignoreZoom is set. A mismatch releases
		/// and removes the tile, so the caller gets null and must render again.
		/// </summary>
		internal TileBitmap Find(int key, double zoom, bool ignoreZoom)
		{
			TileBitmap result = null;
			if (this.entries.ContainsKey(key))
			{
				CacheEntry entry = this.entries[key];
				if (entry.tile.zoom == zoom | ignoreZoom)
				{
					entry.lastAccess = DateTime.Now.Ticks;
					result = entry.tile;
				}
				else
				{
					entry.tile.Release();
					this.entries.Remove(key);
				}
			}
			return result;
		}

		private class CacheEntry
		{
			internal TileBitmap tile;

			internal long lastAccess;

			internal CacheEntry(TileBitmap tile)
			{
				this.tile = tile;
			}
		}
	}
}
