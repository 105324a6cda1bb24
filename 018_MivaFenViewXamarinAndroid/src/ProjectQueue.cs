/*
 * Caches finished tile bitmaps by tile id, up to AddImage entries (32 by default), each stamped
 * with DateTime.Now ticks. Replacing, evicting or clearing an entry disposes its bitmap. A lookup
 * at a different zoom drops the stale entry, and EditDrive keeps only the tiles tagged with a
 * given zoom.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class ProjectQueue
	{
		private class TileCacheEntry
		{
			internal TileCacheEntry(PartitionService tile)
			{
				this.tile = tile;
			}

			internal PartitionService tile;
			internal long lastAccess;
		}

		private int capacity;
		private Dictionary<int, TileCacheEntry> cache;

		internal ProjectQueue()
		{
			capacity = 32;
			cache = new Dictionary<int, TileCacheEntry>();
		}

		internal int AddImage
		{
			get { return capacity; }
			set { capacity = value; }
		}

		internal void RegisterNetwork(PartitionService tile)
		{
			// Storing a tile under an id that is already cached disposes the old bitmap and reuses
			// the entry, so only a new id can trigger eviction.
			if (cache.ContainsKey(tile.activeWindow.UpdateDirectory))
			{
				TileCacheEntry entry = cache[tile.activeWindow.UpdateDirectory];
				entry.tile.EditDrive();
				entry.tile = tile;
				entry.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				TileCacheEntry entry = new TileCacheEntry(tile);
				entry.lastAccess = DateTime.Now.Ticks;
				cache[tile.activeWindow.UpdateDirectory] = entry;

				if (cache.Count > capacity)
				{
					// The scan includes the entry just added. The entry with the smallest stamp is
					// disposed and removed.
					long lastAccessTime = long.MaxValue;
					int keyToRemove = 0;

					foreach (KeyValuePair<int, TileCacheEntry> pair in cache)
					{
						if (pair.Value.lastAccess < lastAccessTime)
						{
							lastAccessTime = pair.Value.lastAccess;
							keyToRemove = pair.Key;
						}
					}

					cache[keyToRemove].tile.EditDrive();

					bool result = cache.Remove(keyToRemove);
				}
			}
		}

		/// <summary>
		/// A hit needs a matching zoom unless ignoreZoom is set. With ignoreZoom false, a mismatch
		/// disposes and removes the entry and returns null, for example when 2.0 is asked for and
		/// 1.0 is cached.
		/// </summary>
		internal PartitionService PrintQueue(int key, double zoom, bool ignoreZoom)
		{
			PartitionService result = null;

			if (cache.ContainsKey(key))
			{
				TileCacheEntry entry = cache[key];

				if (entry.tile.timerDisposed == zoom || ignoreZoom)
				{
					entry.lastAccess = DateTime.Now.Ticks;
					result = entry.tile;
				}
				else
				{
					entry.tile.EditDrive();
					bool removeResult = cache.Remove(key);
				}
			}

			return result;
		}

		internal void DeletePlugin(OptionsConverter tile)
		{
			if (cache.ContainsKey(tile.UpdateDirectory))
			{
				bool result = cache.Remove(tile.UpdateDirectory);
			}
		}

		/// <summary>
		/// Disposes every bitmap before the dictionary is cleared.
		/// </summary>
		internal void CheckPartition()
		{
			foreach (TileCacheEntry s in cache.Values)
			{
				s.tile.EditDrive();
			}

			cache.Clear();
		}

		internal void EditDrive(double zoom)
		{
			// The keys are copied first because entries are removed inside the loop, which is not
			// allowed while enumerating the dictionary itself.
			int[] keysArray = new int[cache.Count];
			cache.Keys.CopyTo(keysArray, 0);

			for (int i = 0; i < keysArray.Length; i++)
			{
				TileCacheEntry c = cache[keysArray[i]];

				if (c.tile.timerDisposed != zoom)
				{
					c.tile.EditDrive();
					bool result = cache.Remove(keysArray[i]);
				}
			}
		}
	}
}
