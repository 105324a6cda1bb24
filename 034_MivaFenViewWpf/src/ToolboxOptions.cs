/*
 * Keeps a least-recently-used cache of tile objects keyed by AddToolbar, holding 32 by default.
 * HideActivity stores an item with the current time and, once the count exceeds capacity, disposes
 * and removes the entries with the oldest timestamps. BatchBuildForm looks an item up by key: a
 * hit with a matching ClearConnection is removed from the cache and handed to the caller. On a
 * miss it returns the passed item, flagged. Disposing the cache disposes every item still held.
 */
using MivaFen.Rendering;
using System.Collections.Generic;
using System;

namespace MivaFen.View.Wpf
{
    internal class ToolboxOptions : IDisposable
	{
        private bool disposed;

		private int capacity;

		private Dictionary<long, ToolboxOptions.CacheEntry> entries;

		internal ToolboxOptions()
		{
			this.capacity = 32;
			this.entries = new Dictionary<long, ToolboxOptions.CacheEntry>();
            this.disposed = false;
		}

		/// <summary>
		/// Only enforced when HideActivity next adds an item; lowering it does not evict on its
		/// own.
		/// </summary>
		internal int AddDatabase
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

		internal int ChangeGroup
		{
			get
			{
				return this.entries.Count;
			}
		}

		internal void CloneXmlFile(List<VectorDictionary> items)
		{
			foreach (VectorDictionary current in items)
			{
				this.HideActivity(current);
			}
		}

		internal void HideActivity(VectorDictionary item)
		{
			// Items flagged here, including those BatchBuildForm returns on a miss while the flag
			// stays set, are not cached.
			if (item.ResolveStream || item.SelectStub)
			{
				return;
			}
			ToolboxOptions.CacheEntry entry = new ToolboxOptions.CacheEntry(item);
			entry.lastUsed = DateTime.Now.Ticks;
			// A second item with the same key replaces the earlier entry rather than adding one.
			this.entries[item.AddToolbar] = entry;
			if (this.entries.Count > this.capacity)
			{
				// With capacity 32 and a 33rd entry, the entry with the smallest tick count is
				// disposed and removed, which leaves 32.
				while (this.entries.Count > this.capacity)
				{
					long oldestTicks = long.MaxValue;
					long oldestKey = 0L;
					foreach (KeyValuePair<long, ToolboxOptions.CacheEntry> current in this.entries)
					{
						if (current.Value.lastUsed < oldestTicks)
						{
							oldestTicks = current.Value.lastUsed;
							oldestKey = current.Key;
						}
					}
					// Eviction stops only when no entry is left to evict.
					if (oldestTicks == long.MaxValue)
					{
						break;
					}
					VectorDictionary evicted = this.entries[oldestKey].item;
					evicted.Dispose();
					this.entries.Remove(oldestKey);
				}
			}
		}

		internal VectorDictionary BatchBuildForm(VectorDictionary item)
		{
			VectorDictionary cached = null;
			bool found = false;
			if (this.entries.ContainsKey(item.AddToolbar))
			{
				// A lookup refreshes the timestamp, so an entry found but not taken moves away
				// from eviction.
				this.entries[item.AddToolbar].lastUsed = DateTime.Now.Ticks;
				cached = this.entries[item.AddToolbar].item;
				found = (cached.ClearConnection == item.ClearConnection);
			}
			if (found)
			{
				// The caller now owns the cached item, so the cache no longer disposes it.
				this.entries.Remove(item.AddToolbar);
			}
			else
			{
				cached = null;
				if (this.entries.Count < this.capacity)
				{
					cached = item;
				}
				else
				{
					if (cached == null)
					{
						cached = item;
					}
					else
					{
						this.entries.Remove(cached.AddToolbar);
						cached.SaveLine(item);
						cached.PrintNode(cached.FreeMemory, !item.TestProcess);
					}
				}
				cached.SplitDirectory = true;
				cached.ResolveStream = true;
			}
			return cached;
		}

		/// <summary>
		/// Marks each cached item whose DisposeSelection equals the given value.
		/// </summary>
		internal void Build(int selection)
		{
			foreach (KeyValuePair<long, ToolboxOptions.CacheEntry> current in this.entries)
			{
				if (current.Value.item.DisposeSelection == selection)
				{
					current.Value.item.SplitDirectory = true;
				}
			}
		}

		internal void ExitView()
		{
			foreach (KeyValuePair<long, ToolboxOptions.CacheEntry> current in this.entries)
			{
				current.Value.item.Dispose();
			}
			this.entries.Clear();
		}

        protected virtual void ExtractIcon(bool disposing)
        {
            // The flag makes repeated Dispose calls dispose the items only once.
            if (!this.disposed)
            {
                this.ExitView();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.ExtractIcon(true);
            GC.SuppressFinalize(this);
        }

		private class CacheEntry
		{
			internal VectorDictionary item;

			/// <summary>
			/// DateTime.Now ticks from the last store or lookup; the smallest value is evicted
			/// first.
			/// </summary>
			internal long lastUsed;

			internal CacheEntry(VectorDictionary item)
			{
				this.item = item;
			}

			public override string ToString()
			{
				return this.item.ToString();
			}
		}
	}
}
