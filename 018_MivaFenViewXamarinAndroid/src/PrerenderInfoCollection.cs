/*
 * Caches render lists per page, capped at Capacity entries (32 by default), with
 * least-recently-used eviction. Add and Get both stamp an entry with the current tick count. After
 * inserting a new page, Add scans every entry and drops the one with the smallest stamp once the
 * count exceeds the cap.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android 
{
	internal class PrerenderInfoCollection
	{
		private class CacheEntry
		{
			internal PdfRenderList RenderList;

			internal long LastAccess;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.RenderList = renderList;
			}
		}

		private int capacity;

		private Dictionary<PdfPage, CacheEntry> entries;

		internal PrerenderInfoCollection()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int Capacity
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

		/// <summary>
		/// Replacing the list of a page already present refreshes its stamp and never evicts.
		/// Lowering Capacity does not shrink the cache by itself: the scan runs only when a new
		/// page is added, and it removes one entry per call.
		/// </summary>
		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			DateTime now;
			if (entries.ContainsKey(page))
			{
				CacheEntry existing = entries[page];
				existing.RenderList = renderList;
				now = DateTime.Now;
				existing.LastAccess = now.Ticks;
				return;
			}
			CacheEntry entry = new CacheEntry(renderList);
			CacheEntry added = entry;
			now = DateTime.Now;
			added.LastAccess = now.Ticks;
			entries[page] = entry;
			if (entries.Count > capacity)
			{
				long oldestAccess = long.MaxValue;
				PdfPage oldestPage = null;
				using (Dictionary<PdfPage, CacheEntry>.Enumerator e = entries.GetEnumerator())
				{
					while (e.MoveNext())
					{
						KeyValuePair<PdfPage, CacheEntry> pair = e.Current;
						if (pair.Value.LastAccess < oldestAccess)
						{
							oldestAccess = pair.Value.LastAccess;
							oldestPage = pair.Key;
						}
					}
				}
				if ((object)oldestPage != null)
				{
					entries.Remove(oldestPage);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown page. A hit refreshes the stamp, which moves the entry away
		/// from eviction.
		/// </summary>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList result = null;
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.LastAccess = DateTime.Now.Ticks;
				result = entry.RenderList;
			}
			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				entries.Remove(page);
			}
		}

		internal void Clear()
		{
			entries.Clear();
		}
	}
}
