/*
 * Pools finished tiles under their packed key, with a default capacity of 32 and eviction of the
 * oldest-stamped entries, which are disposed on removal. DisablePackage returns tiles to the pool,
 * and AllocateAction takes a matching tile back out when its revision is unchanged. Otherwise
 * AllocateAction hands back the template, marked for rendering. UncheckBookmark flags every pooled
 * tile of one page for rerendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Provides a mechanism for sharing the bitmaps.
    /// </summary>
    internal class MenuInvoker : IDisposable
    {
        private bool disposed = false;
        private int capacity;
        private Dictionary<long, CacheEntry> cache = new Dictionary<long, CacheEntry>();

        internal MenuInvoker()
        {
            capacity = 32;
        }
        internal int CloneSelection
        {
            get { return capacity; }
            set { capacity = value; }
        }
        internal int NavigateMemory
        {
            get { return cache.Count; }
        }
        internal void UnregisterBuilder(List<BookmarkHelper> bitmaps)
        {
            foreach (BookmarkHelper item in bitmaps)
            {
                DisablePackage(item);
            }
        }
        internal void DisablePackage(BookmarkHelper bitmapToCache)
        {
            // Tiles marked in use belong to a running request, and disposed ones have no bitmap,
            // so neither kind is pooled.
            if (bitmapToCache.UpdateMethod || bitmapToCache.InsertStore)
            {
                return;
            }
            CacheEntry previous;
            // A different tile under the same key is disposed before being replaced. This includes
            // a stale tile that AllocateAction left pooled after a revision change.
            if (this.cache.TryGetValue(bitmapToCache.CloneLine, out previous) && previous.bitmap != bitmapToCache)
            {
                previous.bitmap.Dispose();
            }
            CacheEntry parameter = new CacheEntry(bitmapToCache);
            parameter.ticks = DateTime.Now.Ticks;
            this.cache[bitmapToCache.CloneLine] = parameter;
            if (this.cache.Count <= capacity)
            {
                return;
            }
            // Each pass evicts and disposes the single entry with the smallest ticks.
            while (this.cache.Count > capacity)
            {
                long minTicks = long.MaxValue;
                long minId = 0;
                foreach (KeyValuePair<long, CacheEntry> job in this.cache)
                {
                    if (job.Value.ticks < minTicks)
                    {
                        minTicks = job.Value.ticks;
                        minId = job.Key;
                    }
                }
                // A zero or negative key ends trimming while the pool is still above capacity.
                // Keys with the flag bit set are negative.
                if (minId <= 0)
                {
                    break;
                }
                BookmarkHelper bitmap = this.cache[minId].bitmap;
                bitmap.Dispose();
                cache.Remove(minId);
            }
        }

        internal BookmarkHelper AllocateAction(BookmarkHelper template)
        {
            BookmarkHelper bitmap = null;
            bool resetStoreType = false;
            if (this.cache.ContainsKey(template.CloneLine))
            {
                CacheEntry parameter = this.cache[template.CloneLine];
                parameter.ticks = DateTime.Now.Ticks;
                bitmap = parameter.bitmap;
                // A pooled tile is reused only when its revision equals the template's; otherwise
                // it stays in the pool.
                resetStoreType = bitmap.ShowAspect == template.ShowAspect;
            }
            if (resetStoreType)
            {
                // The reused tile leaves the pool and keeps its current render and in-use flags.
                this.cache.Remove(template.CloneLine);
                return bitmap;
            }
            else
            {
                bitmap = null;
                if (cache.Count < capacity)
                {
                    bitmap = template;
                }
                else
                {
                    if (bitmap == null)
                    {
                        bitmap = template;
                    }
                    else
                    {
                        this.cache.Remove(bitmap.CloneLine);
                        bitmap.OpenStore(template);
                        bitmap.CopyDockingPane(!template.ExtractGroup.SelectPage);
                    }
                }
                // On a miss the template itself is returned, flagged for rendering and in use.
                // DisablePackage will not pool it until TreeNodeSerializer clears these flags.
                bitmap.SearchPlugin = true;
                bitmap.UpdateMethod = true;
                return bitmap;
            }
        }
        internal void UncheckBookmark(int pageIndex)
        {
            foreach (KeyValuePair<long, CacheEntry> item in cache)
            {
                // UnregisterBitmap is the page field of the key, so every tile of that page is
                // flagged. The tiles stay pooled, and AllocateAction returns them still flagged.
                if (item.Value.bitmap.UnregisterBitmap == pageIndex)
                {
                    item.Value.bitmap.SearchPlugin = true;
                }
            }
        }
        internal void ListMenu()
        {
            foreach (KeyValuePair<long, CacheEntry> item in cache)
            {
                // Disposes every pooled tile before emptying the dictionary.
                item.Value.bitmap.Dispose();
            }
            cache.Clear();
        }
        protected virtual void BatchBuildTemplate(bool disposing)
        {
            if (!this.disposed)
            {
                this.ListMenu();
                this.disposed = true;
            }
        }
        public void Dispose()
        {
            this.BatchBuildTemplate(true);

            GC.SuppressFinalize(this);
        }
        private class CacheEntry
        {
            internal BookmarkHelper bitmap;
            internal long ticks;

            internal CacheEntry(BookmarkHelper bitmap)
            {
                this.bitmap = bitmap;
            }
            public override string ToString()
            {
                return bitmap.ToString();
            }
        }
    }
}
