/*
 * Keeps rendered tile images keyed by tile id. It evicts the least recently used entry past
 * Capacity and checks zoom on lookup. Whenever an entry is replaced, evicted, rejected for its
 * zoom or cleared, its image is released.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileImageCache
	{
		private int capacity;
		private Dictionary<int, CacheEntry> entries;

		internal TileImageCache()
		{
			this.capacity = 32;
			this.entries = new Dictionary<int, CacheEntry>();
		}

		internal int Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}

		internal void Add(TileImage tileImage)
		{
			// For the same id, the old image is released before the new one takes its place, and
			// no eviction happens.
			if (this.entries.ContainsKey(tileImage.tile.Id))
			{
				CacheEntry clmImageCache = this.entries[tileImage.tile.Id];

				clmImageCache.tileImage.ReleaseImage();
				clmImageCache.tileImage = tileImage;
				clmImageCache.timestamp = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry clmImageCache = new CacheEntry(tileImage);

				clmImageCache.timestamp = DateTime.Now.Ticks;

				this.entries[tileImage.tile.Id] = clmImageCache;

				if (this.entries.Count > this.capacity)
				{
					long oldestTimestamp = long.MaxValue;
					// The scan includes the tile just added. Whichever entry holds the smallest
					// stamp is released and then removed.
					int oldestKey = 0;

					foreach (KeyValuePair<int, CacheEntry> item in this.entries)
					{
						if (item.Value.timestamp < oldestTimestamp)
						{
							oldestTimestamp = item.Value.timestamp;
							oldestKey = item.Key;
						}
					}
					this.entries[oldestKey].tileImage.ReleaseImage();

					this.entries.Remove(oldestKey);
				}
			}
		}

		internal TileImage Get(int tileId, double zoom, bool ignoreZoom)
		{
			TileImage result = null;

			if (this.entries.ContainsKey(tileId))
			{
				CacheEntry clmImageCache = this.entries[tileId];

				// A zoom mismatch counts as stale: the entry is released and removed, and null is
				// returned. ignoreZoom overrides this and returns the entry as is. The zoom values
				// are compared as exact doubles.
				if (clmImageCache.tileImage.zoom == zoom || ignoreZoom)
				{
					clmImageCache.timestamp = DateTime.Now.Ticks;

					result = clmImageCache.tileImage;
				}
				else
				{
					clmImageCache.tileImage.ReleaseImage();
					bool removed = this.entries.Remove(tileId);
				}
			}

			return result;
		}

		internal void Remove(ViewTile tile)
		{
			if (this.entries.ContainsKey(tile.Id))
				this.entries.Remove(tile.Id);
		}

		internal void Clear()
		{
			foreach (KeyValuePair<int, CacheEntry> item in this.entries)
				item.Value.tileImage.ReleaseImage();

			this.entries.Clear();
		}

		internal void RemoveOtherZoom(double zoom)
		{
			// Keys are copied first because removing from a dictionary while enumerating it
			// throws.
			int[] toRemove = new int[this.entries.Count];
			this.entries.Keys.CopyTo(toRemove, 0);

			for (int i = 0; i < toRemove.Length; ++i)
			{
				CacheEntry clmImageCache = this.entries[toRemove[i]];

				if (clmImageCache.tileImage.zoom != zoom)
				{
					clmImageCache.tileImage.ReleaseImage();
					bool removed = this.entries.Remove(toRemove[i]);
				}
			}
		}

		private class CacheEntry
		{
			internal TileImage tileImage;
			internal long timestamp;

			internal CacheEntry(TileImage tileImage)
			{
				this.tileImage = tileImage;
			}
		}
	}
}
