/*
 * Caches one render list per PDF page with least-recently-used eviction. ExitQueue inserts or
 * refreshes an entry, RegisterWindow looks one up and refreshes its time, and HideDevice and
 * FreeForm remove entries. Access times are DateTime.Now ticks, and the capacity defaults to 32.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ResourceSet
	{
		private int capacity;

		private Dictionary<PdfPage, ResourceSet.CacheEntry> entries;

		internal int AddIcon
		{
			get
			{
				return this.capacity;
			}
			set
			{
				this.capacity = value;
			}
		}

		internal ResourceSet()
		{
			this.capacity = 32;
			this.entries = new Dictionary<PdfPage, ResourceSet.CacheEntry>();
		}

		/// <summary>
		/// A new page adds an entry; an existing page instead has its list replaced and its time
		/// refreshed, with no eviction.
		/// </summary>
		internal void ExitQueue(PdfPage page, PdfRenderList renderList)
		{
			DateTime now;
			if (!this.entries.ContainsKey(page))
			{
				ResourceSet.CacheEntry cacheEntry = new ResourceSet.CacheEntry(renderList);
				ResourceSet.CacheEntry ticks = cacheEntry;
				now = DateTime.Now;
				ticks.LastAccess = now.Ticks;
				this.entries[page] = cacheEntry;
				// Only one entry is evicted per insert, so lowering AddIcon below the current
				// count shrinks the cache gradually.
				if (this.entries.Count > this.capacity)
				{
					// Scans for the smallest access time; the entry just added has the newest
					// time, so it is normally not the one removed.
					long oldest = 9223372036854775807L;
					PdfPage oldestPage = null;
					foreach (KeyValuePair<PdfPage, ResourceSet.CacheEntry> entry in this.entries)
					{
						if (entry.Value.LastAccess >= oldest)
						{
							continue;
						}
						oldest = entry.Value.LastAccess;
						oldestPage = entry.Key;
					}
					if (oldestPage != null)
					{
						this.entries.Remove(oldestPage);
					}
				}
			}
			else
			{
				ResourceSet.CacheEntry item = this.entries[page];
				item.RenderList = renderList;
				now = DateTime.Now;
				item.LastAccess = now.Ticks;
			}
		}

		internal void FreeForm()
		{
			this.entries.Clear();
		}

		internal void HideDevice(PdfPage page)
		{
			if (this.entries.ContainsKey(page))
			{
				this.entries.Remove(page);
			}
		}

		/// <summary>
		/// Returns null when the page is absent; a hit counts as use and moves the page away from
		/// eviction.
		/// </summary>
		internal PdfRenderList RegisterWindow(PdfPage page)
		{
			PdfRenderList pdfRenderList = null;
			if (this.entries.ContainsKey(page))
			{
				ResourceSet.CacheEntry item = this.entries[page];
				item.LastAccess = DateTime.Now.Ticks;
				pdfRenderList = item.RenderList;
			}
			return pdfRenderList;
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
