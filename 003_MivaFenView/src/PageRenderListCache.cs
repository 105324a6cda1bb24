/*
 * Keeps render lists per page and evicts the least recently used entry once a new page pushes the
 * count past Size. Each entry records the ticks of its last Add or Get, so reads also count as
 * use, and eviction scans every entry for the smallest value.
 */
namespace MivaFen.View
{
	using System;
	using System.Collections.Generic;

	using MivaFen.Rendering;

	#region <<---<<  PageRenderListCache  >>--->>

	/// <exclude />
	internal class PageRenderListCache
	{
		int size;
		Dictionary<PdfPage, CacheItem> cacheItems;

		internal PageRenderListCache()
		{
			// Default capacity; lowering Size later evicts nothing until the next new page, and
			// then only one entry per Add.
			this.size = 32;
			this.cacheItems = new Dictionary<PdfPage, CacheItem>();
		}

		#region <<---<<  Properties  >>--->>

		internal int Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		#endregion

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Replacing an existing page's list refreshes its time but never evicts.
			if (this.cacheItems.ContainsKey(page))
			{
				CacheItem cacheItem = this.cacheItems[page];
				cacheItem.RenderList = renderList;
				cacheItem.Ticks = DateTime.Now.Ticks;
			}
			else
			{
				CacheItem cacheItem = new CacheItem(renderList);
				cacheItem.Ticks = DateTime.Now.Ticks;
				this.cacheItems[page] = cacheItem;

				// With Size 32, the 33rd distinct page triggers one removal, bringing the count
				// back to 32.
				if (this.cacheItems.Count > this.size)
				{
					long minTicks = long.MaxValue;
					PdfPage minTicksPage = null;
					foreach (KeyValuePair<PdfPage, CacheItem> item in this.cacheItems)
					{
						if (item.Value.Ticks < minTicks)
						{
							minTicks = item.Value.Ticks;
							minTicksPage = item.Key;
						}
					}

					if (minTicksPage != null)
					{
						this.cacheItems.Remove(minTicksPage);
					}
				}
			}
		}

		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList renderList = null;
			if (this.cacheItems.ContainsKey(page))
			{
				CacheItem cacheItem = this.cacheItems[page];
				cacheItem.Ticks = DateTime.Now.Ticks;
				renderList = cacheItem.RenderList;
			}

			return renderList;
		}

		internal void Remove(PdfPage page)
		{
			if (this.cacheItems.ContainsKey(page))
			{
				this.cacheItems.Remove(page);
			}
		}

		internal void Clear()
		{
			this.cacheItems.Clear();
		}

		private class CacheItem
		{
			internal PdfRenderList RenderList;
			internal long Ticks; 

			internal CacheItem(PdfRenderList renderList)
			{
				this.RenderList = renderList;

			}
		}
	}

	#endregion
}
