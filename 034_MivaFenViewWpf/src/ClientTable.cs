/*
 * Runs tile rendering on its own background thread. CleanContext stores the latest view snapshot,
 * queues a SelectionSettings request and releases a semaphore. BuildResource then wakes, drains
 * the queue and drops requests that no longer match the snapshot. It renders the rest into each
 * request's pixel buffer and posts the result through the request's SynchronizationContext using
 * the callback fields. CleanBuilder ends the loop, and the worker sets the caller's event as it
 * exits.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using System.Windows;
    using MivaFen.Annotations;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ClientTable
    {
        internal SendOrPostCallback currentNames;
        /// <summary>
        /// Posted with null after a wake-up that dequeued at least one request, once the queue is
        /// empty.
        /// </summary>
        internal SendOrPostCallback valuesDisposed;
        /// <summary>
        /// Posted with the request when it fails the visibility test or when its render data has
        /// PublishComponent set.
        /// </summary>
        internal SendOrPostCallback caption;
        private ServerFactory owner;
        private Thread workerThread;
        private ConcurrentQueue<SelectionSettings> requestQueue;
        private PdfRendererSettings rendererSettings;
        /// <summary>
        /// Written by CleanBuilder on the caller's thread and read by the worker loop.
        /// </summary>
        private volatile bool stopRequested;
        private IGraphicRendererFactory rendererFactory;
        private PdfTileRenderer tileRenderer;
        private ManualResetEventSlim stoppedEvent;
        private SemaphoreSlim requestSignal;
        private int documentId;
        private int zoom;
        /// <summary>
        /// Latest snapshot from CleanContext; every dequeued request is tested against it, not
        /// against the view it was queued under.
        /// </summary>
        private PdfDocumentView.TeltanexSerializer viewState;
        /// <summary>
        /// Set when a request is queued and cleared by the worker once the queue is empty; exposed
        /// through UncheckGroup.
        /// </summary>
        private bool isBusy;

        internal ClientTable(ServerFactory owner)
        {
            this.owner = owner;
            this.requestQueue = new ConcurrentQueue<SelectionSettings>();
            this.rendererSettings = new PdfRendererSettings();
            this.requestSignal = new SemaphoreSlim(0);
            this.workerThread = new Thread(new ThreadStart(this.BuildResource));
            this.workerThread.IsBackground = true;
            this.workerThread.Name = PackageInvoker.SearchEditor(6617);
            this.workerThread.Start();
        }

        internal IGraphicRendererFactory UpdateWindow
        {
            get { return this.rendererFactory; }
            // If the worker has already built its tile renderer, the new factory takes effect at
            // once; otherwise BuildResource uses whatever factory is set when it starts.
            set
            {
                this.rendererFactory = value;

                if (this.tileRenderer != null)
                {
                    if (this.rendererFactory != null)
                    {
                        this.tileRenderer.GraphicRenderer = this.rendererFactory.CreateRenderer();
                    }
                    else
                    {
                        this.tileRenderer.GraphicRenderer = null;
                    }
                }
            }
        }

        internal bool UncheckGroup
        {
            get { return this.isBusy; }
        }

        /// <summary>
        /// The snapshot is replaced before the request is enqueued, so the worker cannot see the
        /// new request with an older view; each call releases the semaphore once.
        /// </summary>
        internal void CleanContext(SelectionSettings request, PdfDocumentView.TeltanexSerializer viewState)
        {
            this.viewState = viewState;
            this.documentId = request.UpdateWindow[0].HideAddin;
            this.zoom = request.UpdateWindow[0].AttachBitmap;
            this.requestQueue.Enqueue(request);
            this.isBusy = true;
            this.requestSignal.Release();
        }

        internal void OrderContext()
        {
        }

        /// <summary>
        /// The event is stored before the flag is raised so it is in place when the worker exits
        /// and sets it; the Release wakes a worker blocked in Wait.
        /// </summary>
        internal void CleanBuilder(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;
            this.stopRequested = true;
            this.requestSignal.Release();
        }

        internal void BuildResource()
        {
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.TileRenderingProgress += new TileRenderingProgress(this.OnTileRenderingProgress);
            this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
            IGraphicRendererFactory factory = this.rendererFactory;
            if (factory != null)
            {
                this.tileRenderer.GraphicRenderer = factory.CreateRenderer();
            }
            SynchronizationContext syncContext = null;

            while (!this.stopRequested)
            {
                // One wake-up drains everything queued, so a later Release can find the queue
                // empty; syncContext then stays null, no completion is posted and only isBusy is
                // cleared.
                this.requestSignal.Wait();
                SelectionSettings request = null;

                while (this.requestQueue.TryDequeue(out request))
                {
                    if (this.stopRequested)
                    {
                        break;
                    }

                    syncContext = request.ClearDisk;
                    PdfDocumentView.TeltanexSerializer currentView = this.viewState;

                    // Requests with another HideAddin or AttachBitmap are dropped here with no
                    // callback; the invisible ones were already posted to caption.
                    if (!this.IsRequestCurrent(request, currentView))
                    {
                        continue;
                    }

                    ActionCollection item = request.ListCondition;
                    this.rendererSettings.BackgroundColor = item.EnableActivator ? -1 : 0xFFFFFF;

                    // An exception from RenderTile is swallowed, and the request still reaches the
                    // callbacks below.
                    try
                    {
                        // The pixel area starts at bounds[0], bounds[1] with size right minus left
                        // by bottom minus top; bounds {100, 200, 612, 456} give a 512 by 256 area
                        // at (100, 200).
                        this.tileRenderer.RenderTile(-1, request.BuildResource, new BoundingBox((double)(item.DetachOptions), (double)(item.JoinNode), (double)(item.DetachOptions + item.SortGroup), (double)(item.JoinNode + item.ReplacePath)), item.UncheckMethod, item.ToggleToolbar, request.CleanContext[0], request.CleanContext[1], request.CleanContext[2] - request.CleanContext[0], request.CleanContext[3] - request.CleanContext[1], request.ReduceNode, request.ReduceMenuItem, request.CleanBuilder, this.rendererSettings);
                    }
                    catch
                    {
                    }

                    if (!request.OrderContext.PublishComponent)
                    {
                        this.CopyTiles(request.BuildResource, request.UpdateWindow, request.CleanContext, true);
                        syncContext.Post(this.currentNames, request);
                    }
                    else
                    {
                        syncContext.Post(this.caption, request);
                    }

                    // Drops the render list and render data after posting; ServerFactory's
                    // handlers read only the tiles, item and appearance index.
                    this.tileRenderer.Reset();
                    request.CleanBuilder = null;
                    request.OrderContext = null;
                    request = null;
                }

                if (!this.stopRequested)
                {
                    if (syncContext != null)
                    {
                        syncContext.Post(this.valuesDisposed, null);
                    }

                    syncContext = null;
                    this.isBusy = false;
                }
            }

            // Reached only after a stop; requests still queued are abandoned, and setting the
            // event releases the thread waiting in ServerFactory.Dispose.
            this.requestQueue = null;
            this.tileRenderer.TileRenderingProgress -= new TileRenderingProgress(this.OnTileRenderingProgress);
            this.stoppedEvent.Set();
            this.owner = null;
        }

        private void OnTileRenderingProgress()
        {
        }

        /// <summary>
        /// Current means the first tile's HideAddin and AttachBitmap equal the snapshot's
        /// ProcessSelection and ShowCondition, and at least one tile passes ToggleActivator for the
        /// snapshot size. An empty tile list is not current. Current requests run PrintDrive on
        /// each tile whose ViewXmlFile is false.
        /// </summary>
        private bool IsRequestCurrent(SelectionSettings request, PdfDocumentView.TeltanexSerializer currentView)
        {
            bool visible = false;

            if (request.UpdateWindow.Count > 0)
            {
                if (request.UpdateWindow[0].HideAddin != currentView.ProcessSelection)
                {
                    return false;
                }

                if (request.UpdateWindow[0].AttachBitmap != currentView.ShowCondition)
                {
                    return false;
                }

                for (int i = 0; i < request.UpdateWindow.Count; i++)
                {
                    if (request.ListCondition.ToggleActivator(request.UpdateWindow[i], (int)currentView.PublishComponent.Width, (int)currentView.PublishComponent.Height))
                    {
                        visible = true;
                        break;
                    }
                }
            }

            if (visible)
            {
                double dpi = currentView.ProcessAssistant;

                for (int i = 0; i < request.UpdateWindow.Count; i++)
                {
                    if (!request.UpdateWindow[i].ViewXmlFile)
                    {
                        request.UpdateWindow[i].PrintDrive(!request.ListCondition.EnableActivator, dpi, request.RegisterMemory);
                    }
                }
            }
            else
            {
                request.ClearDisk.Post(this.caption, request);
            }

            return visible;
        }

        /// <summary>
        /// Copies tile pixels from the shared buffer, offset by the region's top-left and using the
        /// region width as stride. For bounds {100, 200, 612, 456}, a tile at (356, 200) reads from
        /// (256, 0) with stride 512. Only ViewXmlFile tiles are copied, but every tile's
        /// ProcessRegistry becomes !rendered.
        /// </summary>
        private void CopyTiles(int[] pixels, List<ActivatorContext> tiles, int[] bounds, bool rendered)
        {
            int left = bounds[0];
            int top = bounds[1];
            int width = bounds[2] - bounds[0];

            foreach (ActivatorContext tile in tiles)
            {
                int x = tile.SelectSolution;
                int y = tile.ToggleActivator;

                if (tile.ViewXmlFile)
                {
                    tile.DetachOutline(pixels, x - left, y - top, width);
                }

                tile.ProcessRegistry = !rendered;
            }
        }
    }
}
