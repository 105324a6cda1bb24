/*
 * Keeps up to Capacity page render lists keyed by page and evicts the least recently used one. Add
 * and Find both stamp an entry with the current clock ticks. When an insert pushes the count over
 * Capacity, the entry with the smallest stamp is dropped. Remove and Clear discard entries with no
 * other work.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class RenderListCache
	{
		private int capacity;

		private Dictionary<PdfPage, CacheEntry> entries;

		internal RenderListCache()
		{
			this.capacity = 32;
			this.entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal void Remove(PdfPage page)
		{
			if (this.entries.ContainsKey(page))
			{
				this.entries.Remove(page);
			}
		}

		internal void Clear()
		{
			this.entries.Clear();
		}

		internal int Capacity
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

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Re-adding a known page replaces its list and refreshes the stamp without any
			// eviction check.
			if (this.entries.ContainsKey(page))
			{
				CacheEntry entry = this.entries[page];
				entry.renderList = renderList;
				entry.lastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(renderList)
			{
				lastAccess = DateTime.Now.Ticks
			};
			this.entries[page] = newEntry;
			// Only one entry is evicted per Add, so lowering Capacity below the current count
			// shrinks the cache one insert at a time.
			if (this.entries.Count > this.capacity)
			{
				// Starts at long.MaxValue so the first entry scanned always becomes the candidate.
				long oldestTicks = 9223372036854775807L;
				PdfPage oldestPage = null;
				using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<PdfPage, CacheEntry> current = enumerator.Current;
						if (current.Value.lastAccess < oldestTicks)
						{
							oldestTicks = current.Value.lastAccess;
							oldestPage = current.Key;
						}
					}
				}
				if (oldestPage != null)
				{
					this.entries.Remove(oldestPage);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown page; a hit counts as a use and moves that page furthest
		/// from eviction.
		/// </summary>
		internal PdfRenderList Find(PdfPage page)
		{
			PdfRenderList renderList = null;
			if (this.entries.ContainsKey(page))
			{
				CacheEntry entry = this.entries[page];
				entry.lastAccess = DateTime.Now.Ticks;
				renderList = entry.renderList;
			}
			return renderList;
		}

		private class CacheEntry
		{
			internal PdfRenderList renderList;

			internal long lastAccess;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}
	}
}
