/*
 * Keeps one render list per page and limits the count to Size by evicting the entry with the
 * oldest time stamp. Add and Get both stamp the entry with the current tick count, so reading an
 * entry counts as using it. Eviction runs only when Add inserts a page that is not yet cached.
 */
using System;
using System.Collections.Generic;

using MivaFen.Rendering;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Class for caching rendered pages.
	/// </summary>
	internal class RenderCache
	{
		private int cacheSize;
		private Dictionary<PdfPage, RenderInfo> cache;

		/// <summary>
		/// Initialize new instance of RenderCache for 32 rendered pages.
		/// </summary>
		internal RenderCache()
		{
			cacheSize = 32;
			cache = new Dictionary<PdfPage, RenderInfo>();
		}

		/// <summary>
		/// Gets or sets size of cache.
		/// </summary>
		internal int Size
		{
			get
			{
				return cacheSize;
			}
			set
			{
				cacheSize = value;
			}
		}

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			if (this.cache.ContainsKey(page))
			{
				RenderInfo renderInfo = this.cache[page];
				renderInfo.RenderList = renderList;
				renderInfo.StoreTime = DateTime.Now.Ticks;
			}
			else
			{
				RenderInfo renderInfo = new RenderInfo(renderList);
				renderInfo.StoreTime = DateTime.Now.Ticks;
				this.cache[page] = renderInfo;
				// Only one entry goes per new page, so after Size is lowered the count stays where
				// it was instead of shrinking.
				if (this.cache.Count > this.cacheSize)
				{
					// Example: with stamps 100, 250 and 300 (the new page), the page stamped 100
					// is removed.
					long minStoreTime = long.MaxValue;
					PdfPage retiredPage = null;
					foreach (KeyValuePair<PdfPage, RenderInfo> item in this.cache)
					{
						if (item.Value.StoreTime < minStoreTime)
						{
							minStoreTime = item.Value.StoreTime;
							retiredPage = item.Key;
						}
					}
					if (retiredPage != null)
					{
						bool removed = this.cache.Remove(retiredPage);
					}
				}
			}
		}

		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList result = null;
			if (cache.ContainsKey(page))
			{
				RenderInfo renderInfo = cache[page];
				renderInfo.StoreTime = DateTime.Now.Ticks;
				result = renderInfo.RenderList;
			}
			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (cache.ContainsKey(page))
			{
				cache.Remove(page);
			}
		}

		internal void Clear()
		{
			cache.Clear();
		}

		private class RenderInfo
		{
			internal PdfRenderList RenderList;
			internal long StoreTime;

			internal RenderInfo(PdfRenderList renderList)
			{
				this.RenderList = renderList;
			}
		}
	}
}
