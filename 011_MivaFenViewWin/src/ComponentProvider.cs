/*
 * Caches CommandSet render data per page, up to SplitDockingPane entries (4 by default). Storing
 * and reading both stamp an entry with the current time. Inserting a new page beyond the limit
 * evicts the entry with the oldest stamp, so the cache behaves as least-recently-used. OrderStub
 * clears the annotation lists and text fragments of every cached set before emptying the cache.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	class ComponentProvider
	{
		int maxPages; // max pages count
		Dictionary<PdfPage, CacheEntry> cache;

		internal ComponentProvider()
		{
			this.maxPages = 4;
			this.cache = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int SplitDockingPane
		{
			get { return this.maxPages; }
			set { this.maxPages = value; }
		}

		internal void IncreaseXmlFile(PdfPage page, CommandSet renderData)
		{
			// Replacing data for a page that is already cached only refreshes its stamp; eviction
			// is checked only when a new page is inserted.
			if (this.cache.ContainsKey(page))
			{
				CacheEntry entry = this.cache[page];
				entry.RenderData = renderData;
				entry.LastAccessTicks = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry context = new CacheEntry(renderData) { LastAccessTicks = DateTime.Now.Ticks };
				this.cache[page] = context;

				// Cleanup is necessary
				if (this.cache.Count > this.maxPages)
				{
					// A linear scan finds the smallest stamp: with the limit at 4 and a fifth page
					// added, the page read or stored longest ago is removed; on a tie, the strict
					// < keeps the first entry met.
					long ticks = long.MaxValue;
					PdfPage pageToDelete = null;

					foreach (KeyValuePair<PdfPage, CacheEntry> item in this.cache)
					{
						if (item.Value.LastAccessTicks < ticks)
						{
							ticks = item.Value.LastAccessTicks;
							pageToDelete = item.Key;
						}
					}

					// Remove old page
					if (pageToDelete != null)
					{
						bool isPageRemoved = this.cache.Remove(pageToDelete);
					}
				}
			}
		}

		internal CommandSet NavigateSelection(PdfPage page)
		{
			CommandSet result = null;
			if (this.cache.ContainsKey(page))
			{
				CacheEntry entry = this.cache[page];
				entry.LastAccessTicks = DateTime.Now.Ticks;
				result = entry.RenderData;
			}

			return result;
		}

		internal void GenerateTreeNode(PdfPage page)
		{
			if (this.cache.ContainsKey(page))
			{
				bool isPageRemoved = this.cache.Remove(page);
			}
		}

		internal void OrderStub()
		{
			foreach (KeyValuePair<PdfPage, CacheEntry> entity in this.cache)
			{
				entity.Value.RenderData.GenerateTreeNode.Clear();
				entity.Value.RenderData.OrderStub = null;
			}

			this.cache.Clear();
		}

		class CacheEntry
		{
			internal CommandSet RenderData;
			internal long LastAccessTicks;

			internal CacheEntry(CommandSet renderData)
			{
				this.RenderData = renderData;
			}
		}
	}
}
