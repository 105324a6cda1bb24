/*
 * Schedules tile renders for a view and feeds the finished tiles into a cache. FreeBitmap returns
 * a tile's cached converter, and if that converter is missing or at another zoom, it fetches the
 * page's render list and passes it to ViewSolution. ViewSolution keeps at most one FunctionService
 * job per tile key and runs it on the thread pool. OnTileRendered then removes the job, caches or
 * discards the result, and notifies the view once no jobs remain.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using MivaFen.Rendering;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Function;

namespace MivaFen.View.Wpf
{
    #region RegistryOptions

    internal class RegistryOptions
    {
        private PdfCoreView view;
        private PartitionDesigner cache;
        /// <summary>
        /// Running jobs, keyed by the tile's CleanReference. An entry is removed only in
        /// ViewSolution or in OnTileRendered.
        /// </summary>
        private Dictionary<int, FunctionService> renderJobs;
        private IGraphicRendererFactory rendererFactory;

        internal RegistryOptions(PdfCoreView view)
        {
            this.view = view;
            this.cache = new PartitionDesigner();
            this.renderJobs = new Dictionary<int, FunctionService>();
        }

        internal PartitionDesigner ConnectPath
        {
            get { return cache; }
        }

        internal IGraphicRendererFactory ResolveBitmap
        {
            get { return rendererFactory; }
            set { rendererFactory = value; }
        }

        internal void SaveQueue(Dictionary<int, WindowQueue> visibleTiles)
        {
            foreach (var child in renderJobs)
            {
                if (!visibleTiles.ContainsKey(child.Key))
                {
                    // This only cancels the job. The entry stays in the dictionary until its
                    // callback runs, because removing entries while enumerating would throw.
                    child.Value.RemoveNode();
                }
            }
        }

        internal DeviceConverter FreeBitmap(WindowQueue tile, double zoom)
        {
            return FreeBitmap(tile, zoom, true, true);
        }

        internal DeviceConverter FreeBitmap(WindowQueue tile, double zoom, bool renderIfNeeded, bool matchOption)
        {
            DeviceConverter child = this.cache.ConnectPath(tile.CleanReference, zoom, matchOption);

            if (renderIfNeeded && (child == null || child.firstFont != this.view.CloseAssembly))
            {
                PdfRenderList renderList = this.view.Document.SaveQueue(this.view, tile.UncheckSelection.fontEnabled.Page);
                if (renderList != null)
                    ViewSolution(tile, renderList);
            }

            // Returns the converter that was cached before any render started, which may be null
            // or at an older zoom.
            return child;
        }

        internal void ViewSolution(WindowQueue tile, PdfRenderList renderList)
        {
            double zoom = this.view.CloseAssembly;

            DeviceConverter child = this.cache.ConnectPath(tile.CleanReference, zoom, true);

            // A cached tile at exactly the current zoom needs no work.
            if (child == null || child.firstFont != zoom)
            {
                if (this.renderJobs.ContainsKey(tile.CleanReference))
                {
                    FunctionService service = this.renderJobs[tile.CleanReference];

                    // A job for an older zoom is cancelled and dropped, while a job already at the
                    // current zoom is left to finish.
                    if (service.UncheckMethod.firstFont != zoom)
                    {
                        service.RemoveNode();
                        this.renderJobs.Remove(tile.CleanReference);
                    }
                }

                if (!this.renderJobs.ContainsKey(tile.CleanReference))
                {
                    object[] args = new object[] { rendererFactory };

                    child = new DeviceConverter(tile);
                    // One int per pixel of the full tile, including the border that
                    // DeviceConverter may strip later.
                    child.UpdateCondition = new int[(tile.cancelMap - tile.fontEnabled) * (int)(tile.rootTimer - tile.childCancel)];

                    child.firstFont = zoom;
                    child.FreeBitmap(args);

                    FunctionService service = new FunctionService(child, zoom * this.view.Dpi / 72.0, this.view.DisableFunction, this.view.SortStub);

                    if (rendererFactory != null)
                    {
                        service.PublishOutline = rendererFactory.CreateRenderer();
                    }

                    this.renderJobs[tile.CleanReference] = service;

                    // This is subscribed before the job is queued, because UncheckSelection posts
                    // whatever optionsID holds when it finishes.
                    service.optionsID += OnTileRendered;

                    ThreadPool.QueueUserWorkItem(new WaitCallback(service.UncheckSelection), renderList);
                }
            }
        }

        private void OnTileRendered(object state)
        {
            FunctionService service = (FunctionService)state;

            service.optionsID -= OnTileRendered;
            FunctionService current;
            // The entry is removed only if it still belongs to this service, so a cancelled job
            // that ViewSolution has replaced cannot remove its successor.
            if (renderJobs.TryGetValue(service.UncheckMethod.addressList.CleanReference, out current) && current == service)
                renderJobs.Remove(service.UncheckMethod.addressList.CleanReference);

            // firstFont is the cancel flag. Finished tiles go to the cache and the view, and
            // cancelled ones release their bitmap.
            if (!service.firstFont)
            {
                cache.ViewGroup(service.UncheckMethod);

                this.view.JoinClient(service.UncheckMethod);
            }
            else
            {
                service.UncheckMethod.ViewSolution();
            }

            service.UncheckMethod = null;

            // Once every job is done, the view is notified and the cache is given the current
            // zoom.
            if (renderJobs.Count == 0)
            {
                this.view.AllocateBuilder();
                cache.FreeBitmap(this.view.CloseAssembly);
            }
        }

        internal void RemoveActivator(int pageIndex)
        {
            foreach (var child in renderJobs)
            {
                // DetachPlugin is compared with the page index to pick out the jobs for that page.
                if (child.Value.UncheckMethod.addressList.DetachPlugin == pageIndex)
                {
                    child.Value.RemoveNode();
                }
            }
        }

        internal void UncheckMethod()
        {
            foreach (var child in renderJobs)
            {
                child.Value.RemoveNode();
            }
        }

        internal void PublishOutline(WindowQueue tile)
        {
            cache.ResolveBitmap(tile);
        }

        internal void DeleteTemplate()
        {
            cache.SaveQueue();
        }
    }
    #endregion RegistryOptions
}
