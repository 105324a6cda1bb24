/*
 * Caches tile images by tile key with stamp-based least-recently-used eviction, capped at 32
 * entries by default. An image is released when Add replaces or evicts it, when Get rejects its
 * zoom, and when Clear or RemoveOtherZooms drops it. Remove only unlinks the entry.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android 
{
	internal class TileImageCollection
	{
		private class CacheEntry
		{
			internal TileImage Image;

			internal long LastAccess;

			internal CacheEntry(TileImage image)
			{
				this.Image = image;
			}
		}

		private int capacity;

		private Dictionary<int, CacheEntry> entries;

		internal TileImageCollection()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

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

		/// <summary>
		/// A second image for the same key releases the old one and takes over its entry. On
		/// eviction, oldestKey starts at 0, but the scan always finds a real key because every
		/// stamp is below long.MaxValue.
		/// </summary>
		internal void Add(TileImage image)
		{
			DateTime now;
			if (entries.ContainsKey(image.Info.Key))
			{
				CacheEntry existing = entries[image.Info.Key];
				existing.Image.Release();
				existing.Image = image;
				now = DateTime.Now;
				existing.LastAccess = now.Ticks;
				return;
			}
			CacheEntry entry = new CacheEntry(image);
			CacheEntry added = entry;
			now = DateTime.Now;
			added.LastAccess = now.Ticks;
			entries[image.Info.Key] = entry;
			if (entries.Count > capacity)
			{
				long oldestAccess = long.MaxValue;
				int oldestKey = 0;
				using (Dictionary<int, CacheEntry>.Enumerator e = entries.GetEnumerator())
				{
					while (e.MoveNext())
					{
						KeyValuePair<int, CacheEntry> pair = e.Current;
						if (pair.Value.LastAccess < oldestAccess)
						{
							oldestAccess = pair.Value.LastAccess;
							oldestKey = pair.Key;
						}
					}
				}
				entries[oldestKey].Image.Release();
				entries.Remove(oldestKey);
			}
		}

		/// <summary>
		/// With anyZoom false, a hit at a different zoom is not returned. The entry is released and
		/// removed, so the caller sees null just as on a miss.
		/// </summary>
		internal TileImage Get(int key, double zoom, bool anyZoom)
		{
			TileImage result = null;
			if (this.entries.ContainsKey(key))
			{
				CacheEntry entry = this.entries[key];
				if (entry.Image.Zoom == zoom || anyZoom)
				{
					entry.LastAccess = DateTime.Now.Ticks;
					result = entry.Image;
				}
				else
				{
					entry.Image.Release();
					this.entries.Remove(key);
				}
			}
			return result;
		}

		internal void Remove(TileImageInfo tile)
		{
			if (entries.ContainsKey(tile.Key))
			{
				entries.Remove(tile.Key);
			}
		}

		internal void Clear()
		{
			using (Dictionary<int, CacheEntry>.Enumerator enumerator = entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.Image.Release();
				}
			}
			entries.Clear();
		}

		/// <summary>
		/// Keys are copied to an array first because removing from a Dictionary while enumerating
		/// it throws.
		/// </summary>
		internal void RemoveOtherZooms(double zoom)
		{
			int[] array = new int[entries.Count];
			entries.Keys.CopyTo(array, 0);
			for (int i = 0; i < array.Length; i++)
			{
				CacheEntry entry = entries[array[i]];
				if (entry.Image.Zoom != zoom)
				{
					entry.Image.Release();
					entries.Remove(array[i]);
				}
			}
		}
	}
}
