/*
 * Runs one background thread that renders queued ReferenceTree tiles into their pixel buffers and
 * reports each result through the tile's SynchronizationContext. RegisterPage records the current
 * view state and enqueues a tile. The worker then checks that the tile still matches that state
 * and is visible, and renders it with a PdfTileRenderer it creates on its own thread. After
 * rendering it copies pixels into the tile's outlines and posts childNode, or posts pathPosition
 * for tiles it does not draw into. When the queue drains, it posts dataLength once, clears busy
 * and waits on syncRoot. DeleteOptions ends the loop, and the worker sets the supplied event on
 * exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Object that rasterizes view tiles
    /// </summary>
    internal class ImageLoader
    {
        #region Fields

        /// <summary>
        /// Guards signaled and busy, and is the monitor the worker waits on; RegisterPage and
        /// DeleteOptions pulse it.
        /// </summary>
        private object syncRoot = new object();

        private ConnectionEditor host;
        private Thread renderThread;
        private ConcurrentQueue<ReferenceTree> queue;

        private MivaFen.Rendering.PdfRendererSettings rendererSettings;
        /// <summary>
        /// Volatile so the worker sees a stop request from another thread without taking the lock.
        /// </summary>
        private volatile bool stopRequested;
        private ReferenceTree currentTile;

        private IGraphicRendererFactory rendererFactory;
        private PdfTileRenderer tileRenderer;
        private ManualResetEventSlim stoppedEvent;

        private int lastViewKey;
        private int lastLayoutKey;
        /// <summary>
        /// Only the latest state from RegisterPage is kept. The worker reads it once per tile, so a
        /// tile queued under an older state is judged against the newest one.
        /// </summary>
        private PdfDocumentView.DeploymentEventArgs viewState;
        /// <summary>
        /// Set under the lock before each Pulse and consumed by the worker, so a wake-up sent
        /// before the worker starts waiting is not lost.
        /// </summary>
        private bool signaled;
        /// <summary>
        /// True from RegisterPage until the worker finds the queue empty; exposed through
        /// EditComponent.
        /// </summary>
        private bool busy;

        /// <summary>
        /// Callbacks set by the owner and posted to each tile's context. childNode follows a tile
        /// rendered into its outlines, pathPosition follows tiles whose pixels are not copied, and
        /// dataLength is posted when the queue runs dry.
        /// </summary>
        internal System.Threading.SendOrPostCallback childNode;
        internal System.Threading.SendOrPostCallback dataLength;
        internal System.Threading.SendOrPostCallback pathPosition;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLoader"/> class with the specified host control.
        /// </summary>
        /// <param name="host">The host control.</param>
        internal ImageLoader(ConnectionEditor host)
        {
            this.host = host;
            this.queue = new ConcurrentQueue<ReferenceTree>();
            this.rendererSettings = new MivaFen.Rendering.PdfRendererSettings();
            this.renderThread = new Thread(this.SplitContext);
            this.renderThread.IsBackground = true;
            this.renderThread.Name = DatabaseDesigner.NavigateActivity(40);
            this.signaled = false;
            this.syncRoot = new object();
            // The thread starts as the last step of construction, so every field it reads at
            // startup must already be set; it creates tileRenderer itself.
            this.renderThread.Start();
        }

        #endregion

        #region Properties

        internal IGraphicRendererFactory CheckActivity
        {
            get { return this.rendererFactory; }
            // Before the worker has created tileRenderer, the factory is only stored and gets used
            // at creation. Afterwards the renderer's GraphicRenderer is replaced at once, or
            // cleared when the factory is null.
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

        internal bool EditComponent
        {
            get { return this.busy; }
        }

        #endregion

        /// <summary>
        /// Callable from any thread: the queue is concurrent, and busy and signaled are set under
        /// the lock before the worker is pulsed.
        /// </summary>
        internal void RegisterPage(ReferenceTree tile, PdfDocumentView.DeploymentEventArgs state)
        {
            viewState = state;
            this.lastViewKey = tile.Build[0].FindMenuItem;
            this.lastLayoutKey = tile.Build[0].CloneResource;
            this.queue.Enqueue(tile);

            lock (this.syncRoot)
            {
                this.busy = true;
                this.signaled = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// The event must be stored before stopRequested is set, because the worker sets it as soon
        /// as it sees the flag. Tiles still queued at that point are left unrendered.
        /// </summary>
        internal void DeleteOptions(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;
            stopRequested = true;

            lock (this.syncRoot)
            {
                this.signaled = true;
                Monitor.Pulse(this.syncRoot);
            }
        }
     
        /// <summary>
        /// Worker thread body. Each pass handles at most one tile and then checks for a stop. Only
        /// when the queue is empty does it notify, mark itself idle and wait.
        /// </summary>
        internal void SplitContext()
        {
            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.TileRenderingProgress += this.OnTileRenderingProgress;
            tileRenderer.RenderNodeProvider = new Rendering.Core.PdfRenderNode.PdfRenderNodeViewerProvider();
            var factory = this.rendererFactory;
            if (factory != null)
            {
                tileRenderer.GraphicRenderer = factory.CreateRenderer();
            }

            var dequeued = false;
            System.Threading.SynchronizationContext context = null;
            while (true)
            {
                if (dequeued = queue.TryDequeue(out currentTile))
                {
                    // Kept after the tile is done, so the idle notification goes to the context of
                    // the last tile dequeued.
                    context = currentTile.TestControl;
                  
                    PdfDocumentView.DeploymentEventArgs state = viewState;

                    // Rejected tiles skip rendering. PrepareTile posts pathPosition for invisible
                    // tiles itself, while tiles with stale keys are dropped without any callback.
                    if (!this.PrepareTile(currentTile, state))
                    {
                        continue;
                    }

                    var pane = currentTile.Build[0].SplitContext;
                    // The background value depends on the first outline's ReplaceBuilder flag.
                    rendererSettings.BackgroundColor = pane.ReplaceBuilder ? -1 : 0x00FFFFFF;

                    // Any exception from RenderTile is discarded, so the tile is still posted and
                    // the thread keeps running.
                    try
                    {
                        // Tile bounds are left, top, right, bottom. Example: {100, 200, 356, 456}
                        // gives x 100, y 200, width 256 and height 256. The page box is the pane
                        // origin plus its two extents.
                        tileRenderer.RenderTile(-1, currentTile.OrderComponent,
                            new BoundingBox(
                                pane.RegisterMemory,
                                pane.DisposeTextFile,
                                pane.RegisterMemory + pane.ExitOutline,
                                pane.DisposeTextFile + pane.ClearMemory),
                            pane.ConnectSymbol, pane.AllocateDevice,
                            currentTile.ExitDevice[0], // x
                            currentTile.ExitDevice[1], // y
                            currentTile.ExitDevice[2] - currentTile.ExitDevice[0], // width
                            currentTile.ExitDevice[3] - currentTile.ExitDevice[1], // height
                            currentTile.RegisterPage, currentTile.DeleteOptions,
                            currentTile.UpdateMenuItem, rendererSettings);
                    }
                    catch
                    {
                    }

                    // The renderer's AddOutline flag picks the outcome. When it is false, pixels
                    // are copied into the outlines and childNode is posted; otherwise pathPosition
                    // is posted.
                    if (!currentTile.BuildTreeNode.AddOutline)
                    {
                        UpdateOutlines(currentTile.OrderComponent, currentTile.Build, currentTile.ExitDevice, true);

                        context.Post(this.childNode, currentTile);
                    }
                    else
                    {
                        context.Post(this.pathPosition, currentTile);
                    }

                    // Reset runs after every rendered tile so the next tile starts from a fresh
                    // renderer state.
                    tileRenderer.Reset();
                }

                if (stopRequested)
                {
                    break;
                }
                
                if (!dequeued)
                {
                    // context is non-null only if a tile was dequeued since the last idle period,
                    // so dataLength is posted once per burst of work rather than on every wake-up.
                    if (context != null)
                    {
                        context.Post(this.dataLength, null);
                    }

                    lock (syncRoot)
                    {
                        context = null;
                        busy = false;

                        // Loops on signaled instead of waiting once, which covers spurious
                        // wake-ups and pulses that arrived before Wait.
                        while (!signaled)
                        {
                            System.Threading.Monitor.Wait(syncRoot);
                        }

                        signaled = false;
                    }

                    if (stopRequested)
                    {
                        break;
                    }
                }
            }

            tileRenderer.TileRenderingProgress -= this.OnTileRenderingProgress;

            // Set only after the loop has ended and the handler is detached, so a waiter knows the
            // worker has finished.
            stoppedEvent.Set();

            host = null;
        }

        private void OnTileRenderingProgress()
        {
            var stop = stopRequested;
        }

        /// <summary>
        /// Accepts a tile only when its first outline's FindMenuItem and CloneResource equal the
        /// state's DisconnectComponent and AllocateRegistry. At least one outline must also pass
        /// ReduceControl at the state's AddOutline size. For an accepted tile, every outline
        /// without ViewActivator gets DisableImage with the state's LoadRegistry value. The tile
        /// needs at least one outline, because index 0 is read first.
        /// </summary>
        private bool PrepareTile(ReferenceTree tile, PdfDocumentView.DeploymentEventArgs state)
        {
            if (currentTile.Build[0].FindMenuItem != state.DisconnectComponent)
            {
                return false;
            }

            if (this.currentTile.Build[0].CloneResource != state.AllocateRegistry)
            {
                return false;
            }

            var visible = false;

            // Stops at the first visible outline, since one visible outline is enough to render
            // the whole tile.
            for (int i = 0; i < currentTile.Build.Count; i++)
            {
                if (currentTile.Build[i].SplitContext.ReduceControl(currentTile.Build[i],
                    state.AddOutline.Width, state.AddOutline.Height))
                {
                    visible = true;
                    break;
                }
            }

            if (visible)
            {
                var zoom = state.LoadRegistry;
                for (int i = 0; i < currentTile.Build.Count; i++)
                {
                    if (!currentTile.Build[i].ViewActivator)
                    {
                        currentTile.Build[i].DisableImage(!currentTile.Build[i].SplitContext.ReplaceBuilder, zoom, currentTile.Build[i].SplitContext.DisposeNode.BatchBuildResource);
                    }
                }
            }
            else
            {
                tile.TestControl.Post(this.pathPosition, currentTile);
            }

            return visible;
        }

        /// <summary>
        /// Each outline with ViewActivator set gets the pixels, its position relative to the tile
        /// and the tile width. Example: tile left 100, top 200, right 356; an outline at 120, 230
        /// gets offset 20, 30 and width 256. Every outline then gets AllocateDevice set to
        /// !rendered, and the render path always passes true, so the flag ends up false.
        /// </summary>
        private void UpdateOutlines(int[] pixels, List<OutlineInfo> outlines, int[] bounds, bool rendered)
        {
            int left = bounds[0];
            int top = bounds[1];
            int width = bounds[2] - bounds[0];

            foreach (var outline in outlines)
            {
                int x = outline.CopyPath;
                int y = outline.TestMemory;
                if (outline.ViewActivator)
                {
                    outline.ReduceControl(pixels, x - left, y - top, width);
                }

                outline.AllocateDevice = !rendered;
            }
        }
    }
}
