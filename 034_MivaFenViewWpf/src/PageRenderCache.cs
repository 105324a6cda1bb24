/*
 * Keeps render data for at most Capacity pages, 4 by default. Every Add and Get stamps an entry
 * with the current time, and adding a new page beyond the limit evicts the entry with the oldest
 * stamp. Example: with pages A to D cached and A read last, adding E evicts whichever of B, C or D
 * was touched longest ago.
 */
namespace MivaFen.View.Wpf
{
	#region Using Directives
	using System;
	using System.Collections.Generic;
	#endregion

	internal class PageRenderCache
	{
		#region Constructors

		internal PageRenderCache()
		{
			m_capacity = 4;
			m_entries = new Dictionary<PdfPage, PageRenderCache.CacheEntry>();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Lowering the capacity evicts nothing at once; each later Add of a new page removes one
		/// entry.
		/// </summary>
		internal int Capacity
		{
			get
			{
				return m_capacity;
			}
			set
			{
				m_capacity = value;
			}
		}

		#endregion

		#region Methods

		internal void Add(PdfPage page, PageRenderData data)
		{
			if (m_entries.ContainsKey(page))
			{
				PageRenderCache.CacheEntry entry = m_entries[page];
				entry.data = data;
				entry.lastAccess = DateTime.Now.Ticks;
			}
			else
			{
				CacheEntry newEntry = new CacheEntry(data);
				newEntry.lastAccess = DateTime.Now.Ticks;

				m_entries[page] = newEntry;

				if (m_entries.Count > m_capacity)
				{
					long oldestAccess = long.MaxValue;
					PdfPage oldestPage = null;

					foreach (KeyValuePair<PdfPage, PageRenderCache.CacheEntry> entry in m_entries)
					{
						if (entry.Value.lastAccess < oldestAccess)
						{
							oldestAccess = entry.Value.lastAccess;
							oldestPage = entry.Key;
						}
					}

					if (oldestPage != null)
					{
						bool removed = m_entries.Remove(oldestPage);
					}
				}
			}
		}

		internal PageRenderData Get(PdfPage page)
		{
			PageRenderData result = null;

			if (this.m_entries.ContainsKey(page))
			{
				PageRenderCache.CacheEntry entry = this.m_entries[page];
				entry.lastAccess = DateTime.Now.Ticks;

				result = entry.data;
			}

			return result;
		}

		internal void Remove(PdfPage page)
		{
			if (this.m_entries.ContainsKey(page))
			{
				bool removed = this.m_entries.Remove(page);
			}
		}

		internal void Clear()
		{
			// The lists and text fragments are cleared on the data objects themselves, so any view
			// still holding one of them loses them as well.
			foreach (KeyValuePair<PdfPage, PageRenderCache.CacheEntry> entry in m_entries)
			{
				entry.Value.data.AnnotationRenderLists.Clear();
				entry.Value.data.TextFragments = null;
			}

			this.m_entries.Clear();
		}

		#endregion

		#region Private classes

		private class CacheEntry
		{
			internal PageRenderData data;
			internal long lastAccess;

			internal CacheEntry(PageRenderData data)
			{
				this.data = data;
			}
		}

		#endregion

		#region Private fields

		private int m_capacity;
		private Dictionary<PdfPage, PageRenderCache.CacheEntry> m_entries;

		#endregion
	}
}
