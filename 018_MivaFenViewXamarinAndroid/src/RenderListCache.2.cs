/*
 * Keeps one render list per page, bounded by a least-recently-used policy. Add and Get stamp each
 * entry with the current DateTime ticks. When adding a new page pushes the count above MaxItems,
 * the entry with the oldest stamp is dropped. The dictionary is accessed without any locking.
 */
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    internal class RenderListCache
    {
        /// <summary>
        /// Lowering the limit evicts nothing right away; each later Add of a new page removes only
        /// one entry.
        /// </summary>
        internal int MaxItems
        {
            get
            {
                return this.maxItems;
            }

            set
            {
                maxItems = value;
            }
        }

        internal RenderListCache()
        {
            this.maxItems = 32; this.items = new System.Collections.Generic.Dictionary<MivaFen.PdfPage, RenderListCache.RenderListQueueItem>();
        }

        internal void Add(MivaFen.PdfPage page, MivaFen.Rendering.PdfRenderList renderList)
        {
            // Replacing an existing page's list only refreshes its stamp and never evicts. Example
            // with MaxItems 32: adding a 33rd distinct page briefly gives 33 entries. The scan
            // then removes the single oldest entry, leaving 32.
            System.DateTime ticks; if (this.items.ContainsKey(page)) { RenderListCache.RenderListQueueItem renderListQueueItem = this.items[page]; renderListQueueItem.RenderList = renderList; ticks = System.DateTime.Now; renderListQueueItem.LastAccessTicks = ticks.Ticks; } else
            { RenderListCache.RenderListQueueItem renderListQueueItem = new RenderListCache.RenderListQueueItem(renderList); ticks = System.DateTime.Now; renderListQueueItem.LastAccessTicks = ticks.Ticks; this.items[page] = renderListQueueItem; if (this.items.Count > this.maxItems) { long minTicks = long.MaxValue; MivaFen.PdfPage minKey = null; foreach (System.Collections.Generic.KeyValuePair<MivaFen.PdfPage, RenderListCache.RenderListQueueItem> queueItems in this.items) { if (queueItems.Value.LastAccessTicks < minTicks) { minTicks = queueItems.Value.LastAccessTicks; minKey = queueItems.Key; } } if (minKey != null) { bool removed = this.items.Remove(minKey); } } }
        }

        internal MivaFen.Rendering.PdfRenderList Get(MivaFen.PdfPage page)
        {
            // A miss returns null. A hit refreshes the stamp, which protects that entry from the
            // next eviction.
            MivaFen.Rendering.PdfRenderList renderList = null; if (this.items.ContainsKey(page)) { RenderListCache.RenderListQueueItem renderListQueueItem = this.items[page]; renderListQueueItem.LastAccessTicks = System.DateTime.Now.Ticks; renderList = renderListQueueItem.RenderList; }
            return renderList;
        }

        internal void Remove(MivaFen.PdfPage page)
        {
            if (this.items.ContainsKey(page)) { bool removed = this.items.Remove(page); }
        }

        internal void Clear()
        {
            this.items.Clear();
        }

        private int maxItems;
        private System.Collections.Generic.Dictionary<MivaFen.PdfPage, RenderListCache.RenderListQueueItem> items;

        /// <summary>
        /// Pairs a render list with the tick stamp of its last Add or Get.
        /// </summary>
        private class RenderListQueueItem
        {
            internal RenderListQueueItem(MivaFen.Rendering.PdfRenderList renderList)
            {
                this.RenderList = renderList;
            }

            internal MivaFen.Rendering.PdfRenderList RenderList;
            internal long LastAccessTicks;
        }
    }
}
