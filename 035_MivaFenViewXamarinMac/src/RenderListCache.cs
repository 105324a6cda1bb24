/*
 * Keeps up to Capacity render lists keyed by page and evicts the least recently accessed one when
 * an insert pushes the count over. Add and Get both stamp the entry with the current tick count,
 * so reads keep an entry alive just as writes do.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RenderListCache
	{
		private class CacheEntry
		{
			internal PdfRenderList RenderList;
			internal long LastAccess;
			internal CacheEntry(PdfRenderList renderList)
			{
				RenderList = renderList;
			}
		}

		private int capacity;
		private Dictionary<PdfPage, CacheEntry> entries;

		internal int Capacity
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

		internal RenderListCache()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Replacing the list of a page already cached never triggers eviction, because the
			// count does not grow.
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.RenderList = renderList;
				entry.LastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(renderList);
			newEntry.LastAccess = DateTime.Now.Ticks;
			entries[page] = newEntry;
			// Eviction runs after the new entry is stored and removes at most one entry per Add.
			// Lowering Capacity therefore shrinks the cache only gradually, through later adds.
			if (entries.Count > capacity)
			{
				long oldestAccess = long.MaxValue;
				PdfPage oldestPage = null;
				// This is a linear scan for the smallest LastAccess. On equal ticks, the first
				// entry enumerated wins.
				foreach (KeyValuePair<PdfPage, CacheEntry> current in entries)
				{
					if (current.Value.LastAccess < oldestAccess)
					{
						oldestAccess = current.Value.LastAccess;
						oldestPage = current.Key;
					}
				}
				if (oldestPage != null)
				{
					entries.Remove(oldestPage);
				}
			}
		}

		internal PdfRenderList Get(PdfPage page)
		{
			// Returns null on a miss. A hit refreshes the entry's access time.
			PdfRenderList result = null;
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.LastAccess = DateTime.Now.Ticks;
				result = entry.RenderList;
			}
			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				entries.Remove(page);
			}
		}

		internal void Clear()
		{
			entries.Clear();
		}
	}
}
