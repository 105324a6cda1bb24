using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Represents the page renage list for page collection.
	/// </summary>
	internal class PdfRenderListCollection
	{
		/// <summary>
		/// Initializes a new instance of the PdfRenderListCollection class. 
		/// </summary>
		internal PdfRenderListCollection()
		{
			// Eviction happens only once the count exceeds this size, so at most CacheSize entries
			// remain after an Add.
			this.renderPageCachSize = 32; // by default cache 32 pages
			this.renderPageCach = new Dictionary<PdfPage, PageAndTime>();
		}

		/// <summary>
		/// Property to get or set page cache size.
		/// </summary>
		internal int CacheSize
		{
			get
			{
				return this.renderPageCachSize;
			}

			set
			{
				this.renderPageCachSize = value;
			}
		}

		/// <summary>
		/// Add page render list to cache.
		/// </summary>
		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Replacing an existing entry refreshes its timestamp and never triggers eviction.
			if (this.renderPageCach.ContainsKey(page))
			{
				PageAndTime pageAndTime = this.renderPageCach[page];
				pageAndTime.RenderList = renderList;
				pageAndTime.Timestamp = DateTime.Now.Ticks;
			}
			else
			{
				PageAndTime pageAndTime = new PageAndTime(renderList);
				pageAndTime.Timestamp = DateTime.Now.Ticks;
				this.renderPageCach[page] = pageAndTime;

				// Eviction scans every entry for the oldest timestamp, so each overflowing Add
				// costs time linear in the cache size.
				if (this.renderPageCach.Count > this.renderPageCachSize)
				{
					// remove the page with the oldest timestamp
					long firstTime = long.MaxValue;
					PdfPage firstPage = null;

					foreach (var pair in this.renderPageCach)
					{
						if (pair.Value.Timestamp < firstTime)
						{
							firstTime = pair.Value.Timestamp;
							firstPage = pair.Key;
						}
					}

					if (firstPage != null)
					{
						this.renderPageCach.Remove(firstPage);
					}
				}
			}
		}

		/// <summary>
		/// Get page render list from cache.
		/// </summary>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList renderList = null;

			if (this.renderPageCach.ContainsKey(page))
			{
				PageAndTime pageAndTime = this.renderPageCach[page];
				// Reading an entry counts as a use, so frequently viewed pages survive eviction.
				pageAndTime.Timestamp = DateTime.Now.Ticks;
				renderList = pageAndTime.RenderList;
			}

			return renderList;
		}

		/// <summary>
		/// Remove page render list from cache.
		/// </summary>
		internal void Remove(PdfPage page)
		{
			if (this.renderPageCach.ContainsKey(page))
			{
				bool removed = this.renderPageCach.Remove(page);
			}
		}

		/// <summary>
		/// Clear the cache.
		/// </summary>
		internal void Clear()
		{
			this.renderPageCach.Clear();
		}

		private int renderPageCachSize;
		private Dictionary<PdfPage, PageAndTime> renderPageCach;

		private class PageAndTime
		{
			internal PageAndTime(PdfRenderList renderList)
			{
				this.RenderList = renderList;
			}

			internal PdfRenderList RenderList;
			internal long Timestamp;
		}
	}
}
