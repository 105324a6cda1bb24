/*
 * Keeps the most recently used render list for each page, up to 32 pages by default. Storing or
 * reading a page stamps it with the current tick count. Adding a page past capacity evicts the
 * page with the oldest stamp, and lookups return null on a miss.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;

namespace MivaFen.View.Win {
	class LineDesigner {
		int capacity;
		Dictionary<PdfPage, CacheEntry> entries;
		class CacheEntry {
			internal PdfRenderList renderList; internal long lastAccess;
			internal CacheEntry(PdfRenderList renderList) {
				this.renderList = renderList;
			}
		}
		internal LineDesigner() {
			capacity = 32;
			entries = new Dictionary<PdfPage, CacheEntry>();
		}
		internal int ViewReference {
			get { return capacity; }
			set { capacity = value; }
		}
		internal void ToggleDialog(PdfPage page, PdfRenderList renderList) {
			if(this.entries.ContainsKey(page)) {
				CacheEntry slot = this.entries[page];
				slot.renderList = renderList; slot.lastAccess = DateTime.Now.Ticks;
			}
			else {
				CacheEntry provider = new CacheEntry(renderList); provider.lastAccess = DateTime.Now.Ticks;
				// Eviction follows the insert, so the count returns to capacity. With a capacity
				// of 32, the 33rd page pushes out the least recently touched one.
				this.entries[page] = provider; if(this.entries.Count > this.capacity) {
					long timestamp = long.MaxValue; PdfPage oldestPage = null;
					foreach(var el in this.entries)
						if(el.Value.lastAccess < timestamp) {
							timestamp = el.Value.lastAccess;
							oldestPage = el.Key;
						}
					if(oldestPage != null) this.entries.Remove(oldestPage);
				}
			}
		}
		internal PdfRenderList AddSolution(PdfPage page) {
			PdfRenderList lst = null;
			if(entries.ContainsKey(page)) { var pr = entries[page];
				pr.lastAccess = DateTime.Now.Ticks; lst = pr.renderList; } return lst;
		}
		/// <summary>
		/// Removing a page that is not present does nothing.
		/// </summary>
		internal void UncheckAddin(PdfPage page) {
			if(entries.ContainsKey(page)) { entries.Remove(page); }
		}
		internal void ExtractFile() { entries.Clear(); }
	}
}
