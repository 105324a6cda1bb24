/*
 * Coordinates background tile rendering for a PdfCoreView. Finished tiles live in a
 * SelectionInvoker cache, and renderTasks holds at most one ServerResolver per tile key while that
 * tile renders on the thread pool. ListLine answers from the cache, and when a tile is missing or
 * its timestamp differs from the view's, it asks the document for the page's render list and
 * starts a job. Each finished job is posted back to DoDrawBitmapTile, which caches the tile or, if
 * the job was cancelled, disposes it. The cancel methods only flag jobs; a job leaves renderTasks
 * when it reports back.
 */
using System.Collections.Generic;
using System.Threading;

using CoreGraphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal sealed class RegistryManager
    {
        #region Constructors

        internal RegistryManager(PdfCoreView view)
        {
            this.view = view;
            this.tileCache = new SelectionInvoker();
            this.renderTasks = new Dictionary<int, ServerResolver>();
        }

        #endregion

        #region Properties

        internal SelectionInvoker ExtractControl
        { get { return this.tileCache; } }

        internal IGraphicRendererFactory UpdateBuilder
        {
            set { this.rendererFactory = value; }
            get { return this.rendererFactory; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancels jobs for tiles that are no longer visible; they leave renderTasks only when
        /// their completion is handled, so this loop does not change the dictionary.
        /// </summary>
        internal void DisableDevice(Dictionary<int, SelectionTable> visibleTiles)
        {
            foreach (KeyValuePair<int, ServerResolver> resolver in this.renderTasks)
            {
                if (!visibleTiles.ContainsKey(resolver.Key))
                {
                    resolver.Value.FreeProcess();
                }
            }
        }

        internal DialogToken ListLine(SelectionTable tile, double documentTimeStamp)
        {
            return ListLine(tile, documentTimeStamp, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds now, which may be stale or null, and a fresh render
        /// arrives later. allowSetNewTimeStamp is passed as the cache's ignore-timestamp flag, so
        /// passing false disposes a stale entry during the lookup.
        /// </summary>
        internal DialogToken ListLine(SelectionTable tile, double documentTimeStamp, bool forceRender, bool allowSetNewTimeStamp)
        {
            DialogToken bitmapTile = this.tileCache.ExtractControl(tile.DetachProcess, documentTimeStamp, allowSetNewTimeStamp);
            if (forceRender)
            {
                if (bitmapTile == null || bitmapTile.messageToken != this.view.ProcessOptions)
                {
                    PdfRenderList renderList = this.view.Document.DisableDevice(this.view, tile.DetachTeltanex.childPropStore.Page);
                    if (renderList != null)
                    {
                        InsertActivator(tile, renderList);
                    }
                }
            }

            return bitmapTile;
        }

        /// <summary>
        /// Starts a job unless a current one already exists: a job for this key with another
        /// timestamp is cancelled and replaced, while a job with the same timestamp is left
        /// running.
        /// </summary>
        internal void InsertActivator(SelectionTable tile, PdfRenderList renderList)
        {
            double documentTimeStamp = this.view.ProcessOptions;
            DialogToken bitmapTile = this.tileCache.ExtractControl(tile.DetachProcess, documentTimeStamp, true);
            if (bitmapTile == null || bitmapTile.messageToken != documentTimeStamp)
            {
                if (this.renderTasks.ContainsKey(tile.DetachProcess))
                {
                    ServerResolver resolver = this.renderTasks[tile.DetachProcess];
                    if (resolver.BuildDirectory.messageToken != documentTimeStamp)
                    {
                        resolver.FreeProcess();
                        this.renderTasks.Remove(tile.DetachProcess);
                    }
                }
                if (!this.renderTasks.ContainsKey(tile.DetachProcess))
                {
                    object[] param = new object[] { this.rendererFactory };
                    bitmapTile = new DialogToken(tile);
                    // The buffer size is the tile's right-minus-left times bottom-minus-top
                    // bounds, which matches what DialogToken expects when it builds the image.
                    bitmapTile.InsertActivator = new int[(tile.idHeader - tile.childPropStore) * (tile.filterHeader - tile.timerHandle)];
                    bitmapTile.messageToken = documentTimeStamp;
                    bitmapTile.DisableDevice(param);
                    // The scale passed is timestamp times dpi over 72, and ServerResolver divides
                    // it by 100, so a timestamp of 100 at 144 dpi gives 2.0.
                    ServerResolver resolver = new ServerResolver(bitmapTile, documentTimeStamp * this.view.Dpi / 72, this.view.DisableServer, this.view.ExitDatabase);
                    if (this.rendererFactory != null) resolver.JoinDatabase = this.rendererFactory.CreateRenderer();
                    this.renderTasks[tile.DetachProcess] = resolver;
                    // The handler is subscribed before the job is queued, so the worker's
                    // completion post always carries it.
                    resolver.lastTimer += new SendOrPostCallback(DoDrawBitmapTile);
                    var successfulQueueTask = ThreadPool.QueueUserWorkItem(resolver.DetachTeltanex, renderList);
                }
            }
        }

        /// <summary>
        /// Runs through the SynchronizationContext given to the resolver. The task entry is removed
        /// only if it still points at this resolver, so a cancelled job that finishes after its
        /// replacement was registered cannot remove the newer job.
        /// </summary>
        private void DoDrawBitmapTile(object result)
        {
            ServerResolver resolver = (ServerResolver)result;
            resolver.lastTimer -= new SendOrPostCallback(DoDrawBitmapTile);
            int tileKey = resolver.BuildDirectory.managerAvailable.DetachProcess;
            ServerResolver currentResolver;
            bool successfulRemove = this.renderTasks.TryGetValue(tileKey, out currentResolver) && currentResolver == resolver && this.renderTasks.Remove(tileKey);
            // A cancelled job's image is released instead of cached.
            if (!resolver.messageToken)
            {
                this.tileCache.OpenDialog(resolver.BuildDirectory);
                this.view.AttachPlugin(resolver.BuildDirectory);
            }
            else
            {
                resolver.BuildDirectory.ListLine();
            }
            resolver.BuildDirectory = null;

            // Once no job is in flight, the view is told and cache entries from other timestamps
            // are evicted.
            if (this.renderTasks.Count == 0)
            {
                this.view.BatchBuildAspect();
                this.tileCache.ListLine(this.view.ProcessOptions);
            }
        }

        internal void ProcessBitmap(int pageIndex)
        {
            foreach (KeyValuePair<int, ServerResolver> resolver in this.renderTasks)
            {
                if (resolver.Value.BuildDirectory.managerAvailable.ConnectView == pageIndex)
                {
                    resolver.Value.FreeProcess();
                }
            }
        }

        internal void BuildDirectory()
        {
            foreach (KeyValuePair<int, ServerResolver> resolver in this.renderTasks)
            {
                resolver.Value.FreeProcess();
            }
        }

        /// <summary>
        /// Drops the cache entry without releasing its image.
        /// </summary>
        internal void JoinDatabase(SelectionTable tile)
        {
            this.tileCache.UpdateBuilder(tile);
        }

        internal void ListServer()
        {
            this.tileCache.DisableDevice();
        }

        #endregion

        private PdfCoreView view;
        private SelectionInvoker tileCache;
        private Dictionary<int, ServerResolver> renderTasks;
        private IGraphicRendererFactory rendererFactory;

    }
}
