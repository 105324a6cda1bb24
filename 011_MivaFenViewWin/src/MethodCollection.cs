/*
 * Caches one render list per PdfPage, up to capacity entries (32 by default), evicting the least
 * recently accessed entry. ExitDialog adds or replaces an entry, SortDrive reads one and refreshes
 * its access time, ListBitmap removes one page and AttachLine clears all.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
	internal class MethodCollection
	{
		private class CacheEntry
		{
			internal PdfRenderList renderList;
			internal long lastAccess;
			internal CacheEntry(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		private int capacity;
		private Dictionary<PdfPage, CacheEntry> entries;
		internal MethodCollection()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal int ConnectConnection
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

		internal void ExitDialog(PdfPage page, PdfRenderList renderList)
		{
			// Replacing an existing page only refreshes its entry and never triggers eviction.
			if (entries.ContainsKey(page))
			{
				CacheEntry item = entries[page];
				item.renderList = renderList;
				item.lastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry assistant = new CacheEntry(renderList);
			assistant.lastAccess = DateTime.Now.Ticks;
			entries[page] = assistant;
			// Eviction runs after insertion and removes one entry per call, so lowering capacity
			// shrinks the cache only gradually. Ties go to the first entry met while enumerating.
			if (entries.Count > capacity)
			{
				long earlyTime = long.MaxValue;
				PdfPage pageEarly = null;
				foreach (KeyValuePair<PdfPage, CacheEntry> pair in entries)
				{
					if (pair.Value.lastAccess < earlyTime)
					{
						earlyTime = pair.Value.lastAccess;
						pageEarly = pair.Key;
					}
				}
				if (pageEarly != null)
				{
					bool s = entries.Remove(pageEarly);
				}
			}
		}

		internal PdfRenderList SortDrive(PdfPage page)
		{
			PdfRenderList converter = null;
			// A miss returns null.
			if (entries.ContainsKey(page))
			{
				CacheEntry assistant = entries[page];
				assistant.lastAccess = DateTime.Now.Ticks;
				converter = assistant.renderList;
			}

			return converter;
		}

		internal void ListBitmap(PdfPage page)
		{
			if (entries.ContainsKey(page))
			{
				bool b = entries.Remove(page);
			}
		}

		internal void AttachLine()
		{
			entries.Clear();
		}
	}
}
