/*
 * Caches a render list per PDF page, keeping at most CheckNode entries, 32 by default. Each store
 * and each hit records the current clock ticks, and adding a page beyond the limit evicts the
 * entry with the oldest ticks, so the least recently used page goes first.
 */
using MivaFen.Rendering;
using System;
using System.Collections.Generic;
using ObjCRuntime;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PathTable
	{
		internal PathTable()
		{
			CheckNode = 32;
			PageCache = new Dictionary<PdfPage, AssistantSet>();
		}

		#region also internal
		internal int CheckNode { get; set; }
		#endregion

		/// <summary>
		/// Replacing an existing page never evicts; only a new key can push the count over the
		/// limit, and then a single entry is removed, so lowering CheckNode shrinks the cache by
		/// only one entry per insert.
		/// </summary>
		internal void CheckResource(PdfPage key, PdfRenderList renderers)
		{
            if(PageCache.ContainsKey(key))
            {
                AssistantSet tableSet = PageCache[key];
                tableSet.Data = renderers;
                tableSet.CacheTicks = DateTime.Now.Ticks;
            }
            else
            {
                AssistantSet set = new AssistantSet(renderers);
                set.CacheTicks = DateTime.Now.Ticks;
                PageCache[key] = set;

                if(PageCache.Count > CheckNode)
                {
                    long count = long.MaxValue;
                    PdfPage remove_key = null;

                    //we need to remove cached pages with small ticks.
                    foreach (KeyValuePair<PdfPage, AssistantSet> item in PageCache)
                    {
                        // Strict comparison keeps the first of several entries with equal oldest
                        // ticks.
                        if (item.Value.CacheTicks < count)
                        {
                            count = item.Value.CacheTicks;
                            remove_key = item.Key;
                        }
                    }

                    if (remove_key != null)
                    {
                        PageCache.Remove(remove_key);
                    }
                }
            }
		}

        /// <summary>
        /// Returns null on a miss; a hit refreshes the entry's ticks, so it survives eviction
        /// longer.
        /// </summary>
        internal PdfRenderList NavigateStub(PdfPage key)
        {
            PdfRenderList renderers = null;

            if (PageCache.ContainsKey(key))
            {
                AssistantSet set = PageCache[key];
                set.CacheTicks = DateTime.Now.Ticks;
                renderers = set.Data;
            }

            return renderers;
        }

        internal void RebuildVector(PdfPage key)
        {
            if (PageCache.ContainsKey(key))
            {
                PageCache.Remove(key);
            }
        }

        internal void SaveDrive()
        {
            PageCache.Clear();
        }

        #region also private
        private class AssistantSet
        {
            public PdfRenderList Data { get; set; }
            public long CacheTicks { get; set; }

            public AssistantSet(PdfRenderList data)
            {
                Data = data;
            }
        }
        private Dictionary<PdfPage, AssistantSet> PageCache { get; set; }
        #endregion
    }
}
