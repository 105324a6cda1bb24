/*
 * Renders tiles on one background thread that takes requests from a concurrent queue.
 * IncreaseDomain records the latest view state, enqueues the request and wakes the worker. The
 * worker checks each request against that state, renders the region into the request's pixel
 * array, copies the result into the tiles and posts RegionRendered or RegionSkipped through the
 * request's SynchronizationContext. When the queue is empty it posts QueueDrained, clears the busy
 * flag and waits on syncRoot. ConnectPartition asks the worker to stop and gets the passed event
 * set once the loop has ended.
 */
using System.Collections.Concurrent;

using System.Threading;

using MivaFen.Rendering;

using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf

{
    internal class MemoryManager

    {

        private readonly object syncRoot = new object();

        /// <summary>
        /// The field is volatile so the worker sees the change without taking the lock.
        /// </summary>
        private volatile bool rendererFactoryChanged;

        private ConcurrentQueue<PartitionResolver> requests = new ConcurrentQueue<PartitionResolver>();

        private Thread renderThread;

        private PdfRendererSettings rendererSettings;

        /// <summary>
        /// The field is volatile because the worker reads it outside the lock, both between
        /// requests and after waking.
        /// </summary>
        private volatile bool stopRequested;

        private PartitionResolver currentRequest;

        private IGraphicRendererFactory rendererFactory;

        private PartitionToken owner;

        private PdfTileRenderer tileRenderer;

        private ManualResetEventSlim stoppedEvent;

        private int lastDocumentId;

        private int lastZoom;

        /// <summary>
        /// Only the newest view state is kept, so a request queued earlier for an older document or
        /// zoom fails CheckRequest.
        /// </summary>
        private PdfDocumentView.ActivatorHelper viewState;

        /// <summary>
        /// The flag records a wake-up under syncRoot, so a Pulse that arrives before the worker
        /// reaches Wait is not lost. The worker resets it after waking.
        /// </summary>
        private bool signaled;

        internal SendOrPostCallback RegionRendered;

        internal MemoryManager(PartitionToken owner)

        {

            this.owner = owner;

            this.rendererSettings = new PdfRendererSettings();

            // The thread starts in the constructor so requests can be submitted at once. As a
            // background thread it does not keep the process alive.
            this.renderThread = new Thread(this.TestDialog);

            this.renderThread.IsBackground = true;

            this.renderThread.Name = ConditionQueue.RebuildConfig(5881);

            this.signaled = false;

            this.renderThread.Start();

        }

        internal IGraphicRendererFactory CheckClient

        {

            get

            {

                return this.rendererFactory;

            }

            set

            {

                this.rendererFactory = value;

                // The worker applies the factory before its next render.
                this.rendererFactoryChanged = true;

            }

        }

        internal bool DetachDomain

        {

            get

            {

                return this.isBusy;

            }

        }

        internal void IncreaseDomain(PartitionResolver requestToken, PdfDocumentView.ActivatorHelper settingsToken)

        {

            // The view state is set before enqueueing, so the worker that dequeues this request
            // compares it with this state or a newer one.
            this.viewState = settingsToken;

            this.lastDocumentId = requestToken.QuoteBuilder[0].ToggleConnection;

            this.lastZoom = requestToken.QuoteBuilder[0].DisableComponent;

            this.requests.Enqueue(requestToken);

            lock (this.syncRoot)

            {

                isBusy = true;

                signaled = true;

                Monitor.Pulse(this.syncRoot);

            }

        }

        internal void ConnectPartition(ManualResetEventSlim manualResetEvent)

        {

            this.stoppedEvent = manualResetEvent;

            // The flag is set before the pulse, and the worker checks it after each request, so
            // requests still in the queue are never rendered.
            this.stopRequested = true;

            lock (this.syncRoot)

            {

                signaled = true;

                Monitor.Pulse(this.syncRoot);

            }

        }

        internal void TestDialog()

        {

            this.tileRenderer = new PdfTileRenderer(0, 1);

            this.tileRenderer.TileRenderingProgress += this.OnTileRenderingProgress;

            this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();

            bool hasRequest = false;

            SynchronizationContext syncContext = null;

            while (true)

            {

                //take request and render it

                if (hasRequest = requests.TryDequeue(out currentRequest))

                {

                    // The context outlives the request so that QueueDrained is posted to the
                    // context of the last processed request.
                    syncContext = this.currentRequest.ChangeActivity;

                    PdfDocumentView.ActivatorHelper currentViewState = this.viewState;

                    //check if page data state changed

                    if (!CheckRequest(currentRequest, currentViewState))

                        continue;

                    //starting page render

                    ControlContext control = this.currentRequest.QuoteBuilder[0].ClearXmlFile;

                    // -1 is used when DisconnectTeltanex is set; otherwise the background is
                    // 0x00FFFFFF.
                    this.rendererSettings.BackgroundColor = control.DisconnectTeltanex ? -1 : (int)0x00FFFFFF; //trasparent or white color

                    // The renderer is rebuilt only on this thread, just before the first render
                    // after a factory change; a null factory clears it.
                    if (this.rendererFactoryChanged)

                    {

                        this.rendererFactoryChanged = false;

                        IGraphicRendererFactory factory = this.rendererFactory;

                        if (factory != null)

                            this.tileRenderer.GraphicRenderer = factory.CreateRenderer();

                        else

                            this.tileRenderer.GraphicRenderer = null;

                    }

                    try

                    {

                        // The source region comes from ExtractIcon as left, top, right, bottom.
                        // For example {100,200,356,456} gives origin (100,200) and a size of 256
                        // by 256.
                        this.tileRenderer.RenderTile(-1, this.currentRequest.PublishFunction, new BoundingBox(control.ClearCommand, control.UnregisterAssembly, control.ClearCommand + control.InsertMenuItem, control.UnregisterAssembly + control.CloneDeployment), control.QuoteIcon, control.FormatMenu, this.currentRequest.ExtractIcon[0], this.currentRequest.ExtractIcon[1], this.currentRequest.ExtractIcon[2] - this.currentRequest.ExtractIcon[0], this.currentRequest.ExtractIcon[3] - this.currentRequest.ExtractIcon[1], this.currentRequest.DetachDomain, this.currentRequest.IncreaseDomain, this.currentRequest.AllocateComponent, this.rendererSettings);

                    }

                    catch

                    {

                    }

                    // When this render data flag is set, no pixels are copied into the tiles and
                    // RegionSkipped is posted instead.
                    if (this.currentRequest.DeleteFile.AllocateContext)

                    {

                        syncContext.Post(this.RegionSkipped, currentRequest);

                    }

                    else

                    {

                        CopyRegionToTiles(currentRequest.PublishFunction, currentRequest.QuoteBuilder, currentRequest.ExtractIcon, true);

                        syncContext.Post(RegionRendered, currentRequest);

                    }

                    // The renderer is reset after each request so no state carries over to the
                    // next one.
                    this.tileRenderer.Reset();

                }

                if (this.stopRequested)

                    break;

                if (!hasRequest)

                {

                    // QueueDrained is posted once per drain, and only if a request was taken since
                    // the previous wait.
                    if (syncContext != null)

                        syncContext.Post(this.QueueDrained, null);

                    lock (this.syncRoot)

                    {

                        syncContext = null;

                        isBusy = false;

                        // The loop keeps Wait from returning before signaled has really been set.
                        while (!signaled)

                        {

                            Monitor.Wait(this.syncRoot);

                        }

                        signaled = false;

                    }

                    if (stopRequested)

                        break;

                }

            }

            this.tileRenderer.TileRenderingProgress -= OnTileRenderingProgress;

            // The event is set only after the loop has exited; PartitionToken.Dispose blocks on
            // it.
            stoppedEvent.Set();

            owner = null;

        }

        private void OnTileRenderingProgress()

        {

            if (this.stopRequested)

                return;

        }

        /// <summary>
        /// Returns true only when the request's first tile matches the current document id and zoom
        /// and at least one tile's ClearXmlFile.DisableComponent reports a change for the client
        /// width and height. On an id or zoom mismatch it returns false and posts nothing, so those
        /// tiles are neither redrawn nor cached. When no tile reports a change, RegionSkipped is
        /// posted here instead.
        /// </summary>
        private bool CheckRequest(PartitionResolver requestToken, PdfDocumentView.ActivatorHelper currentViewState)

        {

            if (this.currentRequest.QuoteBuilder[0].ToggleConnection != currentViewState.DeleteConnection)

                return false;

            if (this.currentRequest.QuoteBuilder[0].DisableComponent != currentViewState.OrderAssistant)

                return false;

            bool changed = false;

            for (int i = 0; i < this.currentRequest.QuoteBuilder.Count; i++)

            {

                if (this.currentRequest.QuoteBuilder[i].ClearXmlFile.DisableComponent(this.currentRequest.QuoteBuilder[i], (int)currentViewState.AllocateContext.Width, (int)currentViewState.AllocateContext.Height))

                {

                    changed = true;

                    break;

                }

            }

            if (changed)

            {

                // Every tile with DisconnectProcess false gets SavePartition with the screen dpi,
                // whether DisconnectTeltanex is off, and the logger.
                double screenDpi = currentViewState.PrintResource;

                for (int i = 0; i < this.currentRequest.QuoteBuilder.Count; i++)

                {

                    if (this.currentRequest.QuoteBuilder[i].DisconnectProcess != false) continue;

                    this.currentRequest.QuoteBuilder[i].SavePartition(this.currentRequest.QuoteBuilder[i].ClearXmlFile.DisconnectTeltanex != true, screenDpi, this.currentRequest.QuoteBuilder[i].ClearXmlFile.GenerateRegistry.Logger);

                }

            }

            else

            {

                requestToken.ChangeActivity.Post(RegionSkipped, currentRequest);

            }

            return changed;

        }

        ////cache calculated data in list

        private void CopyRegionToTiles(int[] regionSize, System.Collections.Generic.List<AssistantOptions> cachedDragQuadList, int[] pdfRegionSize, bool rendered)

        {

            // Tiles with DisconnectProcess set receive pixels through FormatMenu at their offset
            // from the region origin, with the region width as row length. For a region left of
            // 100 and a tile left of 228, the x offset is 128.
            int regionLeft = pdfRegionSize[0];

            int regionTop = pdfRegionSize[1];

            int regionWidth = pdfRegionSize[2] - pdfRegionSize[0];

            foreach (var item in cachedDragQuadList)

            {

                var left = item.IncreaseFile;

                var top = item.DisposeProcess;

                if (item.DisconnectProcess)

                {

                    item.FormatMenu(regionSize, left - regionLeft, top - regionTop, regionWidth);

                }

                // The worker passes true, so CloseTreeNode is cleared on every tile, including
                // those without DisconnectProcess.
                item.CloseTreeNode = !rendered;

            }

        }

        internal SendOrPostCallback QueueDrained;

        internal SendOrPostCallback RegionSkipped;

        private bool isBusy;

    }

}
