/*
 * Caches tile bitmaps by tile key with least-recently-used eviction. Each hit or store stamps the
 * entry with the current time in ticks. A bitmap that leaves the cache through replacement,
 * eviction, a zoom mismatch or PrintServer has ConnectActivity called to dispose its image.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DialogConverter
	{
		private int capacity;
		private Dictionary<int, DialogConverter.CacheEntry> entries;
		internal DialogConverter()
		{
			// The default capacity is 32 bitmaps; ExtractWindow changes it without trimming
			// entries already stored.
			capacity = 32;
			entries = new Dictionary<int, DialogConverter.CacheEntry>();
		}

		internal int ExtractWindow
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

		internal void JoinPlugin(ClientManager bitmap)
		{
			if (entries.ContainsKey(bitmap.currentCategory.AllocateReference))
			{
				DialogConverter.CacheEntry entry = entries[bitmap.currentCategory.AllocateReference];
				entry.bitmap.ConnectActivity();
				entry.bitmap = bitmap;
				entry.lastAccess = DateTime.Now.Ticks;
				return;
			}
			DialogConverter.CacheEntry newEntry = new DialogConverter.CacheEntry(bitmap);
			newEntry.lastAccess = DateTime.Now.Ticks;
			entries[bitmap.currentCategory.AllocateReference] = newEntry;
			// Each store evicts at most one entry. With capacity 0, the single new entry is itself
			// the oldest and is dropped at once.
			if (entries.Count > capacity)
			{
				long oldestTicks = long.MaxValue;
				int oldestKey = 0;
				foreach (KeyValuePair<int, DialogConverter.CacheEntry> pair in entries)
				{
					if (pair.Value.lastAccess < oldestTicks)
					{
						oldestTicks = pair.Value.lastAccess;
						oldestKey = pair.Key;
					}
				}
				entries[oldestKey].bitmap.ConnectActivity();
				bool removed = entries.Remove(oldestKey);
			}
		}

		internal ClientManager PrintDockingPane(int key, double zoom, bool ignoreZoom)
		{
			ClientManager result = null;
			if (entries.ContainsKey(key))
			{
				DialogConverter.CacheEntry entry = entries[key];
				// Unless ignoreZoom is set, an entry rendered at another zoom is disposed and
				// removed, so a strict lookup also prunes the cache.
				if (entry.bitmap.lockHeader == zoom | ignoreZoom)
				{
					entry.lastAccess = DateTime.Now.Ticks;
					result = entry.bitmap;
				}
				else
				{
					entry.bitmap.ConnectActivity();
					entries.Remove(key);
				}
			}
			return result;
		}

		internal void ChangeNode(DirectoryHelper tile)
		{
			if (entries.ContainsKey(tile.AllocateReference))
			{
				bool removed = entries.Remove(tile.AllocateReference);
			}
		}

		internal void PrintServer()
		{
			using (Dictionary<int, DialogConverter.CacheEntry>.Enumerator enumerator = entries.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.bitmap.ConnectActivity();
				}
			}
			entries.Clear();
		}

		internal void ConnectActivity(double zoom)
		{
			// Keys are copied first because removing from the dictionary while enumerating it
			// would throw.
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				DialogConverter.CacheEntry entry = entries[keys[i]];
				if (entry.bitmap.lockHeader != zoom)
				{
					entry.bitmap.ConnectActivity();
					bool removed = entries.Remove(keys[i]);
				}
			}
		}

		private class CacheEntry
		{
			internal ClientManager bitmap;
			internal long lastAccess;
			internal CacheEntry(ClientManager bitmap)
			{
				this.bitmap = bitmap;
			}
		}
	}
}
