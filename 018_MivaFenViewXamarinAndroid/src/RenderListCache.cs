using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Cache render lists.
	/// </summary>
	internal class RenderListCache
	{
        /// <summary>
        /// Constructs RenderListCache.
        /// </summary>
		internal RenderListCache()
		{
			maxSize = 32;
            cache = new Dictionary<PdfPage, CacheRecord>();
		}

        /// <summary>
        /// Returns or sets the maximum cache size.
        /// </summary>
		internal int MaxSize
		{
			get
			{
				return maxSize;
			}
			set
			{
				maxSize = value;
			}
		}

        /// <summary>
        /// Adds render list to cache.
        /// </summary>
        /// <param name="page"></param>
        /// <param name="renderList"></param>
		internal void Add(PdfPage page, PdfRenderList renderList)
		{
            // An existing entry is updated in place and counts as a fresh access, so replacing a
            // page's list never triggers eviction.
            if (cache.ContainsKey(page))
            {
                CacheRecord record = cache[page];
                record.renderList = renderList;
                record.accessTime = DateTime.Now.Ticks;
            }
            else
            {
                CacheRecord record = new CacheRecord(renderList);
                record.accessTime = DateTime.Now.Ticks;
                cache[page] = record;
                // Eviction happens only when a new key pushes the count past MaxSize, and removes
                // exactly one entry, the one with the smallest access tick. Lowering MaxSize later
                // does not shrink the cache until further adds.
                if (cache.Count > maxSize)
                {
                    // Eviction is a linear scan over all entries, which stays cheap at the default
                    // size of 32.
                    long oldestAccessTime = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (KeyValuePair<PdfPage, CacheRecord> keyValuePair in cache)
                    {
                        if (keyValuePair.Value.accessTime < oldestAccessTime)
                        {
                            oldestAccessTime = keyValuePair.Value.accessTime;
                            oldestPage = keyValuePair.Key;
                        }
                    }
                    // With a just-added record present the scan always finds a page, so this check
                    // only guards an empty dictionary.
                    if (oldestPage != null)
                    {
                        cache.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns render list from cache.
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList renderList = null;
			if (cache.ContainsKey(page))
			{
                CacheRecord record = cache[page];
				// A read refreshes the access time, so pages that keep being drawn are the last to
				// be evicted.
				record.accessTime = DateTime.Now.Ticks;
				renderList = record.renderList;
			}
			return renderList;
		}

        /// <summary>
        /// Removes render list from cache.
        /// </summary>
        /// <param name="page"></param>
		internal void Remove(PdfPage page)
		{
			if (cache.ContainsKey(page))
			{
				cache.Remove(page);
			}
		}

        /// <summary>
        /// Clears render lists.
        /// </summary>
		internal void Clear()
		{
			cache.Clear();
		}

		/// <summary>
		/// Specifies max cache size.
		/// </summary>
		private int maxSize;

		/// <summary>
		/// Specifies cache.
		/// </summary>
		private Dictionary<PdfPage, RenderListCache.CacheRecord> cache;

        /// <summary>
        /// Specifies cache record structure.
        /// </summary>
		private class CacheRecord
		{
            /// <summary>
            /// Initializes structure.
            /// </summary>
            /// <param name="renderList"></param>
			internal CacheRecord(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}

			/// <summary>
			/// Specifies cached render list.
			/// </summary>
			internal PdfRenderList renderList;

			/// <summary>
			/// Specifies last access time.
			/// </summary>
			internal long accessTime;
		}
	}
}
