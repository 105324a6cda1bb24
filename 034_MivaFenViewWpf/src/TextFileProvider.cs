/*
 * Caches DriveAttribute pages by their lastCaption.RemovePlugin key, each stamped with its last
 * access time, up to a capacity (32 by default) that BuildDockingPane reads and writes. Pages that
 * leave through replacement, eviction, scale mismatch or clearing have IncreasePackage called on
 * them. CleanServer removes an entry without that call.
 */
using System;

namespace MivaFen.View.Wpf
{
	internal class TextFileProvider
	{
		private class CacheEntry
		{
			internal DriveAttribute page;

			internal long lastAccessTicks;

			internal CacheEntry(DriveAttribute page)
			{
				this.page = page;
			}
		}

		private int capacity;

		private System.Collections.Generic.Dictionary<int, TextFileProvider.CacheEntry> entries;

		internal int BuildDockingPane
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

		internal TextFileProvider()
		{
			this.capacity = 32;
			this.entries = new System.Collections.Generic.Dictionary<int, TextFileProvider.CacheEntry>();
		}

		internal void OrderTeltanex(DriveAttribute page)
		{
			// A page whose key is already cached replaces the old page, which gets
			// IncreasePackage, and refreshes the timestamp without any eviction check.
			if (this.entries.ContainsKey(page.lastCaption.RemovePlugin))
			{
				TextFileProvider.CacheEntry entry = this.entries[page.lastCaption.RemovePlugin];
				entry.page.IncreasePackage();
				entry.page = page;
				entry.lastAccessTicks = System.DateTime.Now.Ticks;
				return;
			}
			TextFileProvider.CacheEntry newEntry = new TextFileProvider.CacheEntry(page);
			newEntry.lastAccessTicks = System.DateTime.Now.Ticks;
			this.entries[page.lastCaption.RemovePlugin] = newEntry;
			// Over capacity, the entry with the smallest timestamp is evicted. The entry just
			// added has the newest stamp, so an older one goes, and on a tie the first one found
			// in enumeration wins.
			if (this.entries.Count > this.capacity)
			{
				long oldestTicks = 9223372036854775807L;
				int oldestKey = 0;
				foreach (System.Collections.Generic.KeyValuePair<int, TextFileProvider.CacheEntry> current in this.entries)
				{
					if (current.Value.lastAccessTicks < oldestTicks)
					{
						oldestTicks = current.Value.lastAccessTicks;
						oldestKey = current.Key;
					}
				}
				this.entries[oldestKey].page.IncreasePackage();
				this.entries.Remove(oldestKey);
			}
		}

		internal DriveAttribute DisableMemory(int key, double scale, bool ignoreScale)
		{
			DriveAttribute result = null;
			if (this.entries.ContainsKey(key))
			{
				TextFileProvider.CacheEntry entry = this.entries[key];
				// Scales are compared as exact doubles. A mismatched page is dropped and null is
				// returned, unless ignoreScale is set.
				if (entry.page.previousManager == scale | ignoreScale)
				{
					entry.lastAccessTicks = System.DateTime.Now.Ticks;
					result = entry.page;
				}
				else
				{
					entry.page.IncreasePackage();
					this.entries.Remove(key);
				}
			}
			return result;
		}

		internal void CleanServer(ActionManager page)
		{
			if (this.entries.ContainsKey(page.RemovePlugin))
			{
				this.entries.Remove(page.RemovePlugin);
			}
		}

		internal void HideStub()
		{
			foreach (System.Collections.Generic.KeyValuePair<int, TextFileProvider.CacheEntry> current in this.entries)
			{
				current.Value.page.IncreasePackage();
			}
			this.entries.Clear();
		}

		internal void IncreasePage(double scale)
		{
			// Keys are copied first because removing from a Dictionary while enumerating it
			// throws.
			int[] keys = new int[this.entries.Count];
			this.entries.Keys.CopyTo(keys, 0);
			for (int i = 0; i < keys.Length; i++)
			{
				TextFileProvider.CacheEntry entry = this.entries[keys[i]];
				if (entry.page.previousManager != scale)
				{
					entry.page.IncreasePackage();
					this.entries.Remove(keys[i]);
				}
			}
		}
	}
}
