/*
 * Schedules and tracks background rendering of page tiles for a view, and keeps finished tiles in
 * a cache. TestSelection answers from the cache at once. When the tile is missing or was made at a
 * zoom other than the view's current one, it fetches the page's render list and hands it to
 * SaveDomain, which starts at most one LineInfo job per tile key on the thread pool. Each job's
 * completion comes back through ExtractControl, which drops the job from renderJobs and either
 * caches its tile or discards it if the job was cancelled. The remaining members cancel jobs by
 * visibility, by page or all at once, or pass straight through to the cache.
 */
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class BitmapOptions
    {
        private PdfCoreView view;
        private AssemblyManager tileCache;
        internal AssemblyManager SearchPage { get { return tileCache; } }
        /// <summary>
        /// Running jobs keyed by MemoryToken.SelectDeployment; an entry stays until its completion
        /// callback runs or SaveDomain replaces it.
        /// </summary>
        private Dictionary<int, LineInfo> renderJobs;
        private IGraphicRendererFactory rendererFactory;
        internal IGraphicRendererFactory UpdateComponent { get { return rendererFactory; } set { rendererFactory = value; } }
        internal BitmapOptions(PdfCoreView view)
        {
            this.view = view;
            this.tileCache = new AssemblyManager();
            this.renderJobs = new Dictionary<int, LineInfo>();
        }

        /// <summary>
        /// Cancels each running job whose key is not among the visible tiles. Cancelling only sets
        /// the job's flag; the entry itself is removed later by ExtractControl, and the loop walks
        /// a snapshot of the dictionary.
        /// </summary>
        internal void IncreaseIcon(Dictionary<int, MemoryToken> visibleTiles)
        {
            foreach (var job in this.renderJobs.ToArray())
            {
                if (!visibleTiles.ContainsKey(job.Key))
                {
                    KeyValuePair<int, LineInfo> entry = job;
                    entry.Value.ListDevice();
                }
            }
        }

        internal FileService TestSelection(MemoryToken token, double zoom)
        {
            return TestSelection(token, zoom, true, true);
        }
        /// <summary>
        /// Returns whatever the cache holds now, which may be null or a tile made at an older zoom;
        /// a fresh render is only queued, and its tile reaches the cache after completion. The zoom
        /// argument is used for the lookup, while the staleness test compares with the view's
        /// current zoom.
        /// </summary>
        internal FileService TestSelection(MemoryToken token, double zoom, bool render, bool exact)
        {
            var cachedTile = this.tileCache.SearchPage(token.SelectDeployment, zoom, exact);
            if (render && (cachedTile == null || cachedTile.addressDisposed != this.view.CleanActivator))
            {
                PdfRenderList renderList = this.view.Document.IncreaseIcon(this.view, token.InsertMethod.outputHeader.Page);
                if (renderList != null)
                {
                    SaveDomain(token, renderList);
                }
            }
            return cachedTile;
        }
        /// <summary>
        /// Works at the view's current zoom. A job for the same key at another zoom is cancelled
        /// and replaced; one at the same zoom is left running, so repeated calls for a visible tile
        /// do not start duplicate renders.
        /// </summary>
        internal void SaveDomain(MemoryToken token, PdfRenderList renderList)
        {
            double zoom = this.view.CleanActivator;
            FileService cachedTile = this.tileCache.SearchPage(token.SelectDeployment, zoom, true);
            if (cachedTile == null || cachedTile.addressDisposed != zoom)
            {
                if (renderJobs.ContainsKey(token.SelectDeployment))
                {
                    LineInfo runningJob = renderJobs[token.SelectDeployment];
                    if (runningJob.CheckServer.addressDisposed != zoom)
                    {
                        runningJob.ListDevice();
                        renderJobs.Remove(token.SelectDeployment);
                    }
                }
                if(!renderJobs.ContainsKey(token.SelectDeployment))
                {
                    object[] args = new object[] { rendererFactory };
                    cachedTile = new FileService(token);
                    // Pixel buffer of width times height ints, taken from the token's bounds; a
                    // 512 by 300 tile, for example, gets 153600 entries.
                    cachedTile.ExtractControl = new int[(token.firstVariable - token.outputHeader) * (token.currentLock - token.namesInstance)];
                    cachedTile.addressDisposed = zoom;
                    cachedTile.TestSelection(args);
                    // Scale passed to the job is zoom times DPI over 72, and LineInfo then divides
                    // by 100: zoom 100 at 96 DPI gives 133.33, then 1.333.
                    LineInfo job = new LineInfo(cachedTile, zoom * this.view.Dpi / 72d, this.view.CheckTextFile, this.view.DisconnectDomain);
                    if (this.rendererFactory != null)
                    {
                        job.ExitStore = this.rendererFactory.CreateRenderer();
                    }
                    renderJobs[token.SelectDeployment] = job;
                    // The handler is attached before the job is queued, so the completion the
                    // worker posts finds it in place.
                    job.nextVersion += new System.Threading.SendOrPostCallback(ExtractControl);
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(job.InsertMethod), renderList);
                }
            }
        }
        /// <summary>
        /// Completion handler, invoked through the synchronization context that LineInfo posts to,
        /// with the finished job as state.
        /// </summary>
        private void ExtractControl(object state)
        {
            var job = (LineInfo)state;
            job.nextVersion -= ExtractControl;
            LineInfo trackedJob;
            // Removes the entry only while it is still this job, so a replacement that SaveDomain
            // started for the same key stays tracked.
            if (this.renderJobs.TryGetValue(job.CheckServer.valuesLength.SelectDeployment, out trackedJob) && trackedJob == job)
            {
                this.renderJobs.Remove(job.CheckServer.valuesLength.SelectDeployment);
            }
            if (!job.addressDisposed)
            {
                this.tileCache.LoadDeployment(job.CheckServer);
                this.view.Unregister(job.CheckServer);
            }
            else
            {
                job.CheckServer.SaveDomain();
            }
            // Drops the job's tile reference once the tile has been cached or discarded.
            job.CheckServer = null;
            // When no job is left, the view is notified and the cache is handed the current zoom.
            if (this.renderJobs.Count == 0)
            {
                this.view.DisconnectMenuItem();
                this.tileCache.TestSelection(this.view.CleanActivator);
            }
        }
        /// <summary>
        /// Cancels the jobs whose tile belongs to the given page index.
        /// </summary>
        internal void AttachSolution(int pageIndex)
        {
            foreach (var job in this.renderJobs.ToArray())
            {
                KeyValuePair<int, LineInfo> entry = job;
                if (entry.Value.CheckServer.valuesLength.ListDeployment == pageIndex)
                {
                    entry.Value.ListDevice();
                }
            }

        }

        internal void CheckServer()
        {
            foreach (var job in this.renderJobs.ToArray())
            {
                job.Value.ListDevice();
            }
        }

        internal void ExitStore(MemoryToken token)
        {
            tileCache.UpdateComponent(token);
        }

        internal void FreeProcess()
        {
            tileCache.IncreaseIcon();
        }
    }
}
