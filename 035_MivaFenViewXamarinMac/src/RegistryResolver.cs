/*
 * Caches the render list built for each page, keyed by the page object. It refreshes a timestamp
 * on every add and lookup, and drops the least recently used page when a new one pushes the count
 * past MaxCacheSize, 32 by default. Evicted render lists are removed without being disposed.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RegistryResolver
	{
		private int _maxCacheSize;
		private Dictionary<PdfPage, PageManager> _pageManagerCache;
		private class PageManager
		{
			internal PdfRenderList renderList;
			internal long lastQueryTicks;
			internal PageManager(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		internal RegistryResolver()
		{
			_maxCacheSize = 32;
			_pageManagerCache = new Dictionary<PdfPage, PageManager>();
		}

		internal int MaxCacheSize
		{
			get { return _maxCacheSize; }
			set { _maxCacheSize = value; }
		}
		internal void AddPageForCacheManagement(PdfPage page, PdfRenderList renderList)
		{
			// Re-adding a known page swaps in the new render list and counts as a use, with no
			// eviction.
			if (_pageManagerCache.ContainsKey(page))
			{
				PageManager manager = _pageManagerCache[page];
				manager.renderList = renderList;
				manager.lastQueryTicks = DateTime.Now.Ticks;
			}
			else
			{
				PageManager manager = new PageManager(renderList);
				manager.lastQueryTicks = DateTime.Now.Ticks;
				_pageManagerCache[page] = manager;

				if (_pageManagerCache.Count > _maxCacheSize)
				{
					// With the default cap, adding a 33rd page removes the one added or read
					// longest ago.
					long minTicks = Int64.MaxValue;
					PdfPage oldestPage = null;
					foreach (KeyValuePair<PdfPage, PageManager> kvp in _pageManagerCache)
					{
						if (kvp.Value.lastQueryTicks < minTicks)
						{
							minTicks = kvp.Value.lastQueryTicks;
							oldestPage = kvp.Key;
						}
					}

					if (oldestPage != null)
					{
						bool success = _pageManagerCache.Remove(oldestPage);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns null for an unknown page. A hit refreshes its timestamp.
		/// </summary>
		internal PdfRenderList RenderPageFromCache(PdfPage page)
		{
			PdfRenderList renderList = null;

			if (_pageManagerCache.ContainsKey(page))
			{
				PageManager manager = _pageManagerCache[page];
				manager.lastQueryTicks = DateTime.Now.Ticks;
				renderList = manager.renderList;
			}

			return renderList;
		}

		internal void RemovePageFromCache(PdfPage page)
		{
			if (_pageManagerCache.ContainsKey(page))
			{
				_pageManagerCache.Remove(page);
			}
		}

		internal void ClearCache()
		{
			_pageManagerCache.Clear();
		}
	}
}
