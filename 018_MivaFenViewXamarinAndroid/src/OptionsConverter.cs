/*
 * Caches converted render lists per page, up to Count entries (32 by default). Each add or lookup
 * stamps the entry with the current time. Adding a new page past the cap evicts the entry with the
 * oldest stamp, so the least recently used page is dropped.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android {

	internal class OptionsConverter {
		class PathQueue {
			internal PdfRenderList _list;
			internal long _ticks;
			internal PathQueue(PdfRenderList list) {
				_list = list;
			}
		}

		private int _count;
		private Dictionary<PdfPage, PathQueue> _dictionary;

		internal OptionsConverter() {
			_count = 32;
			_dictionary = new Dictionary<PdfPage, PathQueue>();
		}

		internal int Count { get { return _count; } set { _count = value; } }

		internal void AddConverted(PdfPage page, PdfRenderList list) {

			if (_dictionary.ContainsKey(page)) {
				PathQueue pq = _dictionary[page];
				pq._list = list;
				pq._ticks = DateTime.Now.Ticks;
			}
			else {
				PathQueue pq = new PathQueue(list);
				pq._ticks = DateTime.Now.Ticks;
				_dictionary[page] = pq;
				// Removes only one entry per new page, so lowering Count later does not shrink the
				// cache. Example: with Count 32, adding a 33rd page drops the entry with the
				// smallest _ticks.
				if (_dictionary.Count > _count) {
					long ticks = long.MaxValue;
					PdfPage removePage = null;
					foreach (KeyValuePair<PdfPage, PathQueue> kvp in _dictionary) {
						if (kvp.Value._ticks < ticks) {
							ticks = kvp.Value._ticks;
							removePage = kvp.Key;
						}
					}
					if (removePage != null)
						_dictionary.Remove(removePage);
				}
			}
		}

		internal PdfRenderList GetConverted(PdfPage page) {

			PdfRenderList pdfPage = null;
			if (_dictionary.ContainsKey(page)) {
				PathQueue pq = _dictionary[page];
				pq._ticks = DateTime.Now.Ticks;
				pdfPage = pq._list;
			}
			return pdfPage;
		}

		internal void RemoveConverted(PdfPage page) {

			if (_dictionary.ContainsKey(page)) {
				_dictionary.Remove(page);
			}
		}

		internal void Clear() {
			_dictionary.Clear();
		}		
	}
}
