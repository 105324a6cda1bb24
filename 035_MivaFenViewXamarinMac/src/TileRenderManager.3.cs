using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Manages rendering and caching of tiles.
    /// </summary>
    internal class TileRenderManager
    {
        private PdfCoreView owner;
        private RenderedTileCache cache;
        private Dictionary<int, TileRenderJob> renderJobs;
        private IGraphicRendererFactory rendererFactory;

        /// <summary>
        /// Initializes a new instance of the TileRenderManager class.
        /// </summary>
        /// <param name="owner">PdfCoreView.</param>
        internal TileRenderManager(PdfCoreView owner)
        {
            this.owner = owner;
            this.cache = new RenderedTileCache();
            this.renderJobs = new Dictionary<int, TileRenderJob>();
        }

        /// <summary>
        /// Gets rendered tile cache.
        /// </summary>
        internal RenderedTileCache Cache
        {
            get
            {
                return this.cache;
            }
        }

        /// <summary>
        /// Gets or sets graphic renderer factory.
        /// </summary>
        internal IGraphicRendererFactory RendererFactory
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

        /// <summary>
        /// Cancels rendering of tiles which are not in the specified collection.
        /// </summary>
        /// <param name="tilesToRender">Tiles.</param>
        internal void CancelOtherRenderings(Dictionary<int, Tile> tilesToRender)
        {
            // Jobs are only flagged here; they leave the dictionary when their completion is
            // posted.
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
            {
                if (!tilesToRender.ContainsKey(pair.Key))
                {
                    pair.Value.Cancel();
                }
            }
        }

        /// <summary>
        /// Returns rendered tile or null if it is not cached.
        /// </summary>
        /// <param name="tile">Tile.</param>
        /// <param name="zoomFactor">Zoom factor.</param>
        /// <returns>Rendered tile.</returns>
        internal RenderedTile GetTile(Tile tile, double zoomFactor)
        {
            return this.GetTile(tile, zoomFactor, true, true);
        }

        /// <summary>
        /// May return a tile at an older zoom while a render at the current zoom is started in the
        /// background.
        /// </summary>
        internal RenderedTile GetTile(Tile tile, double zoomFactor, bool renderIfMissing, bool ignoreZoomFactor)
        {
            RenderedTile renderedTile = this.cache.Get(tile.Key, zoomFactor, ignoreZoomFactor);
            if (renderIfMissing)
            {
                if (null == renderedTile || renderedTile.zoomFactor != this.owner.AttachNetwork)
                {
                    PdfRenderList renderList = this.owner.Document.CleanEditor(this.owner, tile.SearchArea.pageVisual.Page);
                    if (null != renderList)
                    {
                        this.RenderTile(tile, renderList);
                    }
                }
            }

            return renderedTile;
        }

        /// <summary>
        /// Renders the tile in the background and caches it.
        /// </summary>
        /// <param name="tile">Tile.</param>
        /// <param name="renderList">PdfRenderList.</param>
        internal void RenderTile(Tile tile, PdfRenderList renderList)
        {
            double zoomFactor = this.owner.AttachNetwork;
            RenderedTile renderedTile = this.cache.Get(tile.Key, zoomFactor, true);
            // A cached tile at the current zoom makes this call do nothing.
            if (null == renderedTile || renderedTile.zoomFactor != zoomFactor)
            {
                if (this.renderJobs.ContainsKey(tile.Key))
                {
                    TileRenderJob runningJob = this.renderJobs[tile.Key];
                    // A running job at the same zoom is kept. A job at another zoom is canceled
                    // and replaced. The canceled job still posts its completion later.
                    if (runningJob.RenderedTile.zoomFactor != zoomFactor)
                    {
                        runningJob.Cancel();
                        this.renderJobs.Remove(tile.Key);
                    }
                }

                if (!this.renderJobs.ContainsKey(tile.Key))
                {
                    object[] args = new object[] { this.rendererFactory };
                    renderedTile = new RenderedTile(tile);
                    // The buffer holds the full tile size, including any padding border.
                    renderedTile.PixelData = new int[(tile.right - tile.left) * (tile.bottom - tile.top)];
                    renderedTile.zoomFactor = zoomFactor;
                    renderedTile.Initialize(args);

                    // Example: zoom 100 at 144 dpi gives 200, which the job divides by 100 to get
                    // a scale of 2.0.
                    TileRenderJob job = new TileRenderJob(renderedTile, (zoomFactor * this.owner.Dpi) / 72, this.owner.ListDomain, this.owner.NavigateTreeNode);
                    if (null != this.rendererFactory)
                    {
                        job.GraphicRenderer = this.rendererFactory.CreateRenderer();
                    }
                    // The job is registered before queuing, so a repeat call for the same key sees
                    // it as running.
                    this.renderJobs[tile.Key] = job;
                    job.completed += new SendOrPostCallback(this.OnRenderCompleted);
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(job.Render), renderList);
                }
            }
        }

        /// <summary>
        /// Caches the rendered tile and notifies the view.
        /// </summary>
        /// <param name="userState">Render job.</param>
        private void OnRenderCompleted(object userState)
        {
            TileRenderJob job = (TileRenderJob)userState;
            job.completed -= new SendOrPostCallback(this.OnRenderCompleted);
            // Removed only if still registered, so a completion from a job that was replaced under
            // the same key leaves the newer job in place.
            TileRenderJob registeredJob;
            if (this.renderJobs.TryGetValue(job.RenderedTile.tile.Key, out registeredJob) && registeredJob == job)
            {
                this.renderJobs.Remove(job.RenderedTile.tile.Key);
            }
            if (!(job.isCanceled))
            {
                this.cache.Add(job.RenderedTile);
                this.owner.ExtractConfig(job.RenderedTile);
            }
            else
            {
                job.RenderedTile.Clear();
            }

            job.RenderedTile = null;

            // When the last job finishes, the owner is notified and tiles at other zooms are
            // evicted.
            if (this.renderJobs.Count == 0)
            {
                this.owner.SplitSymbol();
                this.cache.RemoveOtherZoomFactors(this.owner.AttachNetwork);
            }
        }

        /// <summary>
        /// Cancels rendering of the tiles of the specified page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        internal void CancelPageRendering(int pageIndex)
        {
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
            {
                if (pair.Value.RenderedTile.tile.PageIndex == pageIndex)
                {
                    pair.Value.Cancel();
                }
            }
        }

        /// <summary>
        /// Cancels rendering of all tiles.
        /// </summary>
        internal void CancelAllRenderings()
        {
            foreach (KeyValuePair<int, TileRenderJob> pair in this.renderJobs)
            {
                    pair.Value.Cancel();
            }
        }

        /// <summary>
        /// Removes tile from the cache.
        /// </summary>
        /// <param name="tile">Tile.</param>
        internal void RemoveTile(Tile tile)
        {
            this.cache.Remove(tile);
        }

        /// <summary>
        /// Removes cached images.
        /// </summary>
        internal void Clear()
        {
            this.cache.Clear();
        }
    }
}
