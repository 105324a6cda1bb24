/*
 * Keeps rendered tile bitmaps keyed by Tile.Key, limited to Capacity entries (32 by default), and
 * disposes bitmap images as entries are evicted, replaced, cleared or rejected. Add and each hit
 * in Get stamp the entry with the current ticks, and eviction removes the entry with the smallest
 * stamp. Get also drops an entry whose zoom differs, unless any zoom is accepted. RemoveOtherZooms
 * purges every bitmap not at a given zoom.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileBitmapCache
	{
		private int capacity;
		private Dictionary<Int32, CacheEntry> entries;

		internal TileBitmapCache()
		{
			this.capacity = 32;
			this.entries = new Dictionary<Int32, CacheEntry>();
		}

		internal int Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}

		internal void Add(TileBitmap bitmap)
		{
			// A new bitmap for a cached key replaces the old one after releasing the old image; no
			// eviction happens on this path.
			if (this.entries.ContainsKey(bitmap.Tile.Key))
			{
				CacheEntry cacheEntry = this.entries[bitmap.Tile.Key];
				cacheEntry.Bitmap.ReleaseImage();
				cacheEntry.Bitmap = bitmap;
				cacheEntry.LastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry cacheEntry = new CacheEntry(bitmap);
				cacheEntry.LastAccess = DateTime.Now.Ticks;
				this.entries[bitmap.Tile.Key] = cacheEntry;

				if (this.entries.Count > this.capacity)
				{
					long oldestAccess = Int64.MaxValue;
					// The starting key is always overwritten, because this branch runs right after
					// an insert and every stamp is below Int64.MaxValue.
					int key = 0;

					using (Dictionary<int, TileBitmapCache.CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<int, TileBitmapCache.CacheEntry> keyValuePair = enumerator.Current;

							if (keyValuePair.Value.LastAccess < oldestAccess)
							{
								oldestAccess = keyValuePair.Value.LastAccess;
								key = keyValuePair.Key;
							}
						}
					}

					this.entries[key].Bitmap.ReleaseImage();
					this.entries.Remove(key);
				}
			}
		}

		internal TileBitmap Get(Int32 key, Double zoom, Boolean acceptAnyZoom)
		{
			TileBitmap result = null;

			if (this.entries.ContainsKey(key))
			{
				CacheEntry cacheEntry = this.entries[key];

				// Zoom is compared by exact double equality; example: a bitmap cached at 1.5 and
				// requested at 2.0 without acceptAnyZoom returns null and is removed with its
				// image released.
				if (cacheEntry.Bitmap.Zoom == zoom || acceptAnyZoom)
				{
					cacheEntry.LastAccess = DateTime.Now.Ticks;
					result = cacheEntry.Bitmap;
				}
				else
				{
					cacheEntry.Bitmap.ReleaseImage();
					this.entries.Remove(key);
				}
			}

			return result;
		}

		/// <summary>
		/// Unlike eviction and Clear, this drops the entry without releasing the bitmap's image.
		/// </summary>
		internal void Remove(Tile tile)
		{
			if (this.entries.ContainsKey(tile.Key))
			{
				this.entries.Remove(tile.Key);
			}
		}

		internal void Clear()
		{
			using (Dictionary<int, TileBitmapCache.CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TileBitmapCache.CacheEntry current = enumerator.Current.Value;
					current.Bitmap.ReleaseImage();
				}
			}

			this.entries.Clear();
		}

		internal void RemoveOtherZooms(Double zoom)
		{
			// Keys are copied first because removing entries while enumerating the dictionary
			// would invalidate the enumerator.
			Int32[] keys = new int[this.entries.Count];
			this.entries.Keys.CopyTo(keys, 0);
			
			for (Int32 i = 0; i < keys.Length; ++i)
			{
				CacheEntry cacheEntry = this.entries[keys[i]];
				
				if (cacheEntry.Bitmap.Zoom != zoom)
				{
					cacheEntry.Bitmap.ReleaseImage();
					this.entries.Remove(keys[i]);
				}
			}
		}

		private class CacheEntry
		{
			internal TileBitmap Bitmap;
			internal long LastAccess;

			internal CacheEntry(TileBitmap bitmap)
			{
				this.Bitmap = bitmap;
			}
		}
	}
}
