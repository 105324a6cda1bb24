/*
 * Caches finished TeltanexSerializer page images by ViewBookmark, up to FormatMemory entries, 32
 * by default, with least-recently-used eviction based on tick stamps. An image is disposed when it
 * leaves the cache through replacement, eviction, an index mismatch or clearing. DisposeMenuItem
 * alone removes an entry without disposing its image.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	class ToolboxInvoker
	{
		private class OutlineLayout
		{
			internal TeltanexSerializer page;
			internal long lastUpdate;
			internal OutlineLayout(TeltanexSerializer page)
			{
				this.page = page;
			}
		}

		private int maximumNumberOfItems;
		private Dictionary<int, OutlineLayout> cacheMap;

		internal ToolboxInvoker()
		{
			maximumNumberOfItems = 32;
			cacheMap = new Dictionary<int, OutlineLayout>();
		}

		internal int FormatMemory
		{
			get { return maximumNumberOfItems; }
			set { maximumNumberOfItems = value; }
		}

		/// <summary>
		/// Replacing an entry disposes the old image first; only the insert of a new key can
		/// trigger an eviction.
		/// </summary>
		internal void InsertDialog(TeltanexSerializer page)
		{
			if (cacheMap.ContainsKey(page.FindNetwork.ViewBookmark))
			{
				OutlineLayout pageCache = cacheMap[page.FindNetwork.ViewBookmark];
				pageCache.page.EnablePage();
				pageCache.page = page;
				pageCache.lastUpdate = DateTime.Now.Ticks;				
			}
			else
			{
				OutlineLayout pageCache = new OutlineLayout(page);
				pageCache.lastUpdate = DateTime.Now.Ticks;				
				cacheMap[page.FindNetwork.ViewBookmark] = pageCache;

				if (cacheMap.Count > this.maximumNumberOfItems)
				{
					long minValue =  Int64.MaxValue;
					int key = 0;
					foreach(KeyValuePair<int, OutlineLayout> item in cacheMap)
					{
						if (item.Value.lastUpdate < minValue)
						{
							minValue = item.Value.lastUpdate;
							key = item.Key;
						}
					}
					cacheMap[key].page.EnablePage();
					bool removed = cacheMap.Remove(key);
				}
			}
		}

		/// <summary>
		/// Returns the entry when its index matches, or at any index when isViewerRender is true.
		/// Otherwise the entry is disposed and dropped: cached at 100, asked for 150 with false,
		/// the result is null and the entry is gone.
		/// </summary>
		internal TeltanexSerializer ProcessSymbol(int pageBookmark, double pageProResionIndex, bool isViewerRender)
		{
			TeltanexSerializer returnPage = null;
			if (cacheMap.ContainsKey(pageBookmark))
			{
				OutlineLayout pageCache = cacheMap[pageBookmark];
				if (pageCache.page.FindProduct == pageProResionIndex || isViewerRender)
				{
					pageCache.lastUpdate = DateTime.Now.Ticks;
					returnPage = pageCache.page;
				}
				else
				{
					pageCache.page.EnablePage();
					cacheMap.Remove(pageBookmark);
				}
			}
			return returnPage;
		}

		internal void DisposeMenuItem(AssemblyFactory renderer)
		{
			if (cacheMap.ContainsKey(renderer.ViewBookmark))
			{
				bool removed = cacheMap.Remove(renderer.ViewBookmark);
			}
		}

		/// <summary>
		/// Disposes every image before emptying the map.
		/// </summary>
		internal void ConnectFunction()
		{
			foreach (KeyValuePair<int, OutlineLayout> item in cacheMap)
			{
				item.Value.page.EnablePage();
			}
			cacheMap.Clear();
		}

		/// <summary>
		/// Copies the keys first, because removing from a Dictionary while enumerating it throws.
		/// </summary>
		internal void EnablePage(double proResionIndex)
		{
			int[] keys = new int[cacheMap.Keys.Count];
			cacheMap.Keys.CopyTo(keys, 0);

			for (int i = 0; i < keys.Length; i++)
			{
				OutlineLayout pageCache = cacheMap[keys[i]];
				if (pageCache.page.FindProduct != proResionIndex)
				{
					pageCache.page.EnablePage();
					bool removed = cacheMap.Remove(keys[i]);
				}
			}
		}
	}
}
