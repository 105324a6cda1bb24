/*
 * Caches render lists per page, up to Capacity entries (32 by default), and evicts the least
 * recently added or read page when an insert overflows. Nothing is released on replacement or
 * eviction; entries are simply dropped.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	internal class ResourceFactory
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

		internal ResourceFactory()
		{
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}

		internal void Add(PdfPage page, PdfRenderList renderList)
		{
			// Adding a page again replaces its list and refreshes its time without changing the
			// count.
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.renderList = renderList;
				entry.lastAccess = DateTime.Now.Ticks;
				return;
			}
			CacheEntry newEntry = new CacheEntry(renderList);
			newEntry.lastAccess = DateTime.Now.Ticks;
			entries[page] = newEntry;
			if (entries.Count <= capacity)
			{
				return;
			}
			// Scans for the oldest tick. The entry just added carries the newest tick, so an older
			// page is the one dropped.
			long oldestTicks = long.MaxValue;
			PdfPage oldestPage = null;
			foreach (KeyValuePair<PdfPage, CacheEntry> item in entries)
			{
				if (item.Value.lastAccess < oldestTicks)
				{
					oldestTicks = item.Value.lastAccess;
					oldestPage = item.Key;
				}
			}
			// oldestPage stays null only if no tick is below long.MaxValue, which clock ticks do
			// not reach.
			if (oldestPage != null)
			{
				entries.Remove(oldestPage);
			}
		}

		internal PdfRenderList Get(PdfPage page)
		{
			PdfRenderList result = null;
			if (entries.ContainsKey(page))
			{
				CacheEntry entry = entries[page];
				entry.lastAccess = DateTime.Now.Ticks;
				result = entry.renderList;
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
