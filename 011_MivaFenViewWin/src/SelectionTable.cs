/*
 * Caches rendered tiles (ConnectionContext) by tile key, up to capacity entries (32 by default),
 * evicting the least recently accessed. Unlike MethodCollection, it releases the bitmaps: an entry
 * it replaces, evicts or drops for a zoom mismatch goes through Join, which frees its pinned
 * buffer. ListBitmap removes an entry without releasing it.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
	internal class SelectionTable
	{
		private class CacheEntry
		{
			internal ConnectionContext context;
			internal long lastAccess;
			internal CacheEntry(ConnectionContext context)
			{
				this.context = context;
			}
		}

		private int capacity;
		private Dictionary<int, CacheEntry> entries;
		internal SelectionTable()
		{
			capacity = 32;
			entries = new Dictionary<int, CacheEntry>();
		}

		internal int ConnectConnection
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

		internal void ExitDialog(ConnectionContext context)
		{
			// The stored context is released before the new one takes its slot, so callers must
			// pass a different context from the one already stored.
			if (entries.ContainsKey(context.childCancel.BatchBuildDeployment))
			{
				CacheEntry item = entries[context.childCancel.BatchBuildDeployment];
				item.context.Join();
				item.context = context;
				item.lastAccess = DateTime.Now.Ticks;
				return;
			}

			CacheEntry info = new CacheEntry(context);
			info.lastAccess = DateTime.Now.Ticks;
			entries[context.childCancel.BatchBuildDeployment] = info;
			// Once over capacity, it releases and removes one least recently accessed entry.
			if (entries.Count > capacity)
			{
				long earlyTime = long.MaxValue;
				int earlyKey = 0;
				foreach (KeyValuePair<int, CacheEntry> pair in entries)
				{
					if (pair.Value.lastAccess < earlyTime)
					{
						earlyTime = pair.Value.lastAccess;
						earlyKey = pair.Key;
					}
				}

				entries[earlyKey].context.Join();
				bool p = entries.Remove(earlyKey);
			}
		}

		internal ConnectionContext SortDrive(int key, double zoom, bool anyZoom)
		{
			ConnectionContext info = null;
			if (entries.ContainsKey(key))
			{
				CacheEntry item = entries[key];

				// Non-short-circuit OR: the entry is returned when its zoom matches or anyZoom is
				// set. Otherwise it is released and dropped, so a lookup at a new zoom also clears
				// that stale tile.
				if (item.context.childCategory == zoom | anyZoom)
				{
					item.lastAccess = DateTime.Now.Ticks;
					info = item.context;
				}
				else
				{
					item.context.Join();
					entries.Remove(key);
				}
			}

			return info;
		}

		internal void ListBitmap(TeltanexConverter tile)
		{
			if (entries.ContainsKey(tile.BatchBuildDeployment))
			{
				bool h = entries.Remove(tile.BatchBuildDeployment);
			}
		}

		internal void AttachLine()
		{
			foreach (KeyValuePair<int, CacheEntry> pair in entries)
			{
				pair.Value.context.Join();
			}

			entries.Clear();
		}

		internal void Join(double zoom)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[entries.Count];
			entries.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				CacheEntry item = entries[keys[i]];
				if (item.context.childCategory != zoom)
				{
					item.context.Join();
					bool r = entries.Remove(keys[i]);
				}

			}
		}
	}
}
