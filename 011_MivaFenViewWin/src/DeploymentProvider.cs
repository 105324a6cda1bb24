/*
 * Schedules background rendering of page tiles and keeps the finished images in a PartitionScope
 * cache. NavigateXmlFile looks a tile up in the cache. When the image is missing or was made at a
 * dpi other than the view's UnregisterIcon, it gets the page's render list from the document and
 * passes it to ClearBitmap. ClearBitmap allocates the pixel buffer, records a DirectoryType job
 * under the tile key and queues it on the thread pool. Completion is posted to
 * OnRenderingCompleted, which caches or releases the image and, after the last job, purges images
 * at other dpi values.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    class DeploymentProvider
    {
        /// <summary>
        /// Supplies the current dpi (UnregisterIcon), the screen Dpi, the document, the sync
        /// context and shared resources, and is notified when tiles finish.
        /// </summary>
        private PdfCoreView view;

        private PartitionScope imageCache;
        /// <summary>
        /// Jobs still running or waiting for their completion to be handled, at most one per tile
        /// key; cancelled jobs stay here until OnRenderingCompleted removes them.
        /// </summary>
        private Dictionary<int, DirectoryType> renderings;
        /// <summary>
        /// May be null; it is read only when a job is created, so setting it affects later jobs
        /// only.
        /// </summary>
        private IGraphicRendererFactory rendererFactory;

        internal DeploymentProvider(PdfCoreView view)
        {
            this.view = view;
            imageCache = new PartitionScope();
            renderings = new Dictionary<int, DirectoryType>();
        }

        internal PartitionScope IncreaseDomain
        {
            get
            {
                return imageCache;
            }
        }

        internal IGraphicRendererFactory LoadAddin
        {
            get
            {
                return rendererFactory;
            }
            set
            {
                rendererFactory = value;
            }
        }

        #region Methods and events

        /// <summary>
        /// Cancels every job whose tile key is not in visibleTiles; the entries are removed later,
        /// in OnRenderingCompleted, because a cancelled job still posts its completion.
        /// </summary>
        internal void RegisterDisk(Dictionary<int, GroupSerializer> visibleTiles)
        {
            foreach (KeyValuePair<int, DirectoryType> keyValue in renderings)
            {
                if (!visibleTiles.ContainsKey(keyValue.Key))
                {
                    keyValue.Value.RegisterCommand();
                }
            }
        }

        /// <summary>
        /// Starts a rendering when needed and accepts a cached image at any dpi.
        /// </summary>
        internal ClientProvider NavigateXmlFile(GroupSerializer tile, double dpi)
        {
            return NavigateXmlFile(tile, dpi, true, true);
        }

        internal ClientProvider NavigateXmlFile(GroupSerializer tile, double dpi, bool startRendering, bool ignoreDpi)
        {
            ClientProvider pageImageInfo = null;
            // With ignoreDpi false, the cache releases and removes an image made at another dpi,
            // so null comes back.
            pageImageInfo = this.imageCache.IncreaseDomain(tile.AddStub, dpi, ignoreDpi);
            if (startRendering)
            {
                // Compares with the view's current dpi, not the dpi argument, so with ignoreDpi
                // true a stale image is returned and a new rendering is still started.
                if (pageImageInfo == null || pageImageInfo.lastMessage != this.view.UnregisterIcon)
                {
                    // A null render list starts nothing.
                    PdfRenderList renderingInfo = this.view.Document.RegisterDisk(this.view, tile.IncreaseNode.nextCategory.Page);
                    if (renderingInfo != null)
                    {
                        ClearBitmap(tile, renderingInfo);
                    }
                }
            }
            // Returns what the cache held at call time; a newly queued rendering reaches the cache
            // only when it completes.
            return pageImageInfo;
        }

        internal void ClearBitmap(GroupSerializer tile, PdfRenderList renderList)
        {
            // Always works at the view's current dpi, and reads the cache with ignoreDpi true so
            // that this lookup never evicts.
            double dpi = this.view.UnregisterIcon;
            ClientProvider pageImageInfo = this.imageCache.IncreaseDomain(tile.AddStub, dpi, true);
            if (pageImageInfo == null || pageImageInfo.lastMessage != dpi)
            {
                if (renderings.ContainsKey(tile.AddStub))
                {
                    DirectoryType rendering = renderings[tile.AddStub];
                    // A job at another dpi is cancelled and dropped from the map; a job at the
                    // same dpi is left running and nothing new is queued.
                    if (rendering.PrintPath.lastMessage != dpi)
                    {
                        rendering.RegisterCommand();
                        bool ret = renderings.Remove(tile.AddStub);
                    }
                }

                if (!renderings.ContainsKey(tile.AddStub))
                {
                    object[] resolution = { this.rendererFactory };
                    pageImageInfo = new ClientProvider(tile);
                    // One int per pixel over the tile's two spans; spans of 512 and 300 give
                    // 153600 elements.
                    pageImageInfo.ClearBitmap = new int[(tile.lastSession - tile.nextCategory) * (tile.addressPosition - tile.versionLength)];
                    pageImageInfo.lastMessage = dpi;

                    pageImageInfo.RegisterDisk(resolution);
                    // The job divides this value by 100: UnregisterIcon 100 and Dpi 96 give 133.33
                    // here and a zoom of 1.3333.
                    DirectoryType rendering = new DirectoryType(pageImageInfo, dpi * this.view.Dpi / 72, this.view.FindComponent, this.view.JoinDomain);
                    if (this.rendererFactory != null)
                    {
                        rendering.DetachRegistry = this.rendererFactory.CreateRenderer();
                    }
                    // The job is recorded and the handler attached before queueing, because the
                    // worker posts rootQuery as soon as it finishes.
                    renderings[tile.AddStub] = rendering;
                    rendering.rootQuery += new SendOrPostCallback(OnRenderingCompleted);
                    bool ret = ThreadPool.QueueUserWorkItem(new WaitCallback(rendering.IncreaseNode), renderList);
                }
            }
        }

        private void OnRenderingCompleted(object state)
        {
            DirectoryType rendering = (DirectoryType)state;
            rendering.rootQuery -= new SendOrPostCallback(OnRenderingCompleted);
            bool ret;
            DirectoryType current;
            // A cancelled job may already have been replaced under the same key by a newer one, so
            // only this exact instance is removed.
            if (renderings.TryGetValue(rendering.PrintPath.childPath.AddStub, out current) && ReferenceEquals(current, rendering))
            {
                ret = renderings.Remove(rendering.PrintPath.childPath.AddStub);
            }
            // lastMessage is the cancel flag. A finished image goes into the cache and the view is
            // told to update; a cancelled one has NavigateXmlFile called on it instead.
            if (!rendering.lastMessage)
            {
                this.imageCache.DeployMethod(rendering.PrintPath);
                this.view.RebuildActivator(rendering.PrintPath);
            }
            else
            {
                rendering.PrintPath.NavigateXmlFile();
            }
            rendering.PrintPath = null;
            // When the last job ends, the view is notified and cached images at any other dpi are
            // dropped.
            if (renderings.Count == 0)
            {
                this.view.BatchBuildIcon();
                this.imageCache.NavigateXmlFile(this.view.UnregisterIcon);
            }
        }

        /// <summary>
        /// Cancels the jobs of one page; their removal waits for their completion.
        /// </summary>
        internal void PrintPlugin(int pageIndex)
        {
            foreach (KeyValuePair<int, DirectoryType> keyValue in renderings)
            {
                if (keyValue.Value.PrintPath.childPath.QuoteTemplate == pageIndex)
                {
                    keyValue.Value.RegisterCommand();
                }
            }
        }

        internal void PrintPath()
        {
            foreach (KeyValuePair<int, DirectoryType> keyValue in renderings)
            {
                keyValue.Value.RegisterCommand();
            }
        }

        /// <summary>
        /// Drops the tile's cache entry without calling NavigateXmlFile on its image, unlike the
        /// cache's other removals.
        /// </summary>
        internal void DetachRegistry(GroupSerializer tile)
        {
            this.imageCache.LoadAddin(tile);
        }

        /// <summary>
        /// Calls NavigateXmlFile on every cached image and empties the cache; running jobs are left
        /// alone.
        /// </summary>
        internal void CopyStream()
        {
            this.imageCache.RegisterDisk();
        }

        #endregion

    }
}
