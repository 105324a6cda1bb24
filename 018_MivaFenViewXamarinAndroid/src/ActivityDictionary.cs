/*
 * Caches one render list per PDF page, each stamped with its last access time in ticks, so a
 * page's list can be reused instead of rebuilt. Going over the capacity evicts the entry with the
 * oldest stamp. Reads refresh the stamp, and single pages or all entries can be dropped.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class ActivityDictionary
	{
		class CacheEntry
		{
			internal PdfRenderList renderList;
			internal long lastAccess;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		int capacity;
		Dictionary<PdfPage, CacheEntry> entries;

		internal ActivityDictionary()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int UpdateForm
		{
			get { return capacity; }
			set { capacity = value; }
		}

		/// <summary>
		/// Replacing an existing page's list only refreshes its stamp and never evicts. A new page
		/// can raise the count to capacity + 1, and then a linear scan removes the one oldest
		/// entry, normally not the one just added, since its stamp is the newest.
		/// </summary>
		internal void PrintTeltanex(PdfPage page, PdfRenderList renderList)
		{
			if (entries.ContainsKey(page))
			{
				var cacheEntry = entries[page];

				cacheEntry.renderList = renderList;

				cacheEntry.lastAccess = DateTime.Now.Ticks;

				return;
			}

			var newCacheEntry = new CacheEntry(renderList) { lastAccess = DateTime.Now.Ticks };

			entries[page] = newCacheEntry;

			if (entries.Count > capacity)
			{
				long minLastCacheEntryAccess = long.MaxValue;

				PdfPage pdfPageOfMinLastCacheEntryAccess = null;

				foreach (var pair in entries)
				{
					if (pair.Value.lastAccess < minLastCacheEntryAccess)
					{
						minLastCacheEntryAccess = pair.Value.lastAccess;

						pdfPageOfMinLastCacheEntryAccess = pair.Key;
					}
				}

				if (pdfPageOfMinLastCacheEntryAccess != null)
				{
					entries.Remove(pdfPageOfMinLastCacheEntryAccess);
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown page; a hit counts as a use and refreshes the stamp.
		/// </summary>
		internal PdfRenderList ToggleReference(PdfPage page)
		{
			PdfRenderList result = null;

			if (entries.ContainsKey(page))
			{
				var cacheEntry = entries[page];

				cacheEntry.lastAccess = DateTime.Now.Ticks;

				result = cacheEntry.renderList;
			}

			return result;
		}

		internal void TogglePath(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				entries.Remove(page);
			}
		}

		internal void SaveReference()
		{
			entries.Clear();
		}
	}
}
