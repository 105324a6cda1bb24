namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
#if PORTABLE && !WINDOWS_UWP && !WINDOWS_PHONE
#endif
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;

    internal class PageRenderListCache
    {
        #region Private fields
        private int cacheSize;
        private Dictionary<PdfPage, RenderListCacheEntry> pageCache;
        #endregion

        #region Internal properties
        internal int PageCacheSize
        {
            get { return cacheSize; }
            set { cacheSize = value; }
        }
        #endregion

        #region Internal constructors
        internal PageRenderListCache()
        {
            cacheSize = 32;
            pageCache = new Dictionary<PdfPage, RenderListCacheEntry>();
        }
        #endregion

        #region Internal methods
        internal void AddPageRenderList(PdfPage page, PdfRenderList renderList)
        {
            if (pageCache.ContainsKey(page))
            {
                RenderListCacheEntry wrapper = pageCache[page];
                wrapper.renderList = renderList;
                wrapper.creationTicks = DateTime.Now.Ticks;
            }
            else
            {
                RenderListCacheEntry wrapper = new RenderListCacheEntry(renderList);
                wrapper.creationTicks = DateTime.Now.Ticks;
                pageCache[page] = wrapper;
                //prune cache if needed
                if (pageCache.Count > cacheSize)
                {
                    long oldestTicks = Int64.MaxValue;
                    PdfPage oldestKey = null;
                    foreach (KeyValuePair<PdfPage, RenderListCacheEntry> item in pageCache)
                    {
                        if (item.Value.creationTicks < oldestTicks)
                        {
                            oldestTicks = item.Value.creationTicks;
                            oldestKey = item.Key;
                        }
                    }
                    if (oldestKey != null)
                    {
                        pageCache.Remove(oldestKey);
                    }
                }
            }
        }

        internal PdfRenderList GetPageRenderList(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (pageCache.ContainsKey(page))
            {
                RenderListCacheEntry wrapper = pageCache[page];
                wrapper.creationTicks = DateTime.Now.Ticks; //refresh date
                renderList = wrapper.renderList;
            }
            return renderList;
        }

        internal void RemovePageRenderList(PdfPage page)
        {
            if (pageCache.ContainsKey(page))
            {
                pageCache.Remove(page);
            }
        }

        internal void ClearPageRenderListCache()
        {
            pageCache.Clear();
        }
        #endregion

        #region Private classes
        private class RenderListCacheEntry
        {
            #region Internal fields
            internal PdfRenderList renderList;
            internal long creationTicks;
            #endregion

            internal RenderListCacheEntry(PdfRenderList pageRenderList)
            {
                renderList = pageRenderList;
            }
        }
        #endregion
    }
}
