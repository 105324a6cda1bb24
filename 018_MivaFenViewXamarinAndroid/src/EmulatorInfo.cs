/*
 * Schedules tile renders for the view and caches the finished tiles. TogglePane looks a tile up in
 * the LineStack cache. When the tile is missing or rendered at another zoom, it fetches the page
 * render list and calls OpenTextFile, which queues a ConnectionCollection on the thread pool under
 * the tile key. OnTileRendered is posted back with the job; it stores a finished tile in the cache
 * and hands it to the view, or frees a cancelled one. Once no jobs remain, it evicts tiles at
 * other zooms. Other methods cancel jobs by visibility, by page or all at once.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class EmulatorInfo
    {
        private PdfCoreView view;
        private LineStack tileCache;
        /// <summary>
        /// Keyed by TreeNodeService.ResolveDirectory, with at most one job per tile key.
        /// </summary>
        private Dictionary<int, ConnectionCollection> pendingJobs;

        private IGraphicRendererFactory rendererFactory;

        internal EmulatorInfo(PdfCoreView view)
        {
            this.view = view;
            this.tileCache = new LineStack();
            this.pendingJobs = new Dictionary<int, ConnectionCollection>();
        }

        internal LineStack QuoteDockingPane
        {
            get
            {
                return this.tileCache;
            }
        }

        internal IGraphicRendererFactory OpenPath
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
        /// Cancels jobs whose key is not visible. Entries stay in pendingJobs until their
        /// completion callback removes them, so enumeration never modifies the dictionary.
        /// </summary>
        internal void GenerateResource(Dictionary<int, TreeNodeService> visibleTiles)
        {
            using (var enumerator = this.pendingJobs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, ConnectionCollection> item = enumerator.Current;
                    if (!visibleTiles.ContainsKey(item.Key))
                    {
                        item.Value.ProcessClient();
                    }
                }
            }
        }

        /// <summary>
        /// Renders when stale and accepts a cached tile of any zoom, so an old tile can be drawn in
        /// the meantime.
        /// </summary>
        internal ProcessTable TogglePane(TreeNodeService tile, double zoom)
        {
            return this.TogglePane(tile, zoom, true, true);
        }

        /// <summary>
        /// With ignoreZoom false, the lookup frees and removes a tile at another zoom and returns
        /// null. Staleness is judged against the view's DisposeMenu, not the zoom argument. The
        /// returned tile is the existing one; a new render arrives later through OnTileRendered.
        /// </summary>
        internal ProcessTable TogglePane(TreeNodeService tile, double zoom, bool renderIfStale, bool ignoreZoom)
        {
            ProcessTable cached = this.tileCache.QuoteDockingPane(tile.ResolveDirectory, zoom, ignoreZoom);

            if (renderIfStale)
            {
                if ((cached == null) || (!(cached.queryInitialized == this.view.DisposeMenu)))
                {
                    PdfRenderList renderList = this.view.Document.GenerateResource(this.view, tile.GenerateOptions.nameEnabled.Page);
                    if (renderList != null)
                    {
                        this.OpenTextFile(tile, renderList);
                    }
                }
            }

            return cached;
        }

        /// <summary>
        /// Always renders at the view's current zoom, whatever the caller used.
        /// </summary>
        internal void OpenTextFile(TreeNodeService tile, PdfRenderList renderList)
        {
            double zoom = this.view.DisposeMenu;

            ProcessTable cached = this.tileCache.QuoteDockingPane(tile.ResolveDirectory, zoom, true);

            if ((cached == null) || (!(cached.queryInitialized == zoom)))
            {
                if (this.pendingJobs.ContainsKey(tile.ResolveDirectory))
                {
                    ConnectionCollection pending = this.pendingJobs[tile.ResolveDirectory];
                    // A pending job at the same zoom is kept, so repeated requests queue no
                    // duplicate. A job at another zoom is cancelled and replaced.
                    if (pending.PrintFile.queryInitialized != zoom)
                    {
                        pending.ProcessClient();
                        this.pendingJobs.Remove(tile.ResolveDirectory);
                    }
                }

                if (!this.pendingJobs.ContainsKey(tile.ResolveDirectory))
                {
                    object[] args = new object[] { this.rendererFactory };
                    cached = new ProcessTable(tile);
                    // Width times height in ints: nameEnabled 0, previousUrl 512, managerHeader 0
                    // and containerAvailable 300 give 153600.
                    cached.OpenTextFile = new int[(tile.previousUrl - tile.nameEnabled) * (tile.containerAvailable - tile.managerHeader)];
                    cached.queryInitialized = zoom;
                    // args[0] is the renderer factory, so a non-null factory turns on red/blue
                    // swapping in the tile.
                    cached.GenerateResource(args);
                    // Resolution zoom × Dpi / 72, which the job then divides by 100: zoom 100 and
                    // Dpi 144 give 200, so scale 2.
                    ConnectionCollection job = new ConnectionCollection(cached, zoom * this.view.Dpi / 72d, this.view.UnregisterTemplate, this.view.SelectDockingPane);
                    if (this.rendererFactory != null)
                    {
                        job.InsertDatabase = this.rendererFactory.CreateRenderer();
                    }

                    this.pendingJobs[tile.ResolveDirectory] = job;
                    // The handler is attached before queuing, so it is already in place when the
                    // worker posts completion.
                    job.childColor += this.OnTileRendered;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(job.GenerateOptions), renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the context the job posts to, with the job as state, and detaches itself first.
        /// </summary>
        private void OnTileRendered(object state)
        {
            ConnectionCollection job = (ConnectionCollection)state;
            job.childColor -= this.OnTileRendered;
            // Removes by key only while the entry is still this job. A cancelled job may finish
            // after its replacement was queued, and the newer job's entry then stays.
            ConnectionCollection current;
            if (this.pendingJobs.TryGetValue(job.PrintFile.valuesMap.ResolveDirectory, out current) && object.ReferenceEquals(current, job))
            {
                this.pendingJobs.Remove(job.PrintFile.valuesMap.ResolveDirectory);
            }
            // queryInitialized here is the job's cancel flag. A finished tile goes into the cache,
            // which may dispose an evicted or replaced tile, and then to the view; a cancelled
            // tile's bitmap is disposed.
            if (!job.queryInitialized)
            {
                this.tileCache.FreeConfig(job.PrintFile);
                this.view.SelectPackage(job.PrintFile);
            }
            else
            {
                job.PrintFile.TogglePane();
            }

            job.PrintFile = null;
            // When the last pending job completes, notifies the view and evicts cached tiles
            // rendered at any zoom other than the current one.
            if (this.pendingJobs.Count == 0)
            {
                this.view.PrintDeployment();
                this.tileCache.TogglePane(this.view.DisposeMenu);
            }
        }

        /// <summary>
        /// Cancels only jobs for tiles on the given page; their entries leave through the
        /// completion callback.
        /// </summary>
        internal void DisconnectBookmark(int pageIndex)
        {
            using (var enumerator = this.pendingJobs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, ConnectionCollection> item = enumerator.Current;
                    if (item.Value.PrintFile.valuesMap.DisconnectNode == pageIndex)
                    {
                        item.Value.ProcessClient();
                    }
                }
            }
        }

        internal void PrintFile()
        {
            using (var enumerator = this.pendingJobs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.ProcessClient();
                }
            }
        }

        /// <summary>
        /// Drops the tile's cache entry without disposing its bitmap.
        /// </summary>
        internal void InsertDatabase(TreeNodeService tile)
        {
            this.tileCache.OpenPath(tile);
        }

        /// <summary>
        /// Disposes every cached bitmap and empties the cache.
        /// </summary>
        internal void EnablePackage()
        {
            this.tileCache.GenerateResource();
        }
    }
}
