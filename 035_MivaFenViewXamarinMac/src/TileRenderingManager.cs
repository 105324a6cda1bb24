/*
 * Coordinates tile rendering for a view. A tile is first looked up in a TileImageCache. A missing
 * tile, or one at the wrong zoom, gets a TileRenderingContext that is queued on the thread pool.
 * Finished renders are posted back through the view's synchronization context, then cached and
 * passed to the view. When the last in-flight render finishes, the view is told to update and
 * cached tiles from other zooms are dropped.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen;
    using MivaFen.Rendering;

    internal class TileRenderingManager
    {
        private PdfCoreView view;

        private TileImageCache tileImageCache;

        /// <summary>
        /// In-flight renders keyed by TileId; an entry leaves when its render completes or when a
        /// render at a new zoom supersedes it.
        /// </summary>
        private Dictionary<int, TileRenderingContext> renderingContexts;

        private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

        internal TileImageCache TileImageCache
        {
            get
            {
                return this.tileImageCache;
            }
        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return this.rendererFactory;
            }
            set
            {
                this.rendererFactory = value;
            }
        }

        internal TileRenderingManager(PdfCoreView view)
        {
            this.view = view;
            this.tileImageCache = new TileImageCache();
            this.renderingContexts = new Dictionary<int, TileRenderingContext>();
        }

        /// <summary>
        /// Cancels renders for tiles whose ids are not in the visible set; cancelled contexts stay
        /// in the dictionary until their completion callback removes them.
        /// </summary>
        internal void CancelInvisibleTileRendering(Dictionary<int, PageTile> visibleTiles)
        {
            foreach (KeyValuePair<int, TileRenderingContext> keyValuePair in this.renderingContexts)
            {
                if (visibleTiles.ContainsKey(keyValuePair.Key))
                {
                    continue;
                }
                keyValuePair.Value.Cancel();
            }
        }

        /// <summary>
        /// Default lookup: starts rendering if needed and accepts a cached image at any zoom, so a
        /// stale image can be shown while the current zoom renders.
        /// </summary>
        internal TileImage GetTileImage(PageTile tile, double zoom)
        {
            return this.GetTileImage(tile, zoom, true, true);
        }

        internal TileImage GetTileImage(PageTile tile, double zoom, bool startRendering, bool acceptAnyZoom)
        {
            TileImage tileImage = this.tileImageCache.GetTileImage(tile.TileId, zoom, acceptAnyZoom);
            // Rendering starts on a miss, or when the image found was rendered at a zoom other
            // than the view's current AllocateCondition.
            if (startRendering && (tileImage == null || tileImage.zoom != (double)this.view.AllocateCondition))
            {
                // The page's render list comes from the document's ClearImage call; if that
                // returns null no render is started and whatever image was found is still
                // returned.
                PdfRenderList pageRenderList = this.view.Document.ClearImage(this.view, tile.PageLayout.visualPage.Page);
                if (pageRenderList != null)
                {
                    this.StartTileRendering(tile, pageRenderList);
                }
            }
            return tileImage;
        }

        internal void StartTileRendering(PageTile tile, PdfRenderList renderList)
        {
            // Zoom is the view's current AllocateCondition; the lookup accepts any zoom so that
            // the check below can compare it.
            double zoom = (double)this.view.AllocateCondition;
            TileImage tileImage = this.tileImageCache.GetTileImage(tile.TileId, zoom, true);
            if (tileImage == null || tileImage.zoom != zoom)
            {
                // An in-flight render at a different zoom is cancelled and forgotten; one at the
                // same zoom is left alone, so the tile is not queued twice.
                if (this.renderingContexts.ContainsKey(tile.TileId))
                {
                    TileRenderingContext item = this.renderingContexts[tile.TileId];
                    if (item.TileImage.zoom != zoom)
                    {
                        item.Cancel();
                        this.renderingContexts.Remove(tile.TileId);
                    }
                }
                if (!this.renderingContexts.ContainsKey(tile.TileId))
                {
                    object[] rendererSettings = new object[] { this.rendererFactory };
                    tileImage = new TileImage(tile);
                    // One int per pixel of the tile's pixel bounds, including any border.
                    tileImage.Pixels = new int[((tile.right - tile.left) * (tile.bottom - tile.top))];
                    tileImage.zoom = zoom;
                    tileImage.SetRendererSettings(rendererSettings);
                    // Resolution converts zoom to device scale with the view's Dpi measured
                    // against 72.
                    TileRenderingContext renderingContext = new TileRenderingContext(tileImage, zoom * (double)this.view.Dpi / (double)72, this.view.HideStream, this.view.HideAspect);
                    if (this.rendererFactory != null)
                    {
                        renderingContext.GraphicRenderer = this.rendererFactory.CreateRenderer();
                    }
                    this.renderingContexts[tile.TileId] = renderingContext;
                    renderingContext.renderingCompleted += new SendOrPostCallback(this.OnTileRendered);
                    // The render list travels as the work item's state; the completion handler is
                    // attached before queuing, so a fast render cannot finish without it.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(renderingContext.RenderTile), renderList);
                }
            }
        }

        /// <summary>
        /// A context is removed from the dictionary only if it is still the one registered for its
        /// tile, because a superseded, cancelled render may finish after a newer one was
        /// registered.
        /// </summary>
        private void OnTileRendered(object state)
        {
            TileRenderingContext renderingContext = (TileRenderingContext)state;
            renderingContext.renderingCompleted -= new SendOrPostCallback(this.OnTileRendered);
            TileRenderingContext currentContext;
            if (this.renderingContexts.TryGetValue(renderingContext.TileImage.tile.TileId, out currentContext) && currentContext == renderingContext)
            {
                this.renderingContexts.Remove(renderingContext.TileImage.tile.TileId);
            }
            // Results of cancelled renders are disposed instead of being cached or shown.
            if (!renderingContext.cancelled)
            {
                this.tileImageCache.AddTileImage(renderingContext.TileImage);
                this.view.QuoteActivator(renderingContext.TileImage);
            }
            else
            {
                renderingContext.TileImage.DisposeImage();
            }
            // Clearing the reference detaches the finished context from its tile image.
            renderingContext.TileImage = null;
            // With nothing left in flight, the view is refreshed and tiles cached at other zooms
            // are discarded.
            if (this.renderingContexts.Count == 0)
            {
                this.view.UpdateGroup();
                this.tileImageCache.RemoveTileImagesForOtherZoom((double)this.view.AllocateCondition);
            }
        }

        /// <summary>
        /// Cancels in-flight renders whose tile belongs to the given page index; the entries are
        /// removed later by OnTileRendered.
        /// </summary>
        internal void CancelPageTileRendering(int pageIndex)
        {
            foreach (KeyValuePair<int, TileRenderingContext> keyValuePair in this.renderingContexts)
            {
                if (keyValuePair.Value.TileImage.tile.PageIndex != pageIndex)
                {
                    continue;
                }
                keyValuePair.Value.Cancel();
            }
        }

        internal void CancelAllTileRendering()
        {
            foreach (TileRenderingContext value in this.renderingContexts.Values)
            {
                value.Cancel();
            }
        }

        /// <summary>
        /// Removes the cached image without disposing it, as TileImageCache.RemoveTileImage does.
        /// </summary>
        internal void RemoveTileImage(PageTile tile)
        {
            this.tileImageCache.RemoveTileImage(tile);
        }

        internal void ClearTileImageCache()
        {
            this.tileImageCache.ClearTileImageCache();
        }
    }
}
