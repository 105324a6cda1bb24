/*
 * Caches one render list per page and evicts the entry with the oldest access time once the count
 * exceeds a settable capacity, 32 by default. Storing and reading both refresh an entry's
 * timestamp, so eviction drops the least recently used page. Pages can also be removed one at a
 * time or all together.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ComponentResolver
	{
		#region Fields
		int capacity;
		Dictionary<PdfPage, CacheEntry> cache;
		#endregion Fields

		#region Constructors
		internal ComponentResolver()
		{
			capacity = 32;
			cache = new Dictionary<PdfPage, CacheEntry>();
		}
		#endregion Constructors

		#region Properties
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
		#endregion Properties

		#region Methods
		internal void JoinPlugin(PdfPage page, PdfRenderList renderList)
		{
			if (this.cache.ContainsKey(page))
			{
				CacheEntry entry1 = this.cache[page];
				// CacheEntry is a class, so changing it here updates the stored entry without
				// putting it back into the dictionary.
				entry1.renderList = renderList;
				entry1.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry newEntry = new CacheEntry(renderList) { lastAccess = DateTime.Now.Ticks };

				this.cache[page] = newEntry;

				// Eviction runs only when a new page is added and removes one entry each time, so
				// lowering ExtractWindow leaves the cache oversized until later inserts.
				if (this.cache.Count > this.capacity)
				{
					long minTime = long.MaxValue;
					PdfPage key = null;

					foreach (var entry in this.cache)
					{
						if (entry.Value.lastAccess < minTime)
						{
							minTime = entry.Value.lastAccess;
							key = entry.Key;
						}
					}

					if (key != null)
						this.cache.Remove(key);
				}
			}
		}

		internal PdfRenderList PrintDockingPane(PdfPage page)
		{
			PdfRenderList renderList = null;

			if (cache.ContainsKey(page))
			{
				CacheEntry entry = cache[page];
				entry.lastAccess = DateTime.Now.Ticks;
				renderList = entry.renderList;
			}

			return renderList;
		}

		internal void ChangeNode(PdfPage page)
		{
			if (cache.ContainsKey(page))
				cache.Remove(page);
		}

		internal void PrintServer()
		{
			cache.Clear();
		}
		#endregion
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
