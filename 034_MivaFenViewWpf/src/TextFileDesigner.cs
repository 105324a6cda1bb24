/*
 * Caches render contexts per page. Once the entry count passes a capacity, which starts at 4, it
 * evicts the entry with the oldest access time.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;

namespace MivaFen.View.Wpf
{
	class TextFileDesigner
	{
		int capacity;
		Dictionary<PdfPage, ImageProvider> cache;
		internal TextFileDesigner ()
		{
			capacity = 4;
			cache = new Dictionary<PdfPage, ImageProvider> ();
		}

		internal int NavigateForm {
			get { return capacity; }
			set { capacity = value; }
		}

		/// <summary>
		/// An existing page gets the new context and a fresh timestamp. A new page beyond capacity
		/// evicts the entry with the smallest timestamp. Only one entry is removed per add, so
		/// lowering the capacity takes effect gradually.
		/// </summary>
		internal void ConnectOptions (PdfPage page, TextFileContext context)
		{
			if (this.cache.ContainsKey (page)) {
				var entry = this.cache [page];
				entry.context = context;
				entry.lastAccess = DateTime.Now.Ticks;
			} else {
				var newEntry = new ImageProvider (context);
				newEntry.lastAccess = DateTime.Now.Ticks;
				this.cache [page] = newEntry;
				if (this.cache.Count > this.capacity) {
					long oldest = long.MaxValue;
					PdfPage oldestPage = null;
					foreach (var item in this.cache) {
						if (item.Value.lastAccess < oldest) {
							oldest = item.Value.lastAccess;
							oldestPage = item.Key;
						}
					}

					if (oldestPage != null) {
						this.cache.Remove (oldestPage);
					}
				}
			}
		}

		/// <summary>
		/// A lookup counts as use and refreshes the timestamp. An unknown page returns null.
		/// </summary>
		internal TextFileContext SortBookmark (PdfPage page)
		{
			TextFileContext result = null;
			if (cache.ContainsKey (page)) {
				var entry = cache [page];
				entry.lastAccess = DateTime.Now.Ticks;
				result = entry.context;
			}

			return result;
		}

		internal void ListBitmap (PdfPage page)
		{
			if (cache.ContainsKey (page)) {
				cache.Remove (page);
			}
		}

		/// <summary>
		/// Clears each cached context's annotation lists and text fragments before emptying the
		/// map. Contexts still referenced elsewhere lose that data too.
		/// </summary>
		internal void SearchAspect ()
		{
			foreach (var item in cache) {
				item.Value.context.ListBitmap.Clear ();
				item.Value.context.SearchAspect = null;
			}

			cache.Clear ();
		}

		class ImageProvider
		{
			internal TextFileContext context;
			internal long lastAccess;
			internal ImageProvider (TextFileContext context)
			{
				this.context = context;
			}
		}
	}
}
