/*
 * Runs background rendering of pages and caches finished render tokens in a StubTable keyed by
 * each page's OpenOutline. GetRenderToken serves what the cache holds and calls RequestRender when
 * that is missing or not at the view's OrderMenu zoom. RequestRender keeps at most one
 * ConnectionEditor per key and queues new ones on the thread pool. OnWorkerCompleted unregisters
 * the worker, then caches or releases its result, and once none remain it notifies the view and
 * drops other zooms.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    class PaneDesigner
    {
        internal PaneDesigner(PdfCoreView view)
        {
            this.view = view;
            this.cache = new StubTable();
            this.workers = new Dictionary<int, ConnectionEditor>();
        }

        internal StubTable Cache { get { return this.cache; } }

        internal IGraphicRendererFactory RendererFactory
        {
            get { return this.rendererFactory; }
            set { this.rendererFactory = value; }
        }

        /// <summary>
        /// Stops rendering for worker threads that are no longer visible.
        /// </summary>
        /// <param name="visualPages"></param>
        internal void StopInvisible(Dictionary<int, Assembly> visualPages)
        {
            //stop all worker threads that are not listed below
            foreach (var worker in this.workers)
            {
                // Workers are only told to stop here, and they stay in workers until
                // OnWorkerCompleted removes them.
                if (!visualPages.ContainsKey(worker.Key))
                {
                    //page is not visible, stop worker thread
                    worker.Value.InsertServer();
                }
            }
        }

        internal NetworkManager GetRenderToken(Assembly visualPage, double zoom)
        {
            return this.GetRenderToken(visualPage, zoom, true, true);
        }

        /// <summary>
        /// any goes to the cache lookup, so when it is true a token at another zoom is still
        /// returned while the current zoom renders.
        /// </summary>
        internal NetworkManager GetRenderToken(Assembly visualPage, double zoom, bool requestRender, bool any)
        {
            NetworkManager renderToken = this.cache.Find(visualPage.OpenOutline, zoom, any);

            if (requestRender)
            {
                if (renderToken == null || renderToken.wrapperInstance != this.view.OrderMenu)
                {
                    PdfRenderList page = this.view.Document.DetachVector(this.view, visualPage.InsertServer.firstCaption.Page);
                    if (page != null)
                    {
                        this.RequestRender(visualPage, page);
                    }
                }
            }

            return renderToken;
        }

        internal void RequestRender(Assembly visualPage, PdfRenderList page)
        {
            double renderTokenZoom = this.view.OrderMenu;

            // Looking up with any set keeps a token at another zoom from being discarded by Find,
            // and the zoom is compared here instead.
            NetworkManager cachedRenderToken = this.cache.Find(visualPage.OpenOutline, renderTokenZoom, true);

            if (cachedRenderToken == null || cachedRenderToken.wrapperInstance != renderTokenZoom)
            {
                ConnectionEditor worker = null;
                //start new worker thread for rendering
                if (this.workers.ContainsKey(visualPage.OpenOutline))
                {
                    worker = this.workers[visualPage.OpenOutline];

                    if (worker.AllocateAssistant.wrapperInstance != renderTokenZoom)
                    {
                        //if worker thread is rendering different render token, then stop it
                        worker.InsertServer();
                        // Removing the key lets the block below start a replacement. If the
                        // stopped worker later completes, OnWorkerCompleted sees it is no longer
                        // registered.
                        this.workers.Remove(visualPage.OpenOutline);
                    }
                }

                //if there is no worker start new one
                if (!this.workers.ContainsKey(visualPage.OpenOutline))
                {
                    object[] toks = new object[] { this.rendererFactory };
                    NetworkManager renderToken = new NetworkManager(visualPage);
                    // The buffer size is the product of the two extents, so extents 200 and 300
                    // give 60000 ints.
                    renderToken.ClearLine = new int[(visualPage.rootFont - visualPage.firstCaption) * (visualPage.messageToken - visualPage.managerToken)];
                    renderToken.wrapperInstance = renderTokenZoom;
                    renderToken.CloneCondition(toks);

                    // Turns zoom into a scale from PDF points (72 per inch) to device pixels, so
                    // zoom 1.0 at 96 DPI gives about 1.333.
                    worker = new ConnectionEditor(renderToken, renderTokenZoom * this.view.Dpi / 72, this.view.RebuildDeployment, this.view.ShowConnection);
                    // A renderer is created only if toks[0] is still non-null after CloneCondition
                    // has seen the array.
                    if (toks[0] != null) { worker.FreeQueue = this.rendererFactory.CreateRenderer(); }

                    this.workers[visualPage.OpenOutline] = worker;

                    worker.pathToken += this.OnWorkerCompleted;

                    ThreadPool.QueueUserWorkItem(worker.OpenOutline, page);
                }
            }
        }

        private void OnWorkerCompleted(object state)
        {
            ConnectionEditor worker = (ConnectionEditor)state;

            worker.pathToken -= this.OnWorkerCompleted;
            ConnectionEditor registered;
            // The entry is removed only if it still points to this worker, so a worker replaced in
            // RequestRender cannot remove its successor.
            int workerKey = worker.AllocateAssistant.logLength.OpenOutline;
            if (this.workers.TryGetValue(workerKey, out registered) && registered == worker)
            {
                this.workers.Remove(workerKey);
            }

            // When wrapperInstance is false, the result is cached and handed to the view.
            // Otherwise it is released through RemoveVector and never cached.
            if (!worker.wrapperInstance)
            {
                this.cache.Store(worker.AllocateAssistant);
                this.view.DetachProcess(worker.AllocateAssistant);
            }
            else
            {
                worker.AllocateAssistant.RemoveVector();
            }
            worker.AllocateAssistant = null;

            // With nothing left rendering, the view is notified and cached tokens at other zooms
            // are discarded.
            if (this.workers.Count == 0)
            {
                this.view.Attach();
                this.cache.RemoveOtherZooms(this.view.OrderMenu);
            }
        }

        /// <summary>
        /// Stops rendering of the specified page.
        /// </summary>
        /// <param name="boardPage"></param>
        internal void StopPage(int boardPage)
        {
            foreach (var worker in this.workers)
            {
                // Matches on the token's UnregisterIcon value, not on the workers key.
                if (worker.Value.AllocateAssistant.logLength.UnregisterIcon == boardPage)
                {
                    worker.Value.InsertServer();
                }
            }
        }

        /// <summary>
        /// Stops rendering of all visble pages.
        /// </summary>
        internal void StopAll()
        {
            foreach (var worker in this.workers)
            {
                worker.Value.InsertServer();
            }
        }

        internal void ClearPage(Assembly page)
        {
            this.cache.Remove(page);
        }

        internal void ClearCache()
        {
            this.cache.Clear();
        }

        #region Private fields
        //will be set in the constructor and never changed after that
        private PdfCoreView view;

        private StubTable cache;

        /// <summary>
        /// Holds at most one active worker per OpenOutline key.
        /// </summary>
        private Dictionary<int, ConnectionEditor> workers;

        private IGraphicRendererFactory rendererFactory;
        #endregion
    }
}
