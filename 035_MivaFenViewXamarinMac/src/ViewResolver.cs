using System;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// For internal use:
	/// Represents current render list cache.
	/// Implements LRU algorithm.
	/// The cache is for read-only purpose only. Not thread-safed for adding operation.
	/// </summary>
	internal class ViewResolver
	{
		/// <summary>
		/// Max cache items.
		/// </summary>
		private int cacheSize;

		/// <summary>
		/// Contains nodes for all pages in cache
		/// </summary>
		private Dictionary<PdfPage, CacheNode> nodes;

		/// <summary>
		/// For internal use:
		/// Initializes new instance of ViewResolver class.
		/// </summary>
		internal ViewResolver()
		{
			cacheSize = 32;
			nodes = new Dictionary<PdfPage, CacheNode>();
		}

		/// <summary>
		/// Get cache size
		/// </summary>
		internal int UpdateSelection
		{ 
			get { return cacheSize; }
			set { cacheSize = value; }
		}

		/// <summary>
		/// Update page render list in cache, if nonexists add new item
		/// </summary>
		/// <param name="page">Page to be updated</param>
		/// <param name="list">Page render list</param>
		internal void IncreaseDevice(PdfPage page, PdfRenderList list)
		{
			DateTime dateTime;
			
			// Updating an existing page refreshes its access time and never changes the entry
			// count, so no eviction is needed.
			if (nodes.ContainsKey(page))
			{
				CacheNode node = nodes[page];
				node.list = list;

				dateTime = DateTime.Now;
				node.date = dateTime.Ticks;

				return;
			}
			
			CacheNode newNode = new CacheNode(list);

			dateTime = DateTime.Now;
			newNode.date = dateTime.Ticks;
			
			// The new entry is added before the size check, so the cache briefly holds cacheSize +
			// 1 entries and the oldest one, which can be the entry just added only if clocks tie,
			// is dropped.
			nodes[page] = newNode;

			//Check for max elements limit
			if(nodes.Count > cacheSize)
			{
				long ticksMin = long.MaxValue;
				PdfPage pageToRemove = null;
				
				// Linear scan for the smallest tick value; with equal ticks the first one met in
				// dictionary order is removed. With cacheSize 32 this scans 33 entries per
				// overflowing add.
				foreach(KeyValuePair<PdfPage, CacheNode> pair in nodes)
				{
					if(pair.Value.date < ticksMin)
					{
						ticksMin = pair.Value.date;
						pageToRemove = pair.Key;
					}
				}
				
				if(pageToRemove != null)
				{
					nodes.Remove(pageToRemove);
				}
			}
		}

		/// <summary>
		/// Checks whether page exists in cache, if does return page list
		/// </summary>
		/// <param name="page">Page to check</param>
		internal MivaFen.Rendering.PdfRenderList CheckNode(PdfPage page)
		{
			MivaFen.Rendering.PdfRenderList list = null;
			
			if (nodes.ContainsKey(page))
			{
				CacheNode node = nodes[page];
				// A lookup counts as a use, so pages read often stay in the cache.
				node.date = DateTime.Now.Ticks;

				list = node.list;
			}
			
			return list;
		}

		/// <summary>
		/// Remove page from cache
		/// </summary>
		/// <param name="page">Page to remove</param>
		internal void OrderMenuItem(PdfPage page)
		{
			if (nodes.ContainsKey(page))
			{
				bool removed = nodes.Remove(page);
			}
		}

		/// <summary>
		/// Clear entire cache
		/// </summary>
		internal void BuildAspect()
		{
			nodes.Clear();
		}

		/// <summary>
		/// Represents nodes kept in cache
		/// </summary>
		private class CacheNode
		{
			/// <summary>
			/// List instance
			/// </summary>
			internal MivaFen.Rendering.PdfRenderList list;
			
			/// <summary>
			/// Last access date
			/// </summary>
			internal long date;
			
			internal CacheNode(MivaFen.Rendering.PdfRenderList list)
			{
				this.list = list;
			}
		}
	}
}
