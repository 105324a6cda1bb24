/*
 * Coordinates tile rendering for a view. It looks tiles up in a TileImageCache, runs at most one
 * TileRenderJob per tile key on the thread pool, and files finished images into the cache.
 * Finished jobs return on the view's synchronization context through OnTileRendered, which removes
 * the job, caches or releases the image and notifies the view. The jobs dictionary has no locks
 * and is changed both by RenderTile and by OnTileRendered.
 */
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    class TileRenderManager
    {
        private PdfCoreView view;
        private TileImageCache tileCache;
        /// <summary>
        /// At most one pending job per tile key.
        /// </summary>
        private Dictionary<int, TileRenderJob> jobs;
        private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

        internal TileRenderManager(PdfCoreView view)
        {
            this.view = view;
            tileCache = new TileImageCache();
            jobs = new Dictionary<int, TileRenderJob>();
        }

        internal TileImageCache TileCache { get { return tileCache; } }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory RendererFactory { get { return rendererFactory; } set { rendererFactory = value; } }

        internal void CancelHiddenTiles(Dictionary<int, PageTile> visibleTiles)
        {
            foreach (KeyValuePair<int, TileRenderJob> job in jobs)
            {
                if (!visibleTiles.ContainsKey(job.Key))
                {
                    job.Value.Cancel();
                }
            }
        }

        /// <summary>
        /// Shorthand that renders when needed and accepts a cached tile at any zoom.
        /// </summary>
        internal TileImage GetTileImage(PageTile tile, double zoom)
        {
            return GetTileImage(tile, zoom, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds right now, which may be null or at an older zoom. If
        /// that result is missing or differs from the view's BuildView value and render is set, a
        /// render starts and its result arrives later through OnTileRendered. When SearchBookmark
        /// returns no render list, nothing is started.
        /// </summary>
        internal TileImage GetTileImage(PageTile tile, double zoom, bool render, bool ignoreZoom)
        {
            TileImage tileImage = this.tileCache.Get(tile.Key, zoom, ignoreZoom);
            if (render)
            {
                if (tileImage == null || tileImage.Zoom != this.view.BuildView)
                {
                    PdfRenderList renderList = this.view.Document.SearchBookmark(this.view, tile.Layout.VisualPage.Page);
                    if (renderList != null)
                    {
                        RenderTile(tile, renderList);
                    }
                }
            }
            return tileImage;
        }

        /// <summary>
        /// Starts work only if no cached tile matches the current zoom. A pending job at a
        /// different zoom is cancelled and replaced. One at the same zoom keeps running, so
        /// repeated calls do not queue duplicates.
        /// </summary>
        internal void RenderTile(PageTile tile, PdfRenderList renderList)
        {
            double zoom = this.view.BuildView;
            TileImage tileImage = this.tileCache.Get(tile.Key, zoom, true);
            if (tileImage == null || tileImage.Zoom != zoom)
            {
                if (jobs.ContainsKey(tile.Key))
                {
                    TileRenderJob pendingJob = jobs[tile.Key];
                    if (pendingJob.TileImage.Zoom != zoom)
                    {
                        pendingJob.Cancel();
                        jobs.Remove(tile.Key);
                    }
                }
                if (!jobs.ContainsKey(tile.Key))
                {
                    object[] options = { rendererFactory };
                    tileImage = new TileImage(tile);
                    // One int per pixel of the Right-Left by Bottom-Top area, margin included.
                    tileImage.Pixels = new int[(tile.Right - tile.Left) * (tile.Bottom - tile.Top)];
                    tileImage.Zoom = zoom;
                    tileImage.SetOptions(options);
                    // The job's scale becomes (zoom * Dpi / 72) / 100: zoom 150 at Dpi 72 gives
                    // 150, then 1.5.
                    TileRenderJob job = new TileRenderJob(tileImage, zoom * this.view.Dpi / 72, this.view.RebuildCondition, this.view.CheckAssembly);
                    if (rendererFactory != null)
                    {
                        job.Renderer = rendererFactory.CreateRenderer();
                    }
                    jobs[tile.Key] = job;
                    // Detached again in OnTileRendered.
                    job.Completed += OnTileRendered;
                    System.Threading.ThreadPool.QueueUserWorkItem(job.Render, renderList);
                }
            }
        }

        private void OnTileRendered(object state)
        {
            TileRenderJob job = (TileRenderJob)state;
            job.Completed -= OnTileRendered;
            TileRenderJob current;
            // The job is removed only if it is still the one registered for its key, so a
            // replacement queued after a cancel stays tracked.
            if (jobs.TryGetValue(job.TileImage.Tile.Key, out current) && current == job)
            {
                jobs.Remove(job.TileImage.Tile.Key);
            }
            if (!job.Cancelled)
            {
                tileCache.Add(job.TileImage);
                this.view.BatchBuildPartition(job.TileImage);
            }
            else
            {
                // Images from cancelled jobs never enter the cache.
                job.TileImage.Release();
            }
            job.TileImage = null;
            // Other-zoom tiles are purged only once no job is running, so they remain cached while
            // replacements are still being rendered.
            if (jobs.Count == 0)
            {
                this.view.EditRegistry();
                tileCache.RemoveOtherZooms(this.view.BuildView);
            }
        }

        /// <summary>
        /// Cancelling only flags the jobs; they stay in jobs until their completion arrives.
        /// </summary>
        internal void CancelPage(int pageIndex)
        {
            foreach (KeyValuePair<int, TileRenderJob> job in jobs)
            {
                if (job.Value.TileImage.Tile.PageIndex == pageIndex)
                {
                    job.Value.Cancel();
                }
            }
        }

        internal void CancelAll()
        {
            foreach (KeyValuePair<int, TileRenderJob> job in jobs)
            {
                job.Value.Cancel();
            }
        }

        /// <summary>
        /// Removes the cache entry without releasing its image.
        /// </summary>
        internal void RemoveTile(PageTile tile)
        {
            tileCache.Remove(tile);
        }

        internal void ClearCache()
        {
            tileCache.Clear();
        }
    }
}
