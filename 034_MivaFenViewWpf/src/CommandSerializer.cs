/*
 * Renders PDF page tiles on one background thread, so the caller's thread only queues work and
 * receives results. RequestTileRender stores the newest view settings, enqueues a WindowTable and
 * pulses a monitor. The worker loop in RenderingHandler drains the queue and drops tasks that
 * VerifyTask rejects. It renders the rest into each task's pixel buffer, copies the pixels into
 * the tiles and posts a callback to the task's SynchronizationContext. When the queue runs dry,
 * the worker posts AllTilesRenderedCallback and sleeps until the next request, or until
 * RequestRendererTermination makes it exit and set the caller's event.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class CommandSerializer
    {
        private PartitionConverter _owner;
        private Thread _renderingThread;
        private ConcurrentQueue<WindowTable> _taskQueue;
        private PdfRendererSettings _rendererSettings;
        /// <summary>
        /// Volatile because the worker polls it without taking _syncObject.
        /// </summary>
        private volatile bool _isTerminationRequested;
        private WindowTable _currentTask;
        private IGraphicRendererFactory _graphicRendererFactory;
        private PdfTileRenderer _renderer;
        private ManualResetEventSlim _terminationSignal;
        private int _lastRequestId;
        private int _lastDpi;
        /// <summary>
        /// Newest settings from the caller. The worker copies this into a local for each task, so a
        /// task queued under older settings is checked against the newest ones and rejected by
        /// VerifyTask.
        /// </summary>
        private PdfDocumentView.DirectorySettings _viewSettings;
        /// <summary>
        /// Set under _syncObject before each Pulse and cleared by the worker after waking. A pulse
        /// that arrives while the worker is still rendering is therefore not lost: the wait loop
        /// sees the flag and skips Monitor.Wait.
        /// </summary>
        private bool _wakeUp;
        /// <summary>
        /// These run through each task's SynchronizationContext rather than on the worker. They
        /// must be assigned before the first task is queued.
        /// </summary>
        internal SendOrPostCallback TileRenderedCallback;
        internal SendOrPostCallback AllTilesRenderedCallback;
        internal SendOrPostCallback TileRenderCancelledCallback;
        /// <summary>
        /// True from a request until the worker next finds the queue empty; both writes happen
        /// under _syncObject.
        /// </summary>
        private bool _isAnyTaskQueued;
        private object _syncObject = new object();
        /// <summary>
        /// Read and cleared by the worker before a render, so a new factory takes effect between
        /// tasks, never during one.
        /// </summary>
        private volatile bool _isGraphicRendererFactoryChanged;

        internal CommandSerializer(PartitionConverter owner)
        {
            _owner = owner;
            _taskQueue = new ConcurrentQueue<WindowTable>();
            _rendererSettings = new PdfRendererSettings();
            // The thread starts here, so the renderer is created and used only on the worker
            // thread.
            _renderingThread = new Thread(RenderingHandler);
            _renderingThread.IsBackground = true;
            _renderingThread.Name = "TileRenderingThread";
            _wakeUp = false;
            _syncObject = new object();
            _renderingThread.Start();
        }

        /// <summary>
        /// Swapping the factory makes the worker replace the renderer's graphic renderer before it
        /// renders the next task.
        /// </summary>
        internal IGraphicRendererFactory GraphicRendererFactory
        {
            get { return _graphicRendererFactory; }
            set
            {
                _graphicRendererFactory = value;
                _isGraphicRendererFactoryChanged = true;
            }
        }

        internal bool IsAnyTaskQueued => _isAnyTaskQueued;

        /// <summary>
        /// Needs at least one tile, since tile 0 is read. Settings are stored before the enqueue so
        /// the worker verifies the task against them. The queue itself is lock-free; only the
        /// wake-up handshake takes the lock.
        /// </summary>
        internal void RequestTileRender(WindowTable renderTask, PdfDocumentView.DirectorySettings viewSettings)
        {
            _viewSettings = viewSettings;
            _lastRequestId = renderTask.Tiles[0].UncheckSymbol;
            _lastDpi = renderTask.Tiles[0].DeleteBookmark;

            _taskQueue.Enqueue(renderTask);

            lock (_syncObject)
            {
                _isAnyTaskQueued = true;
                _wakeUp = true;
                Monitor.Pulse(_syncObject);
            }
        }

        /// <summary>
        /// The event is stored before the flag so that the worker, once it sees the flag, has an
        /// event to set. The worker finishes the task in hand and then exits.
        /// </summary>
        internal void RequestRendererTermination(ManualResetEventSlim manualResetEvent)
        {
            _terminationSignal = manualResetEvent;
            _isTerminationRequested = true;

            lock (_syncObject)
            {
                _wakeUp = true;
                Monitor.Pulse(_syncObject);
            }
        }

        internal void RenderingHandler()
        {
            _renderer = new PdfTileRenderer(0, 1);
            _renderer.TileRenderingProgress += OnTileRenderingProgress;
            _renderer.RenderNodeProvider = new MivaFen.Rendering.Core.PdfRenderNode.PdfRenderNodeViewerProvider();

            var hasWork = false;
            SynchronizationContext taskContext = null;
            while (true)
            {
                // hasWork keeps the dequeue result so the code below can tell a handled task from
                // an empty queue.
                if (hasWork = _taskQueue.TryDequeue(out _currentTask))
                {
                    // Kept across iterations so AllTilesRenderedCallback goes to the context of
                    // the last task handled.
                    taskContext = _currentTask.SyncContext;
                    var viewSettings = _viewSettings;

                    // Rejected tasks skip rendering, the cancel check and the renderer reset.
                    // VerifyTask has already posted the cancel callback for invisible ones.
                    if (!VerifyTask(_currentTask, viewSettings))
                        continue;

                    var pageView = _currentTask.Tiles[0].UncheckAddin;
                    // Opaque pages get -1 and others 0x00FFFFFF; the two values differ only in the
                    // top byte.
                    _rendererSettings.BackgroundColor = pageView.IsOpaque ? -1 : 0x00FFFFFF;
                    var renderArea = _currentTask.PdfRenderRectangle;
                    if (_isGraphicRendererFactoryChanged)
                    {
                        // Cleared before the factory is read, so a setter running between these
                        // lines still leaves the flag set for the next task.
                        _isGraphicRendererFactoryChanged = false;
                        var factory = _graphicRendererFactory;
                        if (factory != null)
                            _renderer.GraphicRenderer = factory.CreateRenderer();
                        else
                            _renderer.GraphicRenderer = null;
                    }
                    // Exceptions from rendering are caught so the worker keeps running and the
                    // task still gets its rendered or cancelled callback.
                    try
                    {
                        // The render rectangle is stored as left, top, right, bottom and passed as
                        // origin plus size. For example, {512, 0, 1024, 400} becomes x 512, y 0,
                        // width 512, height 400. The page's image box is built from ImageBoxX/Y
                        // plus Width/Height.
                        _renderer.RenderTile(-1, _currentTask.Pixels, new BoundingBox(pageView.ImageBoxX, pageView.ImageBoxY, pageView.ImageBoxX + pageView.Width, pageView.ImageBoxY + pageView.Height), pageView.VisibleBox, pageView.Rotation, renderArea[0], renderArea[1], renderArea[2] - renderArea[0], renderArea[3] - renderArea[1], _currentTask.ScaleX, _currentTask.ScaleY, _currentTask.PdfRenderList, _rendererSettings);
                    }
                    catch
                    {
                    }
                    // Cancellation is checked after rendering; a cancelled task's pixels are never
                    // copied into its tiles.
                    if (!_currentTask.CancelState.LoadDomain)
                    {
                        CopyTiles(_currentTask.Pixels, _currentTask.Tiles, _currentTask.PdfRenderRectangle, true);
                        taskContext.Post(TileRenderedCallback, _currentTask);
                    }
                    else
                    {
                        taskContext.Post(TileRenderCancelledCallback, _currentTask);
                    }
                    _renderer.Reset();
                }
                // Checked after each task, so tasks still queued at termination are never
                // rendered.
                if (_isTerminationRequested)
                    break;
                if (!hasWork)
                {
                    // Posted only when a task was handled since the last sleep, because
                    // taskContext is cleared below.
                    if (taskContext != null)
                        taskContext.Post(AllTilesRenderedCallback, null);
                    lock (_syncObject)
                    {
                        taskContext = null;
                        _isAnyTaskQueued = false;
                        // Looping on the flag covers both a pulse sent before this wait and a
                        // wake-up without a pulse.
                        while (!_wakeUp)
                            Monitor.Wait(_syncObject);
                        _wakeUp = false;
                    }
                    if (_isTerminationRequested)
                        break;
                }
            }

            _renderer.TileRenderingProgress -= OnTileRenderingProgress;
            _terminationSignal.Set();
            _owner = null;
        }

        private void OnTileRenderingProgress()
        {
        }

        /// <summary>
        /// Returns false without posting when tile 0's UncheckSymbol or DeleteBookmark no longer
        /// match FindView or EnableNetwork. Otherwise the task passes if any tile is visible in an
        /// area of LoadDomain's size. Each tile whose CloneNetwork is false then gets InsertAction
        /// with its page's non-opacity, TestAssembly and the logger. If no tile is visible, the
        /// cancel callback is posted.
        /// </summary>
        private bool VerifyTask(WindowTable renderTask, PdfDocumentView.DirectorySettings viewSettings)
        {
            if (renderTask.Tiles[0].UncheckSymbol != viewSettings.FindView)
                return false;
            if (renderTask.Tiles[0].DeleteBookmark != viewSettings.EnableNetwork)
                return false;

            var isVisible = false;
            for (var index = 0; index < renderTask.Tiles.Count; index++)
            {
                if (renderTask.Tiles[index].UncheckAddin.IsTileVisible(renderTask.Tiles[index], (int)viewSettings.LoadDomain.Width, (int)viewSettings.LoadDomain.Height))
                {
                    isVisible = true;
                    break;
                }
            }

            if (isVisible)
            {
                var dpi = viewSettings.TestAssembly;
                for (var index = 0; index < renderTask.Tiles.Count; index++)
                {
                    if (!renderTask.Tiles[index].CloneNetwork)
                        renderTask.Tiles[index].InsertAction(!renderTask.Tiles[index].UncheckAddin.IsOpaque, dpi, renderTask.Tiles[index].UncheckAddin.DocumentView.Logger);
                }
            }
            else
                renderTask.SyncContext.Post(TileRenderCancelledCallback, renderTask);
            return isVisible;
        }

        /// <summary>
        /// Tile offsets QuoteBitmap/LoadView are shifted by the rectangle's left and top, and the
        /// rectangle width serves as the buffer's row stride. For example, rectangle {512, 512,
        /// 1536, 1024} with a tile at (1024, 512) copies from (512, 0) with stride 1024. Only tiles
        /// with CloneNetwork receive pixels, but each tile's EditSolution becomes
        /// !wasFullRendering.
        /// </summary>
        private void CopyTiles(int[] pixels, List<ConfigEventArgs> tiles, int[] renderRectangle, bool wasFullRendering)
        {
            var left = renderRectangle[0];
            var top = renderRectangle[1];
            var width = renderRectangle[2] - renderRectangle[0];
            foreach (var tile in tiles)
            {
                var tileX = tile.QuoteBitmap;
                var tileY = tile.LoadView;
                if (tile.CloneNetwork)
                    tile.DeployTreeNode(pixels, tileX - left, tileY - top, width);
                tile.EditSolution = !wasFullRendering;
            }
        }
    }
}
