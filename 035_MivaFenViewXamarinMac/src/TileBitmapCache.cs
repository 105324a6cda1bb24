/*
 * Caches tile bitmaps by tile key and evicts the least recently accessed entry once Capacity is
 * exceeded. Replacement, eviction, Clear and the zoom checks all release a bitmap's image before
 * dropping it. Each bitmap records the zoom it was rendered at, so Get can reject a stale zoom and
 * RemoveOtherZooms can purge every bitmap not at the current one.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileBitmapCache
	{
		private class CacheEntry
		{
			internal TileBitmap Bitmap;
			internal long LastAccess;

			internal CacheEntry(TileBitmap bitmap)
			{
				Bitmap = bitmap;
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

		internal TileBitmapCache()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

		internal void Add(TileBitmap bitmap)
		{
			if (entries.ContainsKey(bitmap.Tile.Key))
			{
				CacheEntry entry = entries[bitmap.Tile.Key];
				// The superseded bitmap is released before its slot is reused.
				entry.Bitmap.Release();
				entry.Bitmap = bitmap;
				entry.LastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(bitmap);
			newEntry.LastAccess = DateTime.Now.Ticks;
			entries[bitmap.Tile.Key] = newEntry;
			if (entries.Count > capacity)
			{
				long oldestAccess = long.MaxValue;
				// Key 0 is only a starting value. The dictionary is non-empty here because an
				// entry was just added, so the scan always replaces it.
				int key = 0;
				foreach (KeyValuePair<int, CacheEntry> current in entries)
				{
					if (current.Value.LastAccess < oldestAccess)
					{
						oldestAccess = current.Value.LastAccess;
						key = current.Key;
					}
				}
				entries[key].Bitmap.Release();
				entries.Remove(key);
			}
		}

		internal TileBitmap Get(int key, double zoom, bool acceptAnyZoom)
		{
			TileBitmap result = null;
			if (entries.ContainsKey(key))
			{
				CacheEntry entry = entries[key];
				// The non-short-circuit | evaluates both sides. A bitmap rendered at 100 and
				// requested at 150 without acceptAnyZoom is released and removed, and the caller
				// gets null.
				if (entry.Bitmap.Zoom == zoom | acceptAnyZoom)
				{
					entry.LastAccess = DateTime.Now.Ticks;
					result = entry.Bitmap;
				}
				else
				{
					entry.Bitmap.Release();
					entries.Remove(key);
				}
			}
			return result;
		}

		internal void Remove(RenderTile tile)
		{
			if (entries.ContainsKey(tile.Key))
			{
				entries.Remove(tile.Key);
			}
		}

		internal void Clear()
		{
			foreach (CacheEntry value in entries.Values)
			{
				value.Bitmap.Release();
			}
			entries.Clear();
		}

		internal void RemoveOtherZooms(double zoom)
		{
			// Keys are copied first because removing from a dictionary while enumerating it
			// throws.
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				CacheEntry entry = entries[keys[i]];
				if (entry.Bitmap.Zoom != zoom)
				{
					entry.Bitmap.Release();
					entries.Remove(keys[i]);
				}
			}
		}
	}
}
