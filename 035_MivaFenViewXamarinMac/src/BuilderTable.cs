/*
 * Caches one render list per PdfPage and evicts the least recently used entry. Inserting, updating
 * or looking up an entry stamps it with DateTime.Now ticks. When an insert pushes the count above
 * the capacity (32 by default), the entry with the smallest stamp is dropped. RebuildRegistry
 * returns null on a miss, RemoveEditor drops one page and ReplaceDockingPane empties the cache.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Provides cache for PdfRenderList.
	/// </summary>
	internal class BuilderTable
	{
		/// <summary>
		/// Changing the capacity does not trim the cache; it only takes effect at the next insert
		/// of a new page.
		/// </summary>
		int m_cacheCapacity;
		Dictionary<PdfPage, RenderListEntry> m_regions;

		internal BuilderTable()
		{
			m_cacheCapacity = 32;
			m_regions = new Dictionary<PdfPage, RenderListEntry>();
		}

		/// <summary>
		/// Gets and sets cache capacity.
		/// </summary>
		internal int OpenDrive
		{
			get
			{
				return m_cacheCapacity;
			}
			set
			{
				m_cacheCapacity = value;
			}
		}

		internal void PrintBookmark(PdfPage pdfPage, PdfRenderList renderList)
		{
			DateTime dateTime;
			if(m_regions.ContainsKey(pdfPage))
			{
				// For a known page the render list is replaced and its time refreshed; the count
				// does not change, so nothing is evicted.
				RenderListEntry value = m_regions[pdfPage];
				value.m_cachedRenderList = renderList;
				dateTime = DateTime.Now;
				value.LastAccessTime = dateTime.Ticks;
			}
			else
			{
				RenderListEntry value = new RenderListEntry(renderList);
				RenderListEntry value1 = value;
				dateTime = DateTime.Now;
				value1.LastAccessTime = dateTime.Ticks;
				m_regions[pdfPage] = value;
				// Only a new key can trigger eviction, and just one entry is removed per insert.
				if(m_regions.Count>m_cacheCapacity)
				{
					long minTime = Int64.MaxValue;
					PdfPage keyToRemove = null;
					using(Dictionary<PdfPage, RenderListEntry>.Enumerator enumerator = m_regions.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							KeyValuePair<PdfPage, RenderListEntry> current = enumerator.Current;
							if(current.Value.LastAccessTime<minTime)
							{
								minTime = current.Value.LastAccessTime;
								keyToRemove = current.Key;
							}
						}
					}

					if(keyToRemove!=null)
					{
						bool flag = m_regions.Remove(keyToRemove);
					}
				}
			}
		}

		/// <summary>
		/// Try to retrieve RenderList from cache if it is available. Returns null if not found in cache.
		/// </summary>
		internal PdfRenderList RebuildRegistry(PdfPage pdfPage)
		{
			PdfRenderList renderList = null;
			if(m_regions.ContainsKey(pdfPage))
			{
				RenderListEntry cachedSkinMetadata = m_regions[pdfPage];
				// A lookup refreshes the time, so pages in use survive eviction.
				cachedSkinMetadata.LastAccessTime = DateTime.Now.Ticks;
				renderList = cachedSkinMetadata.m_cachedRenderList;
			}
			return renderList;
		}

		internal void RemoveEditor(PdfPage pdfPage)
		{
			if(m_regions.ContainsKey(pdfPage))
			{
				bool flag = m_regions.Remove(pdfPage);
			}
		}

		internal void ReplaceDockingPane()
		{
			m_regions.Clear();
		}

		private class RenderListEntry
		{
			internal PdfRenderList m_cachedRenderList;
			internal long LastAccessTime;

			internal RenderListEntry(PdfRenderList cachedRenderList)
			{
				this.m_cachedRenderList = cachedRenderList;
			}
		}
	}
}
