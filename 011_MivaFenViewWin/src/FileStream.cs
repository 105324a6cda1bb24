/*
 * Caches render results per page, keeping at most RegisterClient entries (4 by default) and
 * evicting the least recently used one. Both storing and lookup refresh an entry's DateTime.Now
 * tick stamp, which the eviction scan compares. GenerateToolbar empties the cache after releasing
 * each entry's annotation lists and text fragments.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

using Point = System.Drawing.Point;

namespace MivaFen.View.Win
{
	internal class FileStream
	{
		private int capacity;
		private Dictionary<PdfPage, CacheEntry> cache;

		internal FileStream()
		{
			this.capacity = 4;
			this.cache = new Dictionary<PdfPage, CacheEntry>();
		}

		#region Internal properties

		internal int RegisterClient
		{
			get
			{
				return this.capacity;
			}
			set
			{
				this.capacity = value;
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// A known page keeps its entry and only swaps in the new data. A new page is added first;
		/// if Count then exceeds capacity, the one entry with the smallest tick stamp is removed,
		/// so with capacity 4 a fifth page evicts the least recently touched one. Only one entry
		/// goes per call, so lowering the capacity shrinks the cache gradually.
		/// </summary>
		internal void OrderDockingPane(PdfPage page, DeviceDictionary data)
		{
			if (this.cache.ContainsKey(page))
			{
				CacheEntry pageData = this.cache[page];
				pageData.data = data;
				pageData.lastAccessTicks = DateTime.Now.Ticks;
				return;
			}

			CacheEntry newData = new CacheEntry(data);
			newData.lastAccessTicks = DateTime.Now.Ticks;
			this.cache[page] = newData;

			if (this.cache.Count > this.capacity)
			{
				long oldestTicks = long.MaxValue;
				PdfPage oldestPage = null;

				foreach (KeyValuePair<PdfPage, CacheEntry> kvp in this.cache)
				{
					if (kvp.Value.lastAccessTicks < oldestTicks)
					{
						oldestTicks = kvp.Value.lastAccessTicks;
						oldestPage = kvp.Key;
					}
				}

				if (oldestPage != null)
				{
					bool removed = this.cache.Remove(oldestPage);
				}
			}
		}



		/// <summary>
		/// Returns null for an unknown page. A hit counts as a use and refreshes the stamp.
		/// </summary>
		internal DeviceDictionary SelectSolution(PdfPage page)
		{
			DeviceDictionary result = null;

			if (this.cache.ContainsKey(page))
			{
				CacheEntry pageData = this.cache[page];
				pageData.lastAccessTicks = DateTime.Now.Ticks;
				result = pageData.data;
			}

			return result;
		}



		internal void DisconnectMemory(PdfPage page)
		{
			if (this.cache.ContainsKey(page))
			{
				bool removed = this.cache.Remove(page);
			}
		}



		/// <summary>
		/// Page render lists are left untouched; only annotation lists and text fragments are
		/// released before the entries are dropped.
		/// </summary>
		internal void GenerateToolbar()
		{
			foreach (KeyValuePair<PdfPage, CacheEntry> kvp in this.cache)
			{
				kvp.Value.data.DisconnectMemory.Clear();
				kvp.Value.data.GenerateToolbar = null;
			}

			this.cache.Clear();
		}

		#endregion

		#region Helper classes

		private class CacheEntry
		{
			internal DeviceDictionary data;
			internal long lastAccessTicks;

			internal CacheEntry(DeviceDictionary data)
			{
				this.data = data;
			}
		}

		#endregion
	}
}
