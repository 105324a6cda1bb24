/*
 * Caches one render list per PDF page, up to Capacity entries (32 by default). Every Add and every
 * successful Get stamps the entry with the current clock ticks. When inserting a new page pushes
 * the count past Capacity, a linear scan removes the entry with the smallest stamp. Replacing an
 * existing page's list never evicts anything.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class RenderListCache
	{
		private int capacity;
		private Dictionary<PdfPage, CacheEntry> entries;

		internal RenderListCache()
		{
			this.capacity = 32;
			this.entries = new Dictionary<PdfPage, CacheEntry>();
		}

		/// <summary>
		/// Lowering the capacity removes nothing at once; each later insert of a new page evicts at
		/// most one entry.
		/// </summary>
		internal int Capacity
		{
			get { return this.capacity; }
			set { this.capacity = value; }
		}

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// An existing page keeps its entry object; only its list and stamp change, so the
			// count stays the same.
			if (this.entries.ContainsKey(page))
			{
				CacheEntry cacheEntry = this.entries[page];
				cacheEntry.RenderList = renderList;
				cacheEntry.LastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry cacheEntry = new CacheEntry(renderList);
				cacheEntry.LastAccess = DateTime.Now.Ticks;
				this.entries[page] = cacheEntry;

				if (this.entries.Count > this.capacity)
				{
					// Starts at Int64.MaxValue so the first entry seen becomes the candidate; the
					// strict comparison keeps the earliest enumerated of equal stamps.
					long oldestAccess = Int64.MaxValue;
					PdfPage key = null;

					using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							var keyValuePair = enumerator.Current;

							if (keyValuePair.Value.LastAccess < oldestAccess)
							{
								oldestAccess = keyValuePair.Value.LastAccess;
								key = keyValuePair.Key;
							}
						}
					}

					if (key != null)
					{
						this.entries.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an unknown page; a hit refreshes the stamp, which moves the page behind
		/// older entries in eviction order.
		/// </summary>
		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList result = null;

			if (this.entries.ContainsKey(page))
			{
				CacheEntry cacheEntry = this.entries[page];
				cacheEntry.LastAccess = DateTime.Now.Ticks;
				result = cacheEntry.RenderList;
			}

			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (this.entries.ContainsKey(page))
			{
				this.entries.Remove(page);
			}
		}

		internal void Clear()
		{
			this.entries.Clear();
		}

		private class CacheEntry
		{
			internal PdfRenderList RenderList;
			internal long LastAccess;

			internal CacheEntry(PdfRenderList renderList)
			{
				this.RenderList = renderList;
			}
		}
	}
}
