using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Provides a cache for recently rendered page renderings.
	/// </summary>
	internal class PdfViewPageRenderingCache
	{
		/// <summary>
		/// Initializes a new instance of the PdfViewPageRenderingCache class. 
		/// </summary>
		internal PdfViewPageRenderingCache()
		{
			this.pageCacheSize = 32;
			this.pageCache = new Dictionary<int, PageAndTime>();
		}

		private int pageCacheSize;
		private Dictionary<int, PageAndTime> pageCache;

		/// <summary>
		/// Gets or sets the page cache size.
		/// </summary>
		internal int CacheSize
		{
			get
			{
				return this.pageCacheSize;
			}
			set
			{
				this.pageCacheSize = value;
			}
		}

		/// <summary>
		/// Adds rendered page to cache.
		/// </summary>
		/// <param name="page">Rendered page.</param>
		internal void Add(PdfViewPageView page)
		{
			// Pages are keyed by the layout's DisableAddin value; an existing entry has its old
			// view released before replacement.
			if (this.pageCache.ContainsKey(page.PageLayout.DisableAddin))
			{
				PageAndTime pageTimeCash = this.pageCache[page.PageLayout.DisableAddin];

				pageTimeCash.Page.Release();

				pageTimeCash.Page = page;
				pageTimeCash.Timestamp = DateTime.Now.Ticks;
			}
			else
			{
				PageAndTime pageTimeCash = new PageAndTime(page);
				pageTimeCash.Timestamp = DateTime.Now.Ticks;
				this.pageCache[page.PageLayout.DisableAddin] = pageTimeCash;

				// Evicts the least recently stamped entry, releasing its bitmap before removing
				// it.
				if (this.pageCache.Count > this.pageCacheSize)
				{
					// remove page with smallest timestamp
					long firstTime = long.MaxValue;
					int firstIndex = 0;
					foreach (KeyValuePair<int, PageAndTime> pair in this.pageCache)
					{
						if (pair.Value.Timestamp < firstTime)
						{
							firstTime = pair.Value.Timestamp;
							firstIndex = pair.Key;
						}
					}

					this.pageCache[firstIndex].Page.Release();
					bool removed = this.pageCache.Remove(firstIndex);
				}
			}
		}

		/// <summary>
		/// Gets data for the rendered version of the page.
		/// </summary>
		/// <param name="index">Index of a page.</param>
		/// <param name="scale">Page scale factor.</param>
		/// <param name="touch">True indicates that cached rendering timestamp will be updated.</param>
		/// <returns>Data for the rendered version of the page (PdfViewPageView) or null if not found.</returns>
		internal PdfViewPageView Get(int index, double scale, bool touch)
		{
			PdfViewPageView fromCache = null;

			if (this.pageCache.ContainsKey(index))
			{
				PageAndTime pageTimeCash = this.pageCache[index];

				// A scale mismatch normally evicts the entry, but touch keeps and returns it
				// anyway, so callers must check Scale themselves.
				if (pageTimeCash.Page.Scale == scale || touch == true)
				{
					pageTimeCash.Timestamp = DateTime.Now.Ticks;
					fromCache = pageTimeCash.Page;
				}
				else
				{
					pageTimeCash.Page.Release();
					bool removed = this.pageCache.Remove(index);
				}
			}

			return fromCache;
		}

		/// <summary>
		/// Removes rendered page from cache.
		/// </summary>
		/// <param name="pageLayout">Page to be removed.</param>
		internal void Remove(AssemblyQueue pageLayout)
		{
			// Unlike the other removal paths, this one does not release the page's bitmap.
			if (this.pageCache.ContainsKey(pageLayout.DisableAddin))
			{
				bool removed = this.pageCache.Remove(pageLayout.DisableAddin);
			}
		}

		/// <summary>
		/// Clears the cache.
		/// </summary>
		internal void Clear()
		{
			foreach (KeyValuePair<int, PageAndTime> pair in this.pageCache)
			{
				pair.Value.Page.Release();
			}

			this.pageCache.Clear();
		}

		/// <summary>
		/// Removes from cache pages with version different from specified.
		/// </summary>
		/// <param name="scale">Scale factor that shouldn't be removed from cache.</param>
		internal void RemoveOtherScales(double scale)
		{
			// Keys are copied first because entries are removed while iterating.
			int[] keys = new int[this.pageCache.Count];
			this.pageCache.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				PageAndTime fromCache = this.pageCache[keys[i]];

				if (fromCache.Page.Scale != scale)
				{
					fromCache.Page.Release();
					bool removed = this.pageCache.Remove(keys[i]);
				}
			}
		}

		private class PageAndTime
		{
			internal PageAndTime(PdfViewPageView page)
			{
				this.Page = page;
			}

			internal PdfViewPageView Page;
			internal long Timestamp;
		}
	}
}
