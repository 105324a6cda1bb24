/*
 * Caches a PdfRenderList per PdfPage, up to FormatMemory entries, 32 by default. Each entry is
 * stamped with the current tick count whenever it is inserted or looked up. When an insert adds a
 * new page and the count goes over the limit, the entry with the oldest stamp is removed, so the
 * least recently used page goes first. Lookups return null on a miss.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Services;
using MivaFen.IO;
using MivaFen.Parsing;
using MivaFen.Advanced;

namespace MivaFen.View.Xamarin.Mac
{
	class MethodSite
	{
		/// <summary>
		/// Pairs a render list with its last use, in DateTime ticks.
		/// </summary>
		private class TextFileProvider
		{
			internal PdfRenderList renderList;
			internal long lastUpdate;
			internal TextFileProvider(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}
		}

		private int maximumNumberOfItems;
		private Dictionary<PdfPage, TextFileProvider> cachedRenderGraphics;

		internal MethodSite()
		{
			maximumNumberOfItems = 32;
			cachedRenderGraphics = new Dictionary<PdfPage, TextFileProvider>();
		}

		internal int FormatMemory
		{
			get { return maximumNumberOfItems; }
			set { maximumNumberOfItems = value; }
		}

		/// <summary>
		/// Updating an existing page replaces its list and refreshes its stamp without evicting
		/// anything. Lowering FormatMemory does not shrink the cache at once: each later insert of
		/// a new page removes only one entry.
		/// </summary>
		internal void InsertDialog(PdfPage page, PdfRenderList renderList)
		{
			if (cachedRenderGraphics.ContainsKey(page))
			{
				TextFileProvider graphicsCache = cachedRenderGraphics[page];
				graphicsCache.renderList = renderList;
				graphicsCache.lastUpdate = DateTime.Now.Ticks;
			}
			else
			{
				TextFileProvider graphicsCache = new TextFileProvider(renderList);
				graphicsCache.lastUpdate = DateTime.Now.Ticks;
				cachedRenderGraphics[page] = graphicsCache;

				if (cachedRenderGraphics.Count > this.maximumNumberOfItems)
				{
					// Starting at Int64.MaxValue lets the first entry become the minimum; on a
					// tie, the first entry met in enumeration wins.
					long minValue =  Int64.MaxValue;
					PdfPage key = null;
					foreach(KeyValuePair<PdfPage, TextFileProvider> item in cachedRenderGraphics)
					{
						if (item.Value.lastUpdate < minValue)
						{
							minValue = item.Value.lastUpdate;
							key = item.Key;
						}
					}

					bool removed;
					if (key != null)
					{
						removed = cachedRenderGraphics.Remove(key);
					}
				}
			}
		}

		/// <summary>
		/// A hit counts as a use and refreshes the stamp.
		/// </summary>
		internal PdfRenderList ProcessSymbol(PdfPage page)
		{
			PdfRenderList returnRenderList = null;
			if (cachedRenderGraphics.ContainsKey(page))
			{
				TextFileProvider graphicsCache = cachedRenderGraphics[page];
				graphicsCache.lastUpdate = DateTime.Now.Ticks;
				returnRenderList = graphicsCache.renderList;
			}
			return returnRenderList;
		}

		internal void DisposeMenuItem(PdfPage page)
		{
			if (cachedRenderGraphics.ContainsKey(page))
			{
				cachedRenderGraphics.Remove(page);
			}
		}

		internal void ConnectFunction()
		{
			cachedRenderGraphics.Clear();
		}
	}
}
