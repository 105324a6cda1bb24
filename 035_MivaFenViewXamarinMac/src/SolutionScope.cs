/*
 * Coordinates section rendering for a view and keeps at most one active renderer per sectionId. It
 * answers section requests from the AssistantConverter cache. For sections that are missing or
 * were rendered at another zoom, it starts a QueueResolver on the thread pool. Completion comes
 * back through the view's SynchronizationContext into RenderComplete, which caches the finished
 * section and asks the view to redraw it, or disposes it if cancelled. When the last renderer
 * finishes, it starts the view's update timer and drops cached sections rendered at other zooms.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class SolutionScope
    {
        private PdfCoreView pdfView;
        private AssistantConverter cache;
        private Dictionary<int, QueueResolver> renderers;
        private IGraphicRendererFactory graphicRendererFactory;

        internal SolutionScope(PdfCoreView pdfView)
        {
            this.pdfView = pdfView;
            this.cache = new AssistantConverter();
            this.renderers = new Dictionary<int, QueueResolver>();
        }

        internal AssistantConverter Cache 
        {
            get
            {
                return this.cache;
            }
        }

        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return this.graphicRendererFactory;
            }
            set
            {
                this.graphicRendererFactory = value;
            }
        }

        /// <summary>
        /// Cancels every active renderer whose sectionId is not a key of requestList; the entries
        /// stay in renderers until their completion arrives.
        /// </summary>
        internal void CancelRendering(Dictionary<int, OptionsStream> requestList)
        {
            foreach (KeyValuePair<int, QueueResolver> renderer in renderers)
            {
                if (!requestList.ContainsKey(renderer.Key))
                {
                    renderer.Value.Cancel();
                }
            }
        }

        internal Activator GetBitmap(OptionsStream tag, double viewZoom)
        {
            // Renders the section if it is missing and accepts a cached entry from any zoom.
            return GetBitmap(tag, viewZoom, true, true);
        }

        /// <summary>
        /// Returns the cached section even when it is stale, so the view can show the old bitmap
        /// while a new render runs; a render starts when nothing is cached or the entry's multiply
        /// differs from the view's current zoom.
        /// </summary>
        internal Activator GetBitmap(OptionsStream tag, double viewZoom, bool renderIfmissing, bool skipZoom)
        {
            Activator cachedBitmap = this.cache.RetrieveFromCache(tag.sectionId, viewZoom, skipZoom);

            if (renderIfmissing)
            {
                if ((cachedBitmap == null) || (cachedBitmap.multiply != this.pdfView.CurrentZoom))
                {
                    // The render list comes from the document for the tile's page; a null list
                    // skips rendering.
                    PdfRenderList list = this.pdfView.Document.ConvertPageToRenderList(this.pdfView, tag.Page.parent.Page);

                    if (list != null)
                    {
                        StartSectionRender(tag, list);
                    }
                }
            }

            return cachedBitmap;
        }

        internal void StartSectionRender(OptionsStream tag, PdfRenderList list)
        {
            double viewZoom = this.pdfView.CurrentZoom;

            // Get cached section from the specified search point.
            Activator cachedBitmap = this.cache.RetrieveFromCache(tag.sectionId, viewZoom, true);

            // Skip rendering if section is cached and the cache is up to date.
            if ((cachedBitmap == null) || (cachedBitmap.multiply != viewZoom))
            {
                // Stop rendering previously setup sections if another rendering operation was scheduled.
                if (renderers.ContainsKey(tag.sectionId))
                {
                    QueueResolver sectionRenderer = renderers[tag.sectionId];

                    // A renderer already running at the same zoom is kept, so repeated requests do
                    // not start duplicates; one running at another zoom is cancelled and replaced.
                    if (sectionRenderer.cacheEntry.multiply != viewZoom)
                    {
                        sectionRenderer.Cancel();
                        bool res = renderers.Remove(tag.sectionId);
                    }
                }

                if (!renderers.ContainsKey(tag.sectionId))
                {
                    object[] parameters = new object[] { this.graphicRendererFactory };

                    cachedBitmap = new Activator(tag);
                    // The int array covers the tile's full pixel area; a 514 by 514 area needs
                    // 264,196 ints.
                    cachedBitmap.ImageBitmap = new int[(tag.areaXmax - tag.areaXmin) * (tag.areaYmax - tag.areaYmin)];
                    cachedBitmap.multiply = viewZoom;
                    cachedBitmap.TransformImage(parameters);

                    // Converts view zoom to device scale by multiplying by Dpi over 72 points per
                    // inch.
                    QueueResolver sectionRenderer = new QueueResolver(cachedBitmap, viewZoom * this.pdfView.Dpi / 72, this.pdfView.ConfirmLayout, this.pdfView.FreeSystem);

                    if (this.graphicRendererFactory != null)
                    {
                        sectionRenderer.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();
                    }

                    // Registered before the work item is queued, so any request arriving in the
                    // meantime sees a renderer and does not start another.
                    renderers[tag.sectionId] = sectionRenderer;
                    sectionRenderer.onSectionRendered += new SendOrPostCallback(RenderComplete);
                    bool res = ThreadPool.QueueUserWorkItem(new WaitCallback(sectionRenderer.StartSectionRender), list);
                }
            }
        }

        void RenderComplete(object state)
        {
            QueueResolver sectionRenderer = (QueueResolver)state;
            sectionRenderer.onSectionRendered -= new SendOrPostCallback(RenderComplete);
            QueueResolver current;
            // Removes the map entry only if it still points at this renderer, which leaves in
            // place a replacement started for the same section after a zoom change.
            bool res = renderers.TryGetValue(sectionRenderer.cacheEntry.tag.sectionId, out current)
                && object.ReferenceEquals(current, sectionRenderer)
                && renderers.Remove(sectionRenderer.cacheEntry.tag.sectionId);

            if (!sectionRenderer.isCanceled)
            {
                cache.AddCache(sectionRenderer.cacheEntry);
                this.pdfView.UpdateSection(sectionRenderer.cacheEntry);
            }
            else
            {
                sectionRenderer.cacheEntry.ClearCache();
            }

            // Clears the reference so this renderer stops holding the section once it has been
            // cached or disposed.
            sectionRenderer.cacheEntry = null;

            if (renderers.Count == 0)
            {
                // Setup the timer to update screen with the latest bitmaps and clear cached bitmaps
                // that don't match to current view zoom.
                this.pdfView.StartViewUpdateTimer();
                this.cache.ClearCache(this.pdfView.CurrentZoom);
            }
        }
        
        /// <summary>
        /// Cancels the renderers whose tile belongs to the given page index; RenderComplete removes
        /// them later.
        /// </summary>
        internal void CancelRendering(int pageId)
        {
            foreach(KeyValuePair<int, QueueResolver> item in renderers)
            {
                if (item.Value.cacheEntry.tag.PageId == pageId)
                {
                    item.Value.Cancel();
                }
            }
        }

        internal void CancelRendering()
        {
            foreach (QueueResolver sectionRenderer in renderers.Values)
            {
                sectionRenderer.Cancel();
            }
        }

        internal void RemoveBitmapFromCache(OptionsStream tag)
        {
            this.cache.RemoveFromCache(tag);
        }

        internal void ClearCache()
        {
            this.cache.ClearCache();
        }
    }
}
