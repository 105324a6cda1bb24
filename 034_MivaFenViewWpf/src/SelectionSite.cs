/*
 * Renders tiles on one background thread. ListPane queues a batch of tile scopes together with the
 * newest view-state snapshot. The worker drops batches whose document or level no longer match
 * that snapshot and renders the rest into a shared pixel buffer. It then copies the pixels into
 * each scope's bitmap and posts the batch back through the batch's synchronization context.
 * currentCategory follows a batch that was copied into bitmaps, firstSession a batch that was not,
 * and lockInitialized a drained queue. A lock-guarded signaled flag wakes the idle worker. The
 * busy flag read through JoinPage is raised by ListPane and lowered when the worker goes idle.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class SelectionSite
    {
        #region Constructors (1) 

        internal SelectionSite(StreamHelper source)
        {
            _renderPageSource = source;
            _queue = new ConcurrentQueue<ActionCollection>();
            _settings = new PdfRendererSettings();
            _thread = new Thread(FreeTemplate);
            _thread.IsBackground = true;
            _thread.Name = PaneStream.EnableMenuItem(5221);
            _signaled = false;

            _syncRoot = new object();
            // Started after the queue, settings and lock are in place. The factory and tile size
            // can arrive later and are read fresh by the worker.
            _thread.Start();
        }

        #endregion Constructors 

        #region Properties (2) 

        internal IGraphicRendererFactory GenerateXmlFile
        {
            get
            {
                return _rendererFactory;
            }
            set
            {
                _rendererFactory = value;

                // The renderer exists only after the thread starts; a factory set earlier is
                // applied when the thread creates the renderer.
                if (_tileRenderer != null)
                {
                    if (_rendererFactory != null)
                    {
                        _tileRenderer.GraphicRenderer = _rendererFactory.CreateRenderer();
                    }
                    else
                        _tileRenderer.GraphicRenderer = null;
                }
            }
        }

        /// <summary>
        /// True from a ListPane call until the worker next finds the queue empty; StreamHelper
        /// exposes it as EnableQueue.
        /// </summary>
        internal bool JoinPage
        {
            get
            {
                return _isBusy;
            }
        }

        #endregion Properties 

        #region Methods (6) 

        // Internal Methods (3) 

        internal void FreeTemplate()
        {
            // The renderer is built and used only on this worker thread, and its progress handler
            // is detached again after the loop ends.
            _tileRenderer = new PdfTileRenderer(0, 1);
            _tileRenderer.TileRenderingProgress += UncheckVector;
            _tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
            // Read once into a local, so a concurrent setter cannot clear it between the null
            // check and the call.
            var factory = _rendererFactory;
            if (factory != null)
                _tileRenderer.GraphicRenderer = factory.CreateRenderer();

            var hasItem = false;
            // Context of the last processed batch. It stays set until the queue drains, so the
            // drained notice goes to the context that received the last batch.
            SynchronizationContext context = null;

            while (true)
            {
                if (hasItem = _queue.TryDequeue(out _currentItem))
                {
                    context = _currentItem.PrintBuilder;
                    // The snapshot is read per batch, so a batch queued before a newer ListPane
                    // call is judged by the newer view state.
                    var tileSize = _tileSize;
                    // Stale batches and batches no pane wants bitmaps for are skipped. ChangeNode
                    // has already posted firstSession for the latter, while stale ones get no
                    // callback.
                    if (!ChangeNode(_currentItem, tileSize))
                        continue;

                    var pane = _currentItem.IncreaseMenu[0].ClonePane;
                    // Panes flagged by UnregisterTextFile get -1 (all bits set) as their
                    // background; the others get 0xFFFFFF.
                    _settings.BackgroundColor = pane.UnregisterTextFile ? -1 : 0xFFFFFF;
                    // An exception from RenderTile is caught here, so the batch is still posted
                    // back and the loop keeps running.
                    try
                    {
                        // SelectWindow holds the union box as [minX, minY, maxX, maxY], and width
                        // and height are passed as differences. For [0, 0, 1024, 512] the tile
                        // renderer draws a 1024 by 512 region into TestEmulator.
                        _tileRenderer.RenderTile(-1, _currentItem.TestEmulator, new BoundingBox(pane.CheckProject, pane.RebuildEmulator,
                            pane.CheckProject + pane.SplitTreeNode, pane.RebuildEmulator + pane.AttachContext), pane.SelectMethod, pane.ClonePane, _currentItem.SelectWindow[0], _currentItem.SelectWindow[1], _currentItem.SelectWindow[2] - _currentItem.SelectWindow[0],
                            _currentItem.SelectWindow[3] - _currentItem.SelectWindow[1], _currentItem.JoinPage, _currentItem.ListPane, _currentItem.GenerateResource, _settings);
                    }
                    catch
                    {
                    }

                    // When the batch's CloneOptions.ExtractReference flag is clear, the pixels are
                    // copied into the scopes and currentCategory is posted; otherwise firstSession
                    // is posted without copying.
                    if (!_currentItem.CloneOptions.ExtractReference)
                    {
                        DisconnectBookmark(_currentItem.TestEmulator, _currentItem.IncreaseMenu, _currentItem.SelectWindow, true);
                        context.Post(currentCategory, _currentItem);
                    }
                    else
                    {
                        context.Post(firstSession, _currentItem);
                    }
                }

                if (_stopRequested)
                    break;

                // Runs only after a pass that found nothing, so lockInitialized is posted once per
                // drained queue rather than after every batch.
                if (!hasItem)
                {
                    if (context != null)
                    {
                        context.Post(lockInitialized, null);
                    }

                    // _isBusy is lowered under the same lock that ListPane uses to raise it, and
                    // the flag loop guards against lost and spurious wakeups.
                    lock (_syncRoot)
                    {
                        context = null;
                        _isBusy = false;
                        while (!_signaled)
                            Monitor.Wait(_syncRoot);

                        _signaled = false;
                    }
                    if (_stopRequested) break;
                }
            }

            // Detached before the stopped event is set, so no handler remains attached once the
            // owner's wait returns.
            _tileRenderer.TileRenderingProgress -= UncheckVector;

            _stoppedEvent.Set();
            _renderPageSource = null;
        }

        internal void ExtractForm(ManualResetEventSlim stoppedEvent)
        {
            // The event is stored before the volatile stop write, so the worker sees it when it
            // reacts to the flag. Nothing here interrupts a render in progress; the worker stops
            // at its next check.
            _stoppedEvent = stoppedEvent;
            _stopRequested = true;

            lock (_syncRoot)
            {
                _signaled = true;
                Monitor.Pulse(_syncRoot);
            }
        }

        internal void ListPane(ActionCollection item, PdfDocumentView.MemoryDesigner tileSize)
        {
            // Only the newest snapshot is kept, and the worker compares every batch it dequeues
            // against it. _documentID and _tileLevel record the first scope's document and level.
            _tileSize = tileSize;
            _documentID = item.IncreaseMenu[0].CheckFunction;
            _tileLevel = item.IncreaseMenu[0].Increase;
            _queue.Enqueue(item);

            lock (_syncRoot)
            {
                // _isBusy and the signal are raised together under the lock, matching the worker,
                // which lowers _isBusy under the same lock before waiting.
                _isBusy = true;
                _signaled = true;
                Monitor.Pulse(_syncRoot);
            }
        }

        // Private Methods (3) 

        private void UncheckVector()
        {
            var stopRequested = _stopRequested;
        }

        private bool ChangeNode(ActionCollection item, PdfDocumentView.MemoryDesigner tileSize)
        {
            // A batch is stale when its first scope's document or level differs from the snapshot;
            // such a batch returns false with no callback.
            if (_currentItem.IncreaseMenu[0].CheckFunction != tileSize.ResolveNode)
                return false;

            if (_currentItem.IncreaseMenu[0].Increase != tileSize.ProcessReference)
                return false;

            var shouldResize = false;
            // Each pane's ViewDevice is asked with the client size in whole pixels. The first true
            // ends the scan, and the batch goes on to bitmap allocation and rendering.
            for (var i = 0; i < _currentItem.IncreaseMenu.Count; i++)
            {
                if (_currentItem.IncreaseMenu[i].ClonePane.ViewDevice(_currentItem.IncreaseMenu[i], (int)tileSize.ExtractReference.Width, (int)tileSize.ExtractReference.Height))
                {
                    shouldResize = true;
                    break;
                }
            }

            if (shouldResize)
            {
                // Scopes that already hold a bitmap keep it; the others get a new bitmap of their
                // own size at the snapshot's scale.
                var value = tileSize.RebuildStore;
                for (var i = 0; i < _currentItem.IncreaseMenu.Count; i++)
                {
                    if (!_currentItem.IncreaseMenu[i].DisconnectBookmark)
                        _currentItem.IncreaseMenu[i].ChangeNode(!_currentItem.IncreaseMenu[i].ClonePane.UnregisterTextFile, value);
                }
            }
            else
            {
                // With no pane asking, the batch is handed straight back through firstSession and
                // is not rendered.
                item.PrintBuilder.Post(firstSession, _currentItem);
            }

            return shouldResize;
        }

        private void DisconnectBookmark(int[] buffer, List<TreeNodeScope> scopes, int[] bounds, bool completed)
        {
            // The buffer's row length is the union box width. A scope at x 512 in a box starting
            // at 0 is read from column 512 of each buffer row.
            var left = bounds[0];
            var top = bounds[1];
            var stride = (bounds[2] - bounds[0]);

            foreach (var scope in scopes)
            {
                var x = scope.BuildMethod;
                var y = scope.ViewMemory;

                if (scope.DisconnectBookmark)
                {
                    scope.AttachPartition(buffer, x - left, y - top, stride);
                }
                // Every scope in the batch, with or without a bitmap, is marked as no longer
                // pending once completed is true.
                scope.DetachLine = !completed;
            }
        }

        #endregion Methods 

        #region Fields (19) 

        private object _syncRoot = new object();

        private StreamHelper _renderPageSource;
        private Thread _thread;
        private ConcurrentQueue<ActionCollection> _queue;
        private PdfRendererSettings _settings;
        private volatile bool _stopRequested;
        /// <summary>
        /// Read and written only on the worker thread.
        /// </summary>
        private ActionCollection _currentItem;
        private IGraphicRendererFactory _rendererFactory;
        private PdfTileRenderer _tileRenderer;
        private ManualResetEventSlim _stoppedEvent;
        private int _documentID;
        private int _tileLevel;
        /// <summary>
        /// Written by ListPane on the caller's thread and read by the worker without the lock.
        /// </summary>
        private PdfDocumentView.MemoryDesigner _tileSize;
        private bool _signaled;
        private bool _isBusy;

        internal SendOrPostCallback previousPath;
        /// <summary>
        /// Posted after a batch's pixels have been copied into its scopes.
        /// </summary>
        internal SendOrPostCallback currentCategory;
        /// <summary>
        /// Posted once when the worker finds the queue empty after processing.
        /// </summary>
        internal SendOrPostCallback lockInitialized;
        /// <summary>
        /// Posted for a batch that was not copied into bitmaps, whether or not it was rendered.
        /// </summary>
        internal SendOrPostCallback firstSession;

        #endregion Fields 
    }
}
