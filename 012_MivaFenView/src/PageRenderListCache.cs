#region Using directives

using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen;
#endregion

namespace MivaFen.View
{
#region PageRenderListCache class
	/// <summary>
	/// Represents helper class to cache recently processed render lists. 
	/// </summary>
	internal class PageRenderListCache
	{
		#region Member variables

		/// <summary>
		/// Represents maximum number of render lists to be cached.
		/// </summary>
		int size;
		
		/// <summary>
		/// Represents collection of render lists cached.
		/// </summary>
		Dictionary<PdfPage, CacheItem> cacheItems;
		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PageRenderListCache"/> class.
		/// </summary>
		internal PageRenderListCache()
		{
			// Default capacity is 32 render lists.
			size = 32;
			cacheItems = new Dictionary<PdfPage, CacheItem>();
		}
		#endregion
		
		#region Properties

		/// <summary>
		/// Gets or sets maximum number of render lists to be cached.
		/// </summary>
		/// <value>The size of the cache.</value>
		internal int Size {
			get {
				return size;
			}
			set {
				// The new size takes effect only on the next add of a new page, and then only one
				// entry is removed per add.
				size = value;
			}
		}
		#endregion
		
		#region Methods

		/// <summary>
		/// Adds specified render list to the list of cache items.
		/// If maximum number of cache items exceeded - less recently
		/// used render list will be removed.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <param name="renderList">The render list.</param>
		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Re-adding an existing page replaces its list and refreshes its time but never
			// evicts, even when Size has been lowered below Count.
			if (cacheItems.ContainsKey(page))
			{
				CacheItem item = cacheItems[page];
				item.RenderList = renderList;
				item.Ticks = DateTime.Now.Ticks;
			}
			else
			{	
				CacheItem item = new CacheItem(renderList);
				item.Ticks = DateTime.Now.Ticks;
				cacheItems[page] = item;
				// Only new pages can grow the cache, so eviction is needed only here and removes
				// one entry at most. With size 32, adding a 33rd page evicts the page with the
				// oldest access time, which may not be the page just added.
				if (cacheItems.Count > size)
				{
					// Starting from long.MaxValue means any stored time beats it, so one page is
					// always found when the dictionary is not empty.
					long minTicks = long.MaxValue;
					PdfPage minTicksPage = null;
					foreach (KeyValuePair<PdfPage, CacheItem> pair in cacheItems)
					{
						// Strict less-than means that if times are equal, the first one met in
						// dictionary order is evicted.
						if (pair.Value.Ticks < minTicks)
						{
							minTicks = pair.Value.Ticks;
							minTicksPage = pair.Key;
						}
					}
		
					if (minTicksPage != null)
						cacheItems.Remove(minTicksPage);
				}
			}
			
		}
		
		/// <summary>
		/// Gets render list for specified page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <returns>PdfRenderList</returns>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList renderList = null;
			if (cacheItems.ContainsKey(page))
			{
				CacheItem item = cacheItems[page];
				// A read counts as use, so pages that are viewed often stay cached longer.
				item.Ticks = DateTime.Now.Ticks;
				renderList = item.RenderList;
			}
			
			return renderList;	
		}
		
		/// <summary>
		/// Removes render list for specified page.
		/// </summary>
		/// <param name="page">The page.</param>
		internal void Remove(PdfPage page)
		{
			if (cacheItems.ContainsKey(page))
				cacheItems.Remove(page);
		}
		
		/// <summary>
		/// Clears the cache.
		/// </summary>
		internal void Clear()
		{
			cacheItems.Clear();
		}
		#endregion
		
		#region CacheItem class
		/// <summary>
		/// Represents cache item.
		/// </summary>
		private class CacheItem
		{
			#region Member variables
			/// <summary>
			/// Represents the render list.
			/// </summary>
			internal PdfRenderList RenderList;
			
			/// <summary>
			/// Represents the tick value when cache item has been accessed last time.
			/// </summary>
			internal long Ticks;
			#endregion
			
			#region Constructors
			/// <summary>
			/// Initializes a new instance of the <see cref="CacheItem"/> class.
			/// </summary>
			/// <param name="renderList">The render list.</param>
			internal CacheItem(PdfRenderList renderList)
			{
				RenderList = renderList;
			}
			#endregion
		}
		#endregion
	}
#endregion
}
