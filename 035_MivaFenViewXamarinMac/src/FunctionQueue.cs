/*
 * Caches rendered tile images by tile key with least-recently-used eviction, at a default capacity
 * of 32 (SplitAddin). An entry's timestamp is refreshed on insert and on each matching lookup, and
 * the entry with the oldest timestamp is evicted. Entries dropped by eviction, replacement, scale
 * mismatch or clearing have their images disposed; QuoteDisk alone removes an entry without
 * disposing it.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class FunctionQueue
	{
		private int capacity;
		private Dictionary<int, CacheEntry> cache;

		internal FunctionQueue()
		{
			capacity = 32;
			cache = new Dictionary<int, CacheEntry>();
		}
		internal int SplitAddin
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
		internal void DisposeAssistant(PageDictionary tile)
		{
			if (cache.ContainsKey(tile.messageToken.DisableNetwork))
			{
				CacheEntry messageType = cache[tile.messageToken.DisableNetwork];
				messageType.tile.DeleteView();
				messageType.tile = tile;
				messageType.timeStamp = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry messageType = new CacheEntry(tile);
				messageType.timeStamp = DateTime.Now.Ticks;

				cache[tile.messageToken.DisableNetwork] = messageType;

				// At capacity 32, adding a 33rd key removes the entry with the smallest timestamp.
				if (cache.Count > capacity)
				{
					long cacheTimeStamp = long.MaxValue;
					int deleteCacheObjectID = 0;

					foreach (var item in cache)
					{
						if (item.Value.timeStamp < cacheTimeStamp)
						{
							cacheTimeStamp = item.Value.timeStamp;
							deleteCacheObjectID = item.Key;
						}
					}

					cache[deleteCacheObjectID].tile.DeleteView();
					cache.Remove(deleteCacheObjectID);
				}
			}
		}
		internal PageDictionary ToggleServer(int key, double scale, bool ignoreScale)
		{
			PageDictionary showField = null;
			if (cache.ContainsKey(key))
			{
				CacheEntry messageType = cache[key];

				// Scales are compared exactly. With ignoreScale false, a mismatch also evicts and
				// disposes the entry, so such a lookup returns null.
				if (messageType.tile.dataList == scale || ignoreScale)
				{
					messageType.timeStamp = DateTime.Now.Ticks;
					showField = messageType.tile;
				}
				else
				{
					messageType.tile.DeleteView();
					cache.Remove(key);
				}
			}

			return showField;
		}
		internal void QuoteDisk(QueueHelper tile)
		{
			if (cache.ContainsKey(tile.DisableNetwork))
			{
				cache.Remove(tile.DisableNetwork);
			}
		}
		internal void ShowDisk()
		{
			foreach (var item in cache)
			{
				item.Value.tile.DeleteView();
			}

			cache.Clear();
		}
		internal void DeleteView(double scale)
		{
			// The keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keysToDelete = new int[cache.Count];
			cache.Keys.CopyTo(keysToDelete, 0);

			for (int i = 0; i < keysToDelete.Length; i++)
			{
				CacheEntry messageType = cache[keysToDelete[i]];

				if (messageType.tile.dataList != scale)
				{
					messageType.tile.DeleteView();
					cache.Remove(keysToDelete[i]);
				}
			}
		}

		// cached tile with its last access time
		private class CacheEntry
		{
			internal PageDictionary tile;

			internal long timeStamp;

			internal CacheEntry(PageDictionary tile)
			{
				this.tile = tile;
			}
		}
	}
}
