/*
 * Caches one render list per PdfPage and evicts the least recently used entry. Add and Get both
 * stamp an entry with the current tick count. When Add inserts a new page and the count goes past
 * Capacity, the entry with the smallest stamp is dropped. Replacing the list of a page already
 * cached never evicts anything.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageRenderListCache
	{
		int capacity;
		Dictionary<PdfPage, CacheEntry> entries;

		internal PageRenderListCache()
		{
			// The default limit is 32 pages. Lowering Capacity later does not shrink the cache at
			// once; each later insert of a new page removes just one entry.
			this.capacity = 32;
			this.entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			if (this.entries.ContainsKey(page))
			{
				CacheEntry clmRenderCache = this.entries[page];

				clmRenderCache.renderList = renderList;
				clmRenderCache.timestamp = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry clmRenderCache = new CacheEntry(renderList);

				clmRenderCache.timestamp = DateTime.Now.Ticks;

				this.entries[page] = clmRenderCache;

				if (this.entries.Count > this.capacity)
				{
					// This is a linear scan over all entries. The page just added carries the
					// newest stamp, so it is normally not the one removed.
					long oldestTimestamp = long.MaxValue;
					PdfPage oldestKey = null;

					foreach (KeyValuePair<PdfPage, CacheEntry> item in this.entries)
					{
						if (item.Value.timestamp < oldestTimestamp)
						{
							oldestTimestamp = item.Value.timestamp;
							oldestKey = item.Key;
						}
					}

					if (oldestKey != null)
					{
						bool removed = this.entries.Remove(oldestKey);
					}
				}
			}
		}

		internal PdfRenderList Get(PdfPage page)
		{
			// A page that is not cached gives null. A hit refreshes the entry's stamp, so the
			// entry survives eviction longer.
			PdfRenderList result = null;

			if (this.entries.ContainsKey(page))
			{
				CacheEntry clmRenderCache = this.entries[page];

				clmRenderCache.timestamp = DateTime.Now.Ticks;

				result = clmRenderCache.renderList;
			}

			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (this.entries.ContainsKey(page))
				this.entries.Remove(page);
		}

		internal void Clear()
		{
			this.entries.Clear();
		}

		private class CacheEntry
		{
			internal PdfRenderList renderList;
			internal long timestamp;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}
	}
}
