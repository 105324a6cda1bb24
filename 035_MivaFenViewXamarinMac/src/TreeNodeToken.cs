/*
 * Caches tile images by integer tile key, up to a capacity of 32 by default, and evicts the least
 * recently used entry on overflow. The cache owns its images: replaced, evicted, purged and
 * cleared images are disposed through AspectType.TestDrive, while HideDevice removes an entry
 * without disposing it. RegisterWindow and TestDrive drop images whose recorded zoom differs from
 * the one asked for.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TreeNodeToken
	{
		private int capacity;

		private Dictionary<int, TreeNodeToken.CacheEntry> entries;

		internal int AddIcon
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

		internal TreeNodeToken()
		{
			this.capacity = 32;
			this.entries = new Dictionary<int, TreeNodeToken.CacheEntry>();
		}

		internal void ExitQueue(AspectType image)
		{
			DateTime now;
			// An existing key has its old image disposed before the new one takes its place, and
			// no eviction happens in that case.
			if (this.entries.ContainsKey(image.rootVersion.HideResource))
			{
				TreeNodeToken.CacheEntry item = this.entries[image.rootVersion.HideResource];
				item.Image.TestDrive();
				item.Image = image;
				now = DateTime.Now;
				item.LastAccess = now.Ticks;
				return;
			}
			TreeNodeToken.CacheEntry cacheEntry = new TreeNodeToken.CacheEntry(image);
			TreeNodeToken.CacheEntry ticks = cacheEntry;
			now = DateTime.Now;
			ticks.LastAccess = now.Ticks;
			this.entries[image.rootVersion.HideResource] = cacheEntry;
			// One entry is evicted per insert; the newly added entry has the latest time, so it is
			// normally kept.
			if (this.entries.Count > this.capacity)
			{
				long oldest = 9223372036854775807L;
				int oldestKey = 0;
				foreach (KeyValuePair<int, TreeNodeToken.CacheEntry> entry in this.entries)
				{
					if (entry.Value.LastAccess >= oldest)
					{
						continue;
					}
					oldest = entry.Value.LastAccess;
					oldestKey = entry.Key;
				}
				this.entries[oldestKey].Image.TestDrive();
				this.entries.Remove(oldestKey);
			}
		}

		internal void FreeForm()
		{
			foreach (KeyValuePair<int, TreeNodeToken.CacheEntry> entry in this.entries)
			{
				entry.Value.Image.TestDrive();
			}
			this.entries.Clear();
		}

		internal void HideDevice(StoreDesigner tile)
		{
			// The image is not disposed here.
			if (this.entries.ContainsKey(tile.HideResource))
			{
				this.entries.Remove(tile.HideResource);
			}
		}

		/// <summary>
		/// Returns null on a miss. On a zoom mismatch without ignoreZoom, the entry is disposed and
		/// removed, so later calls also miss; for example, an image at zoom 100 asked for at 150 is
		/// discarded.
		/// </summary>
		internal AspectType RegisterWindow(int key, double zoom, bool ignoreZoom)
		{
			AspectType image = null;
			if (this.entries.ContainsKey(key))
			{
				TreeNodeToken.CacheEntry item = this.entries[key];
				if (item.Image.captionInstance != zoom & !ignoreZoom)
				{
					item.Image.TestDrive();
					this.entries.Remove(key);
				}
				else
				{
					item.LastAccess = DateTime.Now.Ticks;
					image = item.Image;
				}
			}
			return image;
		}

		internal void TestDrive(double zoom)
		{
			// Keys are copied first because removing from the dictionary while enumerating it
			// would throw.
			int[] keys = new int[this.entries.Count];
			this.entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < (int)keys.Length; i++)
			{
				TreeNodeToken.CacheEntry item = this.entries[keys[i]];
				if (item.Image.captionInstance != zoom)
				{
					item.Image.TestDrive();
					this.entries.Remove(keys[i]);
				}
			}
		}

		private class CacheEntry
		{
			internal AspectType Image;

			internal long LastAccess;

			internal CacheEntry(AspectType image)
			{
				this.Image = image;
			}
		}
	}
}
