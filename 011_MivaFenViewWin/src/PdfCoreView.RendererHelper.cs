/*
 * Drives tile rendering for a PdfCoreView. Finished images live in a DiskTable cache, and
 * in-flight jobs (SymbolTable) live in RCTable, at most one per tile key. BatchBuild starts a job
 * on the thread pool unless the cache already holds the tile at the view's current
 * DeployCondition. When a job finishes, it posts AllocateDirectory through the view's
 * SynchronizationContext. AllocateDirectory moves the image into the cache or releases it, and
 * tells the view. The cancel methods only flag jobs, and each job's own completion callback
 * removes it from RCTable.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    internal class FileHelper
    {
        #region Private Fields

        private PdfCoreView masterView;

        private DiskTable pMemRenderImageCollection;

        /// <summary>
        /// In-flight render jobs keyed by tile key.
        /// </summary>
        private Dictionary<int, SymbolTable> RCTable;

        private IGraphicRendererFactory pMemImageItems;

        #endregion

        #region Constructors

        internal FileHelper(PdfCoreView masterView)
        {
            this.masterView = masterView;
            this.pMemRenderImageCollection = new DiskTable();
            this.RCTable = new Dictionary<int, SymbolTable>();
        }

        #endregion

        #region Internal Properties

        internal DiskTable DisconnectMethod
        {
            get
            {
                return pMemRenderImageCollection;
            }
        }

        internal IGraphicRendererFactory QuoteNode
        {
            get
            {
                return pMemImageItems;
            }
            set
            {
                pMemImageItems = value;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Cancels every running job whose tile key no longer appears in the given tile collection.
        /// </summary>
        internal void QuoteVector(Dictionary<int, PaneCollection> tileCollection)
        {
            foreach (KeyValuePair<int, SymbolTable> kv in RCTable)
            {
                if (!tileCollection.ContainsKey(kv.Key))
                {
                    kv.Value.AttachPartition();
                }
            }
        }

        /// <summary>
        /// Defaults to accepting a cached image at any resolution and to requesting a re-render
        /// when it is stale.
        /// </summary>
        internal DirectorySerializer UncheckMemory(PaneCollection tile, double res)
        {
            return UncheckMemory(tile, res, true, true);
        }
		
		/// <summary>
		/// bLoadFromDataPages is passed to the cache as its accept-any-resolution flag.
		/// bGetWithoutRes here decides whether a render is requested at all. A stale image can
		/// therefore be returned for display while a fresh one renders.
		/// </summary>
		internal DirectorySerializer UncheckMemory(PaneCollection tile, double res, bool bGetWithoutRes, bool bLoadFromDataPages)
        {
            DirectorySerializer tmpRenderImage = this.pMemRenderImageCollection.DisconnectMethod(tile.PublishSymbol, res, bLoadFromDataPages);

            if (bGetWithoutRes)
            {
                // A render is requested when nothing is cached or the cached image's resolution
                // differs from the view's current DeployCondition.
                if (tmpRenderImage == null || tmpRenderImage.dRes != this.masterView.DeployCondition)
                {
                    MivaFen.Rendering.PdfRenderList tmpRenderList = this.masterView.Document.QuoteVector(this.masterView, tile.OpenTextFile.CurrentPage.Page);

                    //try to render(if the tile is currently visible,then add to the render queue)
                    if (tmpRenderList != null)
                    {
                        BatchBuild(tile, tmpRenderList);
                    }
                }
            }

            return tmpRenderImage;
        }

        internal void BatchBuild(PaneCollection tile, MivaFen.Rendering.PdfRenderList tmpRenderList)
        {
            double res = this.masterView.DeployCondition;

            DirectorySerializer tmpRenderImage = this.pMemRenderImageCollection.DisconnectMethod(tile.PublishSymbol, res, true);

            // A job already running at the current resolution is left alone, so no duplicate
            // starts. A job at another resolution is cancelled and removed, and a new one replaces
            // it.
            if (tmpRenderImage == null || tmpRenderImage.dRes != res)
            {
                if (this.RCTable.ContainsKey(tile.PublishSymbol))
                {
                    SymbolTable item = this.RCTable[tile.PublishSymbol];
                    if (item.CleanDeployment.dRes != res)
                    {
                        item.AttachPartition();
                        bool bRemove = this.RCTable.Remove(tile.PublishSymbol);
                    }
                }

                if (!this.RCTable.ContainsKey(tile.PublishSymbol))
                {
                    object[] args = new object[1] { this.pMemImageItems };
                    tmpRenderImage = new DirectorySerializer(tile);
                    // One int per pixel: for example, a 512 × 512 tile needs 262144 ints.
                    tmpRenderImage.BatchBuild = new int[(tile.containerAvailable - tile.addressInitialized) * (tile.variableEnabled - tile.timerEnabled)];
                    tmpRenderImage.dRes = res;
                    tmpRenderImage.QuoteVector(args);

                    // The resolution is scaled by Dpi / 72 before SymbolTable divides it by 100.
                    // For example, res 100 at 96 DPI gives 133.33, and the job's scale becomes
                    // 1.3333.
                    SymbolTable renderCookie = new SymbolTable(tmpRenderImage, res * this.masterView.Dpi / 72f, this.masterView.UpdateView, this.masterView.DisconnectResource);
                    if (this.pMemImageItems != null)
                    {
                        renderCookie.BatchBuildTextFile = this.pMemImageItems.CreateRenderer();
                    }

                    this.RCTable[tile.PublishSymbol] = renderCookie;
                    // The completion handler is attached before the job is queued, so the posted
                    // callback always finds it.
                    renderCookie.outputInstance += AllocateDirectory;

                    ThreadPool.QueueUserWorkItem(new WaitCallback(renderCookie.OpenTextFile), tmpRenderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's synchronization context after a job posts itself. The RCTable entry
        /// is removed only if it is still this job, because a newer job may have replaced it under
        /// the same key. Cancelled jobs have their image released. Others are cached, replacing any
        /// older image for the tile, and handed to the view.
        /// </summary>
        private void AllocateDirectory(object state)
        {
            SymbolTable syncData = (SymbolTable)state;
            syncData.outputInstance -= AllocateDirectory;
            SymbolTable current;
            if (this.RCTable.TryGetValue(syncData.CleanDeployment.childObject.PublishSymbol, out current) && current == syncData)
            {
                this.RCTable.Remove(syncData.CleanDeployment.childObject.PublishSymbol);
            }
            if (syncData.IsDeleted == false)
            {
                this.pMemRenderImageCollection.NavigateDomain(syncData.CleanDeployment);
                this.masterView.ReduceNetwork(syncData.CleanDeployment);
            }
            else
            {
                syncData.CleanDeployment.UncheckMemory();
            }

            // Clearing the job's reference leaves the cache, or nobody if the image was released,
            // as the image's only owner.
            syncData.CleanDeployment = null;

            // When the last job has finished, the view is notified and cached images at any other
            // resolution are purged.
            if (this.RCTable.Count == 0)
            {
                this.masterView.ChangeDeployment();
                this.pMemRenderImageCollection.UncheckMemory(this.masterView.DeployCondition);
            }
        }

        /// <summary>
        /// Cancels jobs for tiles whose RegisterSymbol, the page value set in the PaneCollection
        /// constructor, equals prefix.
        /// </summary>
        internal void CleanDeployment(int prefix)
        {
            foreach (KeyValuePair<int, SymbolTable> kv in RCTable)
            {
                if (kv.Value.CleanDeployment.childObject.RegisterSymbol == prefix)
                {
                    kv.Value.AttachPartition();
                }
            }
        }

        /// <summary>
        /// Cancels every job. The entries stay in RCTable until their completions arrive.
        /// </summary>
        internal void BatchBuildTextFile()
        {
            foreach (KeyValuePair<int, SymbolTable> kv in RCTable)
            {
                kv.Value.AttachPartition();
            }
        }

        /// <summary>
        /// Drops the tile's entry from the cache.
        /// </summary>
        internal void PrintProject(PaneCollection tile)
        {
            this.pMemRenderImageCollection.QuoteNode(tile);
        }

        /// <summary>
        /// Releases and removes every cached image.
        /// </summary>
        internal void AddRegistry()
        {
            this.pMemRenderImageCollection.QuoteVector();
        }
        #endregion
    }
}
