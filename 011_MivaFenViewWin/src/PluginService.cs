/*
 * Keeps a bounded cache mapping each PdfPage to its PdfRenderList. It uses the same
 * least-recently-used scheme as FunctionProvider: entries are stamped with DateTime.Now ticks, and
 * when the count passes maxCount (32 by default) the oldest is removed. Replaced or evicted render
 * lists are simply dropped, with no call made on them.
 */
using System.Collections.Generic;

using MivaFen.Rendering;

namespace MivaFen.View.Win
{
	#region - class PluginService -

	internal class PluginService
	{
		internal PluginService()
		{
			maxCount = 32;
			entries = new Dictionary<PdfPage, PaneProvider>();
		}


		internal int InsertDisk
		{
			get { return maxCount; }
			set { maxCount = value; }
		}

 
		internal void SplitRegistry(PdfPage page, PdfRenderList renderList)
		{
			// An existing page keeps its entry; only the list and the timestamp change, so no
			// eviction happens.
			if (this.entries.ContainsKey(page))
			{
				var paneProvider = this.entries[page];
				paneProvider.renderList = renderList;
				paneProvider.lastAccess = System.DateTime.Now.Ticks;
			}
			else
			{
				var paneProvider = new PaneProvider(renderList);
				paneProvider.lastAccess = System.DateTime.Now.Ticks;

				this.entries[page] = paneProvider;

				// Only adding a new page can exceed the limit, and the newest entry is never the
				// one evicted.
				if (this.entries.Count > this.maxCount)
				{
					var oldestTicks = long.MaxValue;
					PdfPage key = null;

					Dictionary<PdfPage, PaneProvider>.Enumerator enumerator;

					using (enumerator = this.entries.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							var keyValue = enumerator.Current;

							if (keyValue.Value.lastAccess < oldestTicks)
							{
								oldestTicks = keyValue.Value.lastAccess;
								key = keyValue.Key;
							}
						}
					}

					if (key != null)
						this.entries.Remove(key);
				}
			}
		}


		/// <summary>
		/// A hit refreshes the timestamp, so pages read recently survive eviction; a miss returns
		/// null.
		/// </summary>
		internal PdfRenderList SearchAspect(PdfPage page)
		{
			PdfRenderList pdfRenderList = null;

			if (entries.ContainsKey(page))
			{
				var paneProvider = entries[page];
				paneProvider.lastAccess = System.DateTime.Now.Ticks;

				pdfRenderList = paneProvider.renderList;
			}

			return pdfRenderList;
		}


		internal void HideSymbol(PdfPage page)
		{
			if (entries.ContainsKey(page))
				entries.Remove(page);
		}


		/// <summary>
		/// Forgets every cached render list.
		/// </summary>
		internal void DetachProcess()
		{
			entries.Clear();
		}


		private class PaneProvider
		{
			internal PaneProvider(PdfRenderList renderList)
			{
				this.renderList = renderList;
			}

			internal PdfRenderList renderList;

			internal long lastAccess;
		}

		private int maxCount;

		private Dictionary<PdfPage, PaneProvider> entries;
	}

	#endregion
}
