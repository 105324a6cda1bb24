/*
 * Caches a render list per PdfPage, up to AddImage entries (32 by default). Each read or write
 * stamps the entry with DateTime.Now ticks. Adding a new page beyond the limit removes the entry
 * with the oldest stamp, while updating an existing page never evicts.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class BuilderOptions
	{
		private class CacheEntry
		{
			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}

			internal PdfRenderList renderList;
			internal long lastAccess;
		}

		private int capacity;
		private Dictionary<PdfPage, CacheEntry> cache;

		internal BuilderOptions()
		{
			capacity = 32;
			cache = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int AddImage
		{
			get { return capacity; }
			set { capacity = value; }
		}

		internal void RegisterNetwork(PdfPage page, PdfRenderList renderList)
		{
			if (cache.ContainsKey(page))
			{
				CacheEntry entry = cache[page];
				entry.renderList = renderList;
				entry.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry entry = new CacheEntry(renderList);
				entry.lastAccess = DateTime.Now.Ticks;
				cache[page] = entry;
				// The scan includes the entry just added. With a capacity of 32, the 33rd page
				// removes whichever entry was touched least recently, and on equal ticks the first
				// one found wins because the comparison is strict.
				if (cache.Count > capacity)
				{
					long lastAccessTime = long.MaxValue;
					PdfPage pageToRemove = null;

					foreach (KeyValuePair<PdfPage, CacheEntry> pair in cache)
					{
						if (pair.Value.lastAccess < lastAccessTime)
						{
							lastAccessTime = pair.Value.lastAccess;
							pageToRemove = pair.Key;
						}
					}

					if (pageToRemove != null)
					{
						bool result = cache.Remove(pageToRemove);
					}
				}
			}

		}

		/// <summary>
		/// Returns null for an unknown page. A hit refreshes the entry's access time.
		/// </summary>
		internal PdfRenderList PrintQueue(PdfPage page)
		{
			PdfRenderList result = null;

			if (cache.ContainsKey(page))
			{
				CacheEntry entry = cache[page];
				entry.lastAccess = DateTime.Now.Ticks;
				result = entry.renderList;
			}

			return result;
		}

		internal void DeletePlugin(PdfPage page)
		{
			if (cache.ContainsKey(page))
			{
				bool result = cache.Remove(page);
			}
		}

		internal void CheckPartition()
		{
			cache.Clear();
		}
	}
}
