/*
 * Coordinates tile rendering for a PdfCoreView. It looks tiles up in RenderTileCache and keeps at
 * most one TileRenderExecutor per tile key on the thread pool. When an executor completes, the
 * callback is posted through the view's context; finished tiles move into the cache and the view
 * is notified. Once no executor remains, it calls ReduceDialog and purges cached tiles of other
 * scales. The executors dictionary is read and written without locking.
 */
using System.Threading;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileRenderManager
    {
        internal TileRenderManager(PdfCoreView pdfCoreView)
        {
            this.coreView = pdfCoreView; this.tileCache = new RenderTileCache(); this.executors = new System.Collections.Generic.Dictionary<int, MivaFen.View.Xamarin.Android.TileRenderExecutor>();
        }

        private PdfCoreView coreView;
        private MivaFen.View.Xamarin.Android.RenderTileCache tileCache;
        private System.Collections.Generic.Dictionary<int, MivaFen.View.Xamarin.Android.TileRenderExecutor> executors;
        private MivaFen.Rendering.Core.IGraphicRendererFactory graphicRendererFactory;

        internal MivaFen.View.Xamarin.Android.RenderTileCache TileCache
        {
            get
            {
                return tileCache;
            }
        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory GraphicRendererFactory
        {
            get
            {
                return graphicRendererFactory;
            }

            set
            {
                graphicRendererFactory = value;
            }
        }

        internal void CancelHiddenTiles(System.Collections.Generic.Dictionary<int, MivaFen.View.Xamarin.Android.TilePosition> newDisplayRenderListTiles)
        {
            // Cancelling only sets flags. Entries stay in executors until OnTileRendered removes
            // them, so this loop does not modify the dictionary it enumerates.
            foreach (System.Collections.Generic.KeyValuePair<int, MivaFen.View.Xamarin.Android.TileRenderExecutor> renderListTileExecutors in this.executors) { if (!newDisplayRenderListTiles.ContainsKey(renderListTileExecutors.Key)) { renderListTileExecutors.Value.Cancel(); } }
        }

        internal MivaFen.View.Xamarin.Android.RenderTile GetTile(MivaFen.View.Xamarin.Android.TilePosition tilePosition, double zoomFactor)
        {
            return this.GetTile(tilePosition, zoomFactor, true, true);
        }

        internal MivaFen.View.Xamarin.Android.RenderTile GetTile(MivaFen.View.Xamarin.Android.TilePosition tilePosition, double zoomFactor, bool createRenderList, bool getCachedTile)
        {
            // getCachedTile is passed as ignoreScale, so a tile with a stale scale can still be
            // returned for display. If createRenderList is set and the tile is missing or its
            // scale differs from RegisterConfig, a render list is fetched through
            // Document.UpdateView and rendering is started. The returned tile may therefore be
            // null or stale.
            MivaFen.View.Xamarin.Android.RenderTile renderTile = this.tileCache.Get(tilePosition.Key, zoomFactor, getCachedTile); if (createRenderList) { if (renderTile == null || renderTile.RenderScale != this.coreView.RegisterConfig) { MivaFen.Rendering.PdfRenderList pdfRenderList = this.coreView.Document.UpdateView(this.coreView, tilePosition.DisplayPosition.VisualPage.Page); if (pdfRenderList != null) { this.StartRendering(tilePosition, pdfRenderList); } } }
            return renderTile;
        }

        internal void StartRendering(MivaFen.View.Xamarin.Android.TilePosition tilePosition, MivaFen.Rendering.PdfRenderList onlyRenderList)
        {
            // The lookup ignores scale, so a stale tile stays cached, and displayable, while its
            // replacement renders.
            double expectedRenderScale = this.coreView.RegisterConfig; MivaFen.View.Xamarin.Android.RenderTile renderTile = this.tileCache.Get(tilePosition.Key, expectedRenderScale, true);
            // If an executor with the expected scale already exists, nothing new starts. An
            // executor with a different scale is cancelled and replaced. The buffer holds width *
            // height ints; for example, a 512 x 300 tile needs 153600. Passing the factory to
            // Initialize enables the red/blue swap whenever a factory is set. The executor gets
            // the scale times Dpi / 72 and the render list as its thread-pool state.
            if (renderTile == null || renderTile.RenderScale != expectedRenderScale) { if (this.executors.ContainsKey(tilePosition.Key)) { MivaFen.View.Xamarin.Android.TileRenderExecutor executor = this.executors[tilePosition.Key]; if (executor.Tile.RenderScale != expectedRenderScale) { executor.Cancel(); bool removed = this.executors.Remove(tilePosition.Key); } } if (!this.executors.ContainsKey(tilePosition.Key)) { object[] paramters = new object[] { this.graphicRendererFactory }; renderTile = new MivaFen.View.Xamarin.Android.RenderTile(tilePosition); renderTile.Pixels = new int[(tilePosition.Right - tilePosition.Left) * (tilePosition.Bottom - tilePosition.Top)]; renderTile.RenderScale = expectedRenderScale; renderTile.Initialize(paramters); MivaFen.View.Xamarin.Android.TileRenderExecutor newExecutor = new MivaFen.View.Xamarin.Android.TileRenderExecutor(renderTile, expectedRenderScale * this.coreView.Dpi / 72.0, this.coreView.TestBuilder, this.coreView.PublishSolution); if (this.graphicRendererFactory != null) { newExecutor.GraphicRenderer = this.graphicRendererFactory.CreateRenderer(); } this.executors[tilePosition.Key] = newExecutor; newExecutor.Completed += this.OnTileRendered; bool queued = System.Threading.ThreadPool.QueueUserWorkItem(newExecutor.Render, onlyRenderList); } }
        }

        private void OnTileRendered(object state)
        {
            // The dictionary entry is removed only if it still maps to this executor, because a
            // cancelled executor may already have been replaced by a newer one under the same key.
            // Uncancelled tiles go into the cache and are handed to RegisterDialog, while
            // cancelled ones release their bitmap.
            MivaFen.View.Xamarin.Android.TileRenderExecutor renderTileExecuter = (MivaFen.View.Xamarin.Android.TileRenderExecutor)state; renderTileExecuter.Completed -= this.OnTileRendered; MivaFen.View.Xamarin.Android.TileRenderExecutor currentExecutor; bool removed = this.executors.TryGetValue(renderTileExecuter.Tile.Position.Key, out currentExecutor) && object.ReferenceEquals(currentExecutor, renderTileExecuter) && this.executors.Remove(renderTileExecuter.Tile.Position.Key); if (!renderTileExecuter.IsCancelled) { this.tileCache.Add(renderTileExecuter.Tile); this.coreView.RegisterDialog(renderTileExecuter.Tile); } else { renderTileExecuter.Tile.ReleaseBitmap(); }
            // The tile reference is cleared so the executor no longer holds it. Stale-scale tiles
            // are purged only after all rendering has finished, so they can fill gaps until then.
            renderTileExecuter.Tile = null; if (this.executors.Count == 0) { this.coreView.ReduceDialog(); this.tileCache.RemoveOtherScales(this.coreView.RegisterConfig); }
        }

        internal void CancelPageTiles(int pageIndex)
        {
            // Like CancelAll, this only flags matching executors. Removal happens later, in
            // OnTileRendered.
            foreach (System.Collections.Generic.KeyValuePair<int, MivaFen.View.Xamarin.Android.TileRenderExecutor> renderTileExecuters in this.executors) { if (renderTileExecuters.Value.Tile.Position.PageIndex == pageIndex) { renderTileExecuters.Value.Cancel(); } }
        }

        internal void CancelAll()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, MivaFen.View.Xamarin.Android.TileRenderExecutor> renderTileExecuters in this.executors) { renderTileExecuters.Value.Cancel(); }
        }

        internal void RemoveTile(MivaFen.View.Xamarin.Android.TilePosition displayTilePosition)
        {
            // Only the cache entry is dropped; the tile's bitmap is not released here, unlike
            // ClearCache.
            this.tileCache.Remove(displayTilePosition);
        }

        internal void ClearCache()
        {
            this.tileCache.Clear();
        }
    }
}
