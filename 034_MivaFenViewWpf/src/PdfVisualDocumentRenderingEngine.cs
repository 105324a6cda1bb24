/*
 * Renders page and annotation tiles off the UI thread and keeps finished tiles in a small cache.
 * RequestTiles takes each wanted tile from TileCache or marks it for rendering, then gathers the
 * tiles not already pending into one RenderingTask that covers their joint bounds and queues it on
 * RenderingDispatcher. The dispatcher's background thread drains its queue. It drops tasks whose
 * document, zoom or visibility no longer match the latest view state, renders the rest into a
 * pixel array and copies the pixels into each tile. Results are posted back through the task's
 * SynchronizationContext to OnTaskCompleted or OnTaskDiscarded, and QueueEmptied follows a drain
 * that handled at least one task.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using MivaFen.View;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class PdfVisualDocumentRenderingEngine : IDisposable
    {
        #region locals members
        private uint nextTaskId = 0U;
        private IPdfView context;
        private RenderingDispatcher dispatcher;
        /// <summary>
        /// One array is kept and handed to each new task; it is replaced only when a chunk needs
        /// more pixels than it holds.
        /// </summary>
        private int[] pixelBuffer;
        private TileCache cache;
        #endregion local members

        internal PdfVisualDocumentRenderingEngine(IPdfView context)
        {
            this.context = context;
            this.cache = new TileCache();

            this.dispatcher = new RenderingDispatcher(this);
            // These handlers are posted through each task's SynchronizationContext, so they run on
            // the context that requested the tiles.
            this.dispatcher.TaskCompleted += this.OnTaskCompleted;
            this.dispatcher.TaskDiscarded += this.OnTaskDiscarded;
            this.dispatcher.QueueEmptied += this.OnQueueEmptied;
        }

        internal IPdfView Context
        {
            get { return this.context; }
        }

        internal TileCache Cache
        {
            get { return this.cache; }
        }

        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get { return this.dispatcher.GraphicRendererFactory; }
            set { this.dispatcher.GraphicRendererFactory = value; }
        }

        internal bool IsRendering
        {
            get { return this.dispatcher.IsBusy; }
        }

        /// <summary>
        /// Returns the tiles to draw now: rendered ones with their images, others as placeholders
        /// filled when their task completes. Because pendingTiles is kept across calls, a tile
        /// requested again while in flight is not queued a second time.
        /// </summary>
        internal Dictionary<long, Tile> RequestTiles(TiledItem source, Dictionary<long, Tile> tiles, PendingTileSet pendingTiles, int layer, double scaleX, double scaleY)
        {
            Dictionary<long, Tile> result = new Dictionary<long, Tile>();

            List<Tile> missingItems = new List<Tile>();

            foreach (var tile in tiles)
            {
                // Acquire gives either a cached tile, taken out of the cache while in use, or the
                // requested tile flagged NeedsRendering and IsPending.
                Tile item = this.cache.Acquire(tile.Value);

                // A tile with NeedsRendering false needs no rendering and is returned under the
                // caller's key.
                if (item.NeedsRendering == false)
                {
                    result.Add(tile.Key, item);
                    continue;
                }

                // Only tiles not yet in the pending set go into the new task; their old image is
                // cleared and they join the pending set.
                if (pendingTiles.Contains(tile.Value) == false)
                {
                    missingItems.Add(item);
                    item.ClearImage();
                    pendingTiles.Add(item);
                }

                // Tiles that need rendering are keyed by their own Key, which may differ
                // from the request key.
                result.Add(item.Key, item);
            }

            // All missing tiles of this request go into a single task, rendered as one chunk.
            if (missingItems.Count > 0)
            {
                // Page tiles come from a PageContainer; any other source must be an
                // AnnotationElement for the branch below.
                PageContainer missingGroup = source as PageContainer;

                if (missingGroup != null)
                {
                    missingGroup.BeginRendering();
                }

                int[] chunkDimensions = this.ComputeBounds(missingItems);

                PageRenderData eventargs = null;
                PdfRenderList list = null;

                if (missingGroup != null)
                {
                    eventargs = this.context.Document.RequestPageRender(this.context.UISyncContext, missingGroup.VisualPage.Page);
                    list = eventargs.PageRenderList;
                }
                else
                {
                    AnnotationElement missingItem = source as AnnotationElement;
                    var page = missingItem.VisualAnnotation.VisualPage.Page;
                    var annotation = missingItem.VisualAnnotation.Annotation;
                    var annotationIndex = page.Annotations.IndexOf(annotation);

                    // A Marked annotation gets an annotation-only render and its mark is cleared,
                    // so the next request uses the page render data.
                    if (missingItem.VisualAnnotation.Marked)
                    {
                        eventargs = this.context.Document.RequestAnnotationRender(this.context.UISyncContext, annotation);
                        missingItem.VisualAnnotation.Marked = false;
                    }
                    else
                    {
                        eventargs = this.context.Document.RequestPageRender(this.context.UISyncContext, page);
                    }

                    // Each annotation has two render lists and layer picks one; annotation 3 on
                    // layer 1 uses list 7.
                    list = eventargs.AnnotationRenderLists[2 * annotationIndex + layer];
                }

                // Stored back into the field so a larger buffer is reused by later requests.
                this.pixelBuffer = this.GetPixelBuffer(chunkDimensions);

                // create task
                RenderingTask task = new RenderingTask(this.context.UISyncContext, source, missingItems, chunkDimensions, scaleX, scaleY, eventargs, list, this.pixelBuffer);
                task.Layer = layer;
                task.Id = this.nextTaskId++;
                // The dispatcher compares every task it runs against the most recent of these
                // snapshots.
                this.dispatcher.Enqueue(task, new PdfDocumentView.ViewState(this.context.DocumentID, this.context.ScaledZoom, this.context.ScreenDpi, this.context.AvailableClientSize));
            }

            return result;
        }

        /// <summary>
        /// Runs on the UI context. Tiles not marked IsDisposed go back into the cache without being
        /// disposed.
        /// </summary>
        private void OnTaskDiscarded(object state)
        {
            RenderingTask task = (RenderingTask)state;
            task.Source.OnTilesDiscarded(task.Items, task.Layer);

            foreach (var item in task.Items)
            {
                // IsPending must be cleared first, because TileCache.Add ignores pending tiles.
                item.IsPending = false;

                if (item.IsDisposed)
                {
                    item.Dispose();
                    continue;
                }

                this.cache.Add(item);
            }

            // This list is the missing-tile list built in RequestTiles; emptying it ends the
            // task's hold on the tiles.
            task.ClearItems();
        }

        /// <summary>
        /// Completed tiles are handed to the source through OnTilesRendered rather than put back
        /// into the cache.
        /// </summary>
        private void OnTaskCompleted(object state)
        {
            RenderingTask task = (RenderingTask)state;

            foreach (var item in task.Items)
            {
                item.NeedsRendering = false;
                item.IsPending = false;

                if (item.IsDisposed)
                {
                    item.Dispose();
                }
            }

            task.Source.OnTilesRendered(task.Items, true, task.Layer, this.context.ExtraData);
            task.ClearItems();
        }

        private void OnQueueEmptied(object state)
        {
            this.context.RenderingRequestsCompleted();
        }

        /// <summary>
        /// Matching cached tiles stay cached but are flagged, so the next RequestTiles that
        /// acquires them queues them again.
        /// </summary>
        internal void InvalidateTiles(int id)
        {
            this.cache.Invalidate(id);
        }

        /// <summary>
        /// Disposes every tile still in the cache; tiles taken out by Acquire are not touched.
        /// </summary>
        internal void Reset()
        {
            this.dispatcher.Reset();
            this.cache.Clear();
        }

        /// <summary>
        /// Returns the union rectangle as {left, top, right, bottom} with right and bottom
        /// exclusive; tiles at (0,0) and (256,0), each 256×256, give {0, 0, 512, 256}. It is only
        /// called with a non-empty list.
        /// </summary>
        private int[] ComputeBounds(List<Tile> items)
        {
            int minColumn = int.MaxValue;
            int minRow = int.MaxValue;
            int maxColumn = int.MinValue;
            int maxRow = int.MinValue;

            foreach (Tile source in items)
            {
                Tile item = source;

                int column = item.Left;
                int row = item.Top;
                int width = item.ImageWidth;
                int height = item.ImageHeight;

                if (column < minColumn)
                {
                    minColumn = column;
                }

                if (row < minRow)
                {
                    minRow = row;
                }

                if (column + width > maxColumn)
                {
                    maxColumn = column + width;
                }

                if (row + height > maxRow)
                {
                    maxRow = row + height;
                }
            }

            int[] chunkDimensions = new int[] { minColumn, minRow, maxColumn, maxRow };

            return chunkDimensions;
        }

        /// <summary>
        /// Grows with 256 spare pixels on each side length; bounds {0, 0, 512, 256} need 131072
        /// ints and get (512+256)×(256+256) = 393216.
        /// </summary>
        internal int[] GetPixelBuffer(int[] bounds)
        {
            int width = bounds[2] - bounds[0];
            int height = bounds[3] - bounds[1];

            if (this.pixelBuffer == null || this.pixelBuffer.Length < width * height)
            {
                this.pixelBuffer = new int[(width + 256) * (height + 256)];
            }

            return this.pixelBuffer;
        }

        /// <summary>
        /// Blocks until the render thread has left its loop and set the event, and only then
        /// disposes the cache.
        /// </summary>
        public void Dispose()
        {
            ManualResetEventSlim hasExitedEvent = new ManualResetEventSlim(false);
            this.dispatcher.Stop(hasExitedEvent);
            hasExitedEvent.Wait();
            hasExitedEvent.Dispose();
            this.dispatcher.TaskCompleted -= this.OnTaskCompleted;
            this.dispatcher.TaskDiscarded -= this.OnTaskDiscarded;
            this.dispatcher = null;
            this.cache.Dispose();
        }
    }

    /// <summary>
    /// Least-recently-used tile store keyed by Key, evicting the entries with the oldest
    /// access ticks once Capacity is exceeded.
    /// </summary>
    internal class TileCache : IDisposable
    {
        #region local class

        /// <summary>
        /// Pairs a tile with its last access time in DateTime.Now ticks, set in Add and refreshed
        /// on each Acquire hit.
        /// </summary>
        class CacheEntry
        {
            internal Tile item = null;
            internal long lastAccessTicks;

            internal CacheEntry(Tile item)
            {
                this.item = item;
            }

            public override string ToString()
            {
                return this.item.ToString();
            }
        }

        #endregion local class

        #region local members
        private bool disposed = false;
        private int capacity;
        private Dictionary<long, CacheEntry> entries;
        #endregion local members

        internal TileCache()
        {
            // Default size; a smaller Capacity set later evicts nothing until the next Add.
            capacity = 32;
            entries = new Dictionary<long, CacheEntry>();
            this.disposed = false;
        }

        internal int Capacity
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        internal int Count
        {
            get { return entries.Count; }
        }

        internal void AddRange(List<Tile> items)
        {
            foreach (Tile item in items)
            {
                this.Add(item);
            }
        }

        internal void Add(Tile item)
        {
            // Tiles still owned by a pending task, or marked IsDisposed, are never cached.
            if (item.IsPending || item.IsDisposed)
            {
                return;
            }

            CacheEntry buildingItem = new CacheEntry(item);
            buildingItem.lastAccessTicks = DateTime.Now.Ticks;
            CacheEntry previous;
            // Replacing a key held by a different Tile object disposes the older tile; adding the
            // same object again only refreshes its time.
            if (entries.TryGetValue(item.Key, out previous) && !object.ReferenceEquals(previous.item, item))
            {
                previous.item.Dispose();
            }

            entries[item.Key] = buildingItem;

            if (entries.Count > this.capacity)
            {
                // Each pass scans every entry for the oldest time and disposes it; with capacity
                // 32 and 33 entries, one pass removes the oldest, normally keeping the entry just
                // added.
                while (entries.Count > capacity)
                {
                    long minValue = long.MaxValue;
                    long minId = 0;

                    foreach (var entry in entries)
                    {
                        if (entry.Value.lastAccessTicks < minValue)
                        {
                            minValue = entry.Value.lastAccessTicks;
                            minId = entry.Key;
                        }
                    }

                    // The loop stops only if no entry is found; a key of 0 or below (an annotation
                    // tile of layer 1 has the top bit set) is evicted like any other.
                    if (minValue == long.MaxValue)
                    {
                        break;
                    }

                    var evicted = entries[minId].item;
                    evicted.Dispose();
                    entries.Remove(minId);
                }
            }
        }

        /// <summary>
        /// A cached tile matching on Pass is taken out of the cache and returned as it
        /// is. Otherwise, when the cache is full, the least-matching old entry is reused for the
        /// new tile and marked for rendering.
        /// </summary>
        internal Tile Acquire(Tile item)
        {
            Tile result = null;
            var mustRemoveItem = false;

            if (entries.ContainsKey(item.Key))
            {
                entries[item.Key].lastAccessTicks = DateTime.Now.Ticks;
                result = entries[item.Key].item;
                // A cached tile is handed out only when its Pass equals the requested one;
                // otherwise the cached entry stays and the request counts as a miss.
                mustRemoveItem = result.Pass == item.Pass;
            }

            if (mustRemoveItem)
            {
                // A handed-out tile leaves the cache, so eviction cannot dispose it while in use;
                // it returns through Add.
                entries.Remove(item.Key);
            }
            else
            {
                result = null;

                if (entries.Count < capacity)
                {
                    result = item;
                }
                else if (result == null)
                {
                    result = item;
                }
                else
                {
                    entries.Remove(result.Key);
                    result.SetImageDataFrom(item);
                    result.ApplyImage(result.Image, !item.IsPageTile);
                }

                // On a miss the returned tile is flagged for rendering and pending, so Add will
                // not cache it until IsPending is cleared.
                result.NeedsRendering = true;
                result.IsPending = true;
            }

            return result;
        }

        /// <summary>
        /// Flags matching tiles instead of removing them.
        /// </summary>
        internal void Invalidate(int id)
        {
            foreach (var entry in entries)
            {
                if (entry.Value.item.ItemId == id)
                {
                    entry.Value.item.NeedsRendering = true;
                }
            }
        }

        internal void Clear()
        {
            foreach (var entry in entries)
            {
                entry.Value.item.Dispose();
            }

            entries.Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guards against a second Dispose disposing the tiles twice.
            if (!this.disposed)
            {
                this.Clear();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Owns one background thread, started in the constructor, that takes RenderingTasks from a
    /// concurrent queue whenever the semaphore is released.
    /// </summary>
    internal class RenderingDispatcher
    {
        #region local members
        private PdfVisualDocumentRenderingEngine engine;
        private Thread thread;
        private ConcurrentQueue<RenderingTask> tasks;
        private PdfRendererSettings rendererSettings;
        private volatile bool stopRequested;
        private IGraphicRendererFactory graphicRendererFactory = null;
        private volatile bool graphicRendererFactoryChanged;
        private PdfTileRenderer tileRenderer;
        private ManualResetEventSlim exitedEvent;
        private SemaphoreSlim taskSignal;
        private int lastDocumentId;
        private int lastZoom;
        /// <summary>
        /// Overwritten by each Enqueue, so every queued task is checked against the newest view and
        /// not the view at its own enqueue.
        /// </summary>
        private PdfDocumentView.ViewState viewState;
        internal SendOrPostCallback TaskCompleted;
        internal SendOrPostCallback QueueEmptied;
        internal SendOrPostCallback TaskDiscarded;
        private bool isBusy;
        #endregion local members

        internal RenderingDispatcher(PdfVisualDocumentRenderingEngine engine)
        {
            this.engine = engine;
            tasks = new ConcurrentQueue<RenderingTask>();
            rendererSettings = new PdfRendererSettings();
            taskSignal = new SemaphoreSlim(0);
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "MivaFen.Rendering.Wpf.PdfDocumentRenderer dispatcher";
            thread.Start();
        }

        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get { return this.graphicRendererFactory; }
            set
            {
                this.graphicRendererFactory = value;

                // The render thread applies the factory before its next task.
                this.graphicRendererFactoryChanged = true;
            }
        }

        internal bool IsBusy
        {
            get { return this.isBusy; }
        }

        internal void Enqueue(RenderingTask task, PdfDocumentView.ViewState viewState)
        {
            this.viewState = viewState;

            // Reads the first tile, so the task must have at least one; RequestTiles only enqueues
            // non-empty tasks.
            this.lastDocumentId = task.Items[0].DocumentId;
            this.lastZoom = task.Items[0].Zoom;
            this.tasks.Enqueue(task);
            this.isBusy = true;
            // One release per task; since Run drains the whole queue on each wake, leftover counts
            // only cause wakes that find it empty.
            this.taskSignal.Release();
        }

        internal void Reset()
        {
        }

        internal void Stop(ManualResetEventSlim exitedEvent)
        {
            this.exitedEvent = exitedEvent;
            this.stopRequested = true;
            // The release wakes the thread if it is blocked in Wait, so it can see stopRequested
            // and exit.
            this.taskSignal.Release();
        }

        internal void Run()
        {
            // The tile renderer is created and used only on this thread.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.TileRenderingProgress += this.OnTileRenderingProgress;
            this.tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
            SynchronizationContext syncContext = null;

            while (!this.stopRequested)
            {
                this.taskSignal.Wait();
                RenderingTask task;
                while (this.tasks.TryDequeue(out task))
                {
                    if (this.stopRequested)
                    {
                        break;
                    }

                    // Remembered so QueueEmptied goes to the context of the last task handled.
                    syncContext = task.SyncContext;

                    var documentOptions = this.viewState;

                    // When PrepareTask returns false it has already posted TaskDiscarded.
                    if (this.PrepareTask(task, documentOptions) == false)
                    {
                        continue;
                    }

                    var mode = task.Source;

                    // -1 is used when IsPage is set, and opaque white otherwise.
                    this.rendererSettings.BackgroundColor = mode.IsPage ? -1 : 0x00FFFFFF;

                    // A factory change is applied between tasks, never during a render.
                    if (this.graphicRendererFactoryChanged)
                    {
                        this.graphicRendererFactoryChanged = false;
                        IGraphicRendererFactory factory = this.graphicRendererFactory;
                        this.tileRenderer.GraphicRenderer = factory != null ? factory.CreateRenderer() : null;
                    }

                    try
                    {
                        // Renders the chunk given by Bounds (origin plus width and height) into
                        // task.Pixels; any exception is caught, and the task still goes on to the
                        // step below.
                        this.tileRenderer.RenderTile(-1, task.Pixels, new BoundingBox(mode.ImageLeft, mode.ImageTop, mode.ImageLeft + mode.Width, mode.ImageTop + mode.Height), mode.PageBox, mode.PageRotation, task.Bounds[0], task.Bounds[1], task.Bounds[2] - task.Bounds[0], task.Bounds[3] - task.Bounds[1], task.ScaleX, task.ScaleY, task.RenderList, this.rendererSettings);
                    }
                    catch
                    {
                    }

                    // When CheckBuilder is set, the pixels are not copied and the tiles take the
                    // discard path.
                    if (!task.RenderArgs.CheckBuilder)
                    {
                        this.CopyPixels(task.Pixels, task.Items, task.Bounds, true);
                        syncContext.Post(this.TaskCompleted, task);
                    }
                    else
                    {
                        syncContext.Post(this.TaskDiscarded, task);
                    }

                    // Dropping the render data here releases it before the next task.
                    this.tileRenderer.Reset();
                    task.RenderList = null;
                    task.RenderArgs = null;
                    task = null;
                }

                if (!this.stopRequested)
                {
                    // syncContext is null after a wake that found the queue empty, so QueueEmptied
                    // is only posted after at least one task, including tasks that were discarded.
                    if (syncContext != null)
                    {
                        syncContext.Post(this.QueueEmptied, null);
                    }

                    syncContext = null;
                    this.isBusy = false;
                }
            }

            this.tasks = null;
            this.tileRenderer.TileRenderingProgress -= this.OnTileRenderingProgress;
            // Releases the Wait in the engine's Dispose; Stop must have supplied the event.
            this.exitedEvent.Set();
            this.engine = null;
        }

        private void OnTileRenderingProgress()
        {
        }

        /// <summary>
        /// Keeps a task only if its first tile still matches the view's document and zoom and at
        /// least one tile is visible in the client size; otherwise it posts TaskDiscarded and
        /// returns false. A task with no items is discarded.
        /// </summary>
        private bool PrepareTask(RenderingTask task, PdfDocumentView.ViewState viewState)
        {
            bool rerender = false;

            if (task.Items.Count > 0)
            {
                if (task.Items[0].DocumentId != viewState.DocumentId || task.Items[0].Zoom != viewState.Zoom)
                {
                    task.SyncContext.Post(this.TaskDiscarded, task);
                    return false;
                }

                for (int i = 0; i < task.Items.Count; i++)
                {
                    // One visible tile is enough; every tile of the task is then rendered.
                    if (task.Source.IsTileVisible(task.Items[i], (int)viewState.ClientSize.Width, (int)viewState.ClientSize.Height))
                    {
                        rerender = true;
                        break;
                    }
                }
            }

            if (rerender)
            {
                double density = viewState.Dpi;

                for (int i = 0; i < task.Items.Count; i++)
                {
                    // Images are allocated here, on the render thread, at the view's dpi, with the
                    // first argument true for non-page sources.
                    if (!task.Items[i].HasImage)
                    {
                        task.Items[i].AddImage(!task.Source.IsPage, density, task.Logger);
                    }
                }
            }
            else
            {
                task.SyncContext.Post(this.TaskDiscarded, task);
            }

            return rerender;
        }

        /// <summary>
        /// The pixel array has row stride equal to the chunk width, and each tile copies from its
        /// offset in the chunk; with bounds {256, 0, 768, 256}, a tile at Left 512 reads from (256,
        /// 0) with stride 512.
        /// </summary>
        private void CopyPixels(int[] pixels, List<Tile> items, int[] bounds, bool completed)
        {
            int x0 = bounds[0];
            int y0 = bounds[1];
            var stride = bounds[2] - bounds[0];

            foreach (var item in items)
            {
                int column = item.Left;
                int row = item.Top;

                if (item.HasImage)
                {
                    item.CopyImageData(pixels, column - x0, row - y0, stride);
                }

                // The only caller passes completed true, which clears NeedsRendering.
                item.NeedsRendering = !completed;
            }
        }
    }

    /// <summary>
    /// Carries one chunk request from the UI side to the render thread and back; Items is the list
    /// built by RequestTiles and emptied by the UI handlers.
    /// </summary>
    internal class RenderingTask
    {
        #region local members
        private ViewerLog logger;
        private TiledItem source;
        private SynchronizationContext syncContext;
        private List<Tile> items;
        private uint id;
        private int[] bounds;
        private PageRenderData renderArgs;
        private PdfRenderList renderList;
        private int[] pixels;
        private int layer;
        private bool handled;
        private double scaleX;
        private double scaleY;
        #endregion local members

        internal RenderingTask(SynchronizationContext syncContext, TiledItem source, List<Tile> items, int[] bounds, double scaleX, double scaleY, PageRenderData renderArgs, PdfRenderList renderList, int[] pixels)
        {
            this.syncContext = syncContext;
            this.source = source;
            this.items = items;
            this.bounds = bounds;
            this.scaleX = scaleX;
            this.scaleY = scaleY;
            this.renderArgs = renderArgs;
            this.renderList = renderList;
            this.pixels = pixels;
            // The source's Viewer.Logger must be a ViewerLog, or this cast throws.
            this.logger = (ViewerLog)source.Viewer.Logger;
        }

        internal ViewerLog Logger
        {
            get { return this.logger; }
        }

        internal TiledItem Source
        {
            get { return this.source; }
        }

        internal SynchronizationContext SyncContext
        {
            get { return this.syncContext; }
        }

        internal List<Tile> Items
        {
            get { return this.items; }
        }

        internal uint Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        internal int[] Bounds
        {
            get { return this.bounds; }
        }

        internal PageRenderData RenderArgs
        {
            get { return this.renderArgs; }
            set { this.renderArgs = value; }
        }

        internal PdfRenderList RenderList
        {
            get { return this.renderList; }
            set { this.renderList = value; }
        }

        internal int[] Pixels
        {
            get { return this.pixels; }
        }

        internal int Layer
        {
            get { return this.layer; }
            set { this.layer = value; }
        }

        internal bool Handled
        {
            get { return this.handled; }
            set { this.handled = value; }
        }

        internal double ScaleX
        {
            get { return this.scaleX; }
        }

        internal double ScaleY
        {
            get { return this.scaleY; }
        }

        internal void ClearItems()
        {
            this.items.Clear();
        }
    }
}
