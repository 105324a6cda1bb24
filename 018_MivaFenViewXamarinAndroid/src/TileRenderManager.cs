/*
 * Coordinates tile rendering for a view: it serves cached bitmaps and starts at most one
 * background job per tile key. Jobs run on the thread pool and post back through the view's
 * ViewGroup context to OnTileRendered. OnTileRendered moves finished bitmaps into the cache and
 * hands them to the view. When the last job finishes, it calls the view's AttachLine and purges
 * cached bitmaps from other zooms. The cancel methods only flag jobs; entries leave renderJobs in
 * OnTileRendered.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileRenderManager
    {
        private PdfCoreView view;
        private TileBitmapCache bitmapCache;
        private Dictionary<int, TileRenderJob> renderJobs;
        private IGraphicRendererFactory rendererFactory;

        internal TileRenderManager(PdfCoreView view)
        {
            this.view = view;
            this.bitmapCache = new TileBitmapCache();
            this.renderJobs = new Dictionary<int, TileRenderJob>();
        }

        internal TileBitmapCache BitmapCache
        {
            get { return this.bitmapCache; }
        }

        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get { return this.rendererFactory; }
            set { this.rendererFactory = value; }
        }

        /// <summary>
        /// Jobs whose tile key is missing from visibleTiles are flagged. Cancel does not change
        /// renderJobs, so enumerating it here is allowed.
        /// </summary>
        internal void CancelHiddenTiles(Dictionary<int, Tile> visibleTiles)
        {
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
            {
                if (visibleTiles.ContainsKey(pair.Key) == false)
                    (pair.Value).Cancel();
            }
        }

        /// <summary>
        /// Defaults to starting a render when needed and accepting a bitmap at any zoom, so an
        /// older image can stand in meanwhile.
        /// </summary>
        internal TileBitmap GetTileBitmap(Tile tile, double zoom)
        {
            return this.GetTileBitmap(tile, zoom, true, true);
        }

        internal TileBitmap GetTileBitmap(Tile tile, double zoom, bool startRendering, bool anyZoom)
        {
            TileBitmap bitmapItem = this.bitmapCache.Get(tile.Key, zoom, anyZoom);

            // A render starts when nothing is cached or the cached zoom differs from the view's
            // TestDomain value. The render list comes from the document's DisconnectDatabase, and
            // a null list starts nothing.
            if (startRendering == true && (bitmapItem == null || bitmapItem.zoom != this.view.TestDomain))
            {
                PdfRenderList pdfRenderList = this.view.Document.DisconnectDatabase(this.view, tile.Layout.page.Page);
                if (pdfRenderList != null)
                    RenderTile(tile, pdfRenderList);
            }

            return bitmapItem;
        }

        internal void RenderTile(Tile tile, PdfRenderList renderList)
        {
            double zoom = this.view.TestDomain;
            TileBitmap bitmapItem = this.bitmapCache.Get(tile.Key, zoom, true);

            if (bitmapItem == null || bitmapItem.zoom != zoom)
            {
                if (this.renderJobs.ContainsKey(tile.Key) == true)
                {
                    TileRenderJob job = this.renderJobs[tile.Key];

                    // A running job at an old zoom is cancelled and replaced. A job already at
                    // this zoom is left alone, so repeated requests queue only one render.
                    if (job.TileBitmap.zoom != zoom)
                    {
                        job.Cancel();
                        this.renderJobs.Remove(tile.Key);
                    }
                }
                
                if (this.renderJobs.ContainsKey(tile.Key) == false)
                {
                    object[] data = new object[] { this.rendererFactory };
                    bitmapItem = new TileBitmap(tile);
                    // One int per pixel, e.g. 512 * 512 = 262144 for a full tile.
                    bitmapItem.Pixels = new int[(tile.right - tile.left) * (tile.bottom - tile.top)];
                    bitmapItem.zoom = zoom;
                    // Passing the renderer factory here turns on the red and blue swap in
                    // TileBitmap whenever a factory is set.
                    bitmapItem.Initialize(data);

                    TileRenderJob job = new TileRenderJob(bitmapItem, zoom * this.view.Dpi / 72, this.view.ViewGroup, this.view.ShowSelection);

                    if (this.rendererFactory != null)
                        job.GraphicRenderer = this.rendererFactory.CreateRenderer();

                    this.renderJobs[tile.Key] = job;
                    job.Completed += OnTileRendered;
                    ThreadPool.QueueUserWorkItem(job.Render, renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's context because of the Post in TileRenderJob.Render.
        /// </summary>
        private void OnTileRendered(object state)
        {
            TileRenderJob job = (TileRenderJob)state;
            job.Completed -= OnTileRendered;
            TileRenderJob current;
            // Removes the entry only if it is still this job, since a replacement job for the same
            // key may already be registered after a cancel.
            if (this.renderJobs.TryGetValue(job.TileBitmap.tile.Key, out current) == true && current == job)
                this.renderJobs.Remove(job.TileBitmap.tile.Key);

            if (job.cancelled == false)
            {
                this.bitmapCache.Add(job.TileBitmap);
                this.view.ReduceNode(job.TileBitmap);
            }
            else
            {
                // A cancelled job's bitmap is owned by nobody else, so it is disposed here.
                job.TileBitmap.Dispose();
            }

            job.TileBitmap = null;

            // Once no jobs remain, the view is told and bitmaps from earlier zooms are dropped.
            if (this.renderJobs.Count == 0)
            {
                this.view.AttachLine();
                this.bitmapCache.RemoveOtherZooms(this.view.TestDomain);
            }
        }

        /// <summary>
        /// Flags every job whose tile belongs to the given page index.
        /// </summary>
        internal void CancelPage(int pageIndex)
        {
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
            {
                if (pair.Value.TileBitmap.tile.PageIndex == pageIndex)
                    (pair.Value).Cancel();
            }
        }

        internal void CancelAll()
        {
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
                (pair.Value).Cancel();
        }

        /// <summary>
        /// Removes the cached bitmap without disposing it.
        /// </summary>
        internal void RemoveTile(Tile tile)
        {
            this.bitmapCache.Remove(tile);
        }

        internal void ClearCache()
        {
            bitmapCache.Clear();
        }
    }
}
