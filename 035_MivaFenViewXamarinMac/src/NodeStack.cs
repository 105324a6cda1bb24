/*
 * Keeps page render lists keyed by PdfPage, with the same least-recently-used scheme as the tile
 * cache. Timestamps refresh on insert and on lookup, and the oldest entry goes once the count
 * exceeds the capacity. Unlike the tile cache, dropped entries are only removed, never disposed.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	// least recently used cache of page render lists
	internal class NodeStack
	{
		// cache maximum capacity
		private int capacity;
		// holds cached objects
		private Dictionary<PdfPage, CacheEntry> cache;

		internal NodeStack()
		{
			capacity = 32;
			cache = new Dictionary<PdfPage, CacheEntry>();
		}
		// Capacity setter / getter
		internal int SplitAddin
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
		// add or update cache object
		internal void DisposeAssistant(PdfPage page, PdfRenderList renderList)
		{
			// Pages are matched by the Dictionary's default equality for PdfPage. A known page
			// only gets its render list and timestamp replaced and triggers no eviction.
			if (cache.ContainsKey(page))
			{
				CacheEntry cacheObject = cache[page];
				cacheObject.renderList = renderList;
				cacheObject.timeStamp = DateTime.Now.Ticks;
			}
			else
			{
				// create new cache object 
				CacheEntry cacheObject = new CacheEntry(renderList);
				cacheObject.timeStamp = DateTime.Now.Ticks;
				cache[page] = cacheObject;

				if (cache.Count > capacity)
				{
					long cacheTimeStamp = long.MaxValue;
					PdfPage deleteCacheObjectID = null;

					foreach (var item in cache)
					{
						if (item.Value.timeStamp < cacheTimeStamp)
						{
							cacheTimeStamp = item.Value.timeStamp;
							deleteCacheObjectID = item.Key;
						}
					}

					// The object cast compares the reference directly, bypassing any == operator
					// that PdfPage may define.
					if ((object)deleteCacheObjectID != null)
						cache.Remove(deleteCacheObjectID);
				}
			}
		}
		// get cache object
		internal PdfRenderList ToggleServer(PdfPage page)
		{
			PdfRenderList renderList = null;

			// A miss also returns null, so a caller cannot tell an absent page from a stored null
			// render list.
			if (cache.ContainsKey(page))
			{
				CacheEntry cacheObject = cache[page];
				cacheObject.timeStamp = DateTime.Now.Ticks;
				renderList = cacheObject.renderList;
			}

			return renderList;
		}
		// delete cache object
		internal void QuoteDisk(PdfPage page)
		{
			if (cache.ContainsKey(page))
			{
				cache.Remove(page);
			}
		}
		// delete all cache objects
		internal void ShowDisk()
		{
			cache.Clear();
		}

		// cacheObject
		private class CacheEntry
		{
			internal PdfRenderList renderList;
			internal long timeStamp;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}
	}
}
