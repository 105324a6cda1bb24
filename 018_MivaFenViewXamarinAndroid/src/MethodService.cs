/*
 * Caches one PdfRenderList per PdfPage and keeps at most Capacity entries (32 by default) by
 * evicting the least recently used one. Each add or successful lookup stamps its entry with the
 * current tick count, and the eviction scan reads these stamps. Evicted render lists are simply
 * dropped.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
	class MethodService
	{
		class SelectionStream
		{
			internal PdfRenderList renderList;

			internal long timestamp;

			internal SelectionStream(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		private int capacity;

		private Dictionary<PdfPage, SelectionStream> pageCache;

		internal MethodService()
		{
			this.capacity = 32;

			this.pageCache = new Dictionary<PdfPage, SelectionStream>();
		}

		internal int Capacity
		{
			get { return this.capacity; }

			set { this.capacity = value; }
		}
		
		/// <summary>
		/// Replacing a page's list refreshes its timestamp and evicts nothing. Only a new key can
		/// push Count past capacity, and then one oldest entry is removed, so lowering Capacity
		/// below Count does not shrink the cache at once.
		/// </summary>
		internal void AddRenderListToCache(PdfPage page, PdfRenderList renderList)
		{
			SelectionStream p;

			if (this.pageCache.ContainsKey(page))
			{
				p = this.pageCache[page];

				p.renderList = renderList;

				p.timestamp = DateTime.Now.Ticks;
			}
			else
			{
				p = new SelectionStream(renderList);

				p.timestamp = DateTime.Now.Ticks;

				this.pageCache[page] = p;

				if (this.pageCache.Count > this.capacity)
				{
					long oldestTimestamp = Int64.MaxValue;

					PdfPage oldestPage = null;

					foreach (KeyValuePair<PdfPage, SelectionStream> pair in this.pageCache)
					{
						if (pair.Value.timestamp < oldestTimestamp)
						{
							oldestTimestamp = pair.Value.timestamp;

							oldestPage = pair.Key;
						}
					}

					if (oldestPage != null)
					{
						bool s = this.pageCache.Remove(oldestPage);
					}
				}
			}
		}

		internal PdfRenderList GetRenderListFromCache(PdfPage page)
		{
			PdfRenderList l = null;

			if (this.pageCache.ContainsKey(page))
			{
				SelectionStream p = this.pageCache[page];

				// A hit counts as a use, which keeps the entry away from eviction.
				p.timestamp = DateTime.Now.Ticks;

				l = p.renderList;
			}

			return l;
		}

		internal void RemoveRenderListFromCache(PdfPage page)
		{
			if (this.pageCache.ContainsKey(page))
			{
				bool s = this.pageCache.Remove(page);
			}
		}

		internal void ClearCache()

		{
			this.pageCache.Clear();
		}
	}
}
