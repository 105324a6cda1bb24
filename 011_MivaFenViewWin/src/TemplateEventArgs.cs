/*
 * Renders queued groups of page tiles on one background thread and copies the pixels into each
 * tile's stencil mask. HideActivator queues a group along with the current view state. The worker
 * drops groups that no longer match that state, allocates masks, renders the view rectangle once
 * with a PdfTileRenderer and slices the result into the tiles. Outcomes are posted through the
 * group's synchronization context, and syncObjectCollection is posted when the queue empties.
 * SortAssistant stops the thread and supplies the event it sets on exit.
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
    /// Represents the renderer used to render tiles of the PDF page.
    /// </summary>
    internal class TemplateEventArgs
    {
        #region Classic Code

        IconHelper owner;
        Thread workerThread;
        ConcurrentQueue<TreeNodeOptions> queue;
        PdfRendererSettings settings;
        /// <summary>
        /// Volatile so the worker sees a stop requested from another thread without taking the
        /// lock.
        /// </summary>
        volatile bool stopRequested;
        TreeNodeOptions currentItem;
        IGraphicRendererFactory graphicRendererFactory;
        /// <summary>
        /// Set by the QuotePage setter and cleared by the worker, so the graphic renderer is
        /// created on the worker thread.
        /// </summary>
        volatile bool graphicRendererFactoryChanged;
        PdfTileRenderer tileRenderer;
        ManualResetEventSlim stoppedEvent;

        int currentLevel;
        int currentIndex;

        object syncRoot = new object();

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEventArgs"/> class.
        /// </summary>
        /// <param name="owner">Owner object.</param>        
        internal TemplateEventArgs(IconHelper owner)
        {
            this.owner = owner;
            this.queue = new ConcurrentQueue<TreeNodeOptions>();

            this.settings = new PdfRendererSettings();

            this.workerThread = new Thread(this.PrintMenu);
            this.workerThread.IsBackground = true;
            // The thread name comes from the embedded string table at offset 40.
            this.workerThread.Name = ClientToken.ConnectStream(40);
            this.signaled = false;

            this.syncRoot = new object();
            this.workerThread.Start();
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets graphic renderer to be used for rendering.
        /// </summary>
        internal IGraphicRendererFactory QuotePage
        {
            get
            {
                return this.graphicRendererFactory;
            }
            set
            {
                this.graphicRendererFactory = value;

                // The worker applies the factory before its next render.
                this.graphicRendererFactoryChanged = true;
            }
        }

        bool busy;
        internal bool ExtractAction
        {
            get
            {
                return this.busy;
            }
        }

        #endregion

        #region Internal Methods

        bool signaled;

        PdfDocumentView.ViewHelper viewHelper;
        /// <summary>
        /// Queues the tiles of the specified group for rendering.
        /// </summary>
        /// <param name="group">Rendering first tile group.</param>
        /// <param name="viewHelper">View state the tiles are rendered for.</param>
        internal void HideActivator(TreeNodeOptions group, PdfDocumentView.ViewHelper viewHelper)
        {
            // Each call overwrites the view helper, and the worker compares every dequeued group
            // with the latest one, so groups queued for an older view are dropped.
            this.viewHelper = viewHelper;
            this.currentLevel = group.AddBuilder[0].ListCondition;
            this.currentIndex = group.AddBuilder[0].Enable;

            this.queue.Enqueue(group);

            lock (this.syncRoot)
            {
                // busy is raised here under the lock and cleared by the worker just before it
                // waits.
                this.busy = true;
                this.signaled = true;

                Monitor.Pulse(this.syncRoot);
            }
        }

        internal SendOrPostCallback variablePosition;
        internal SendOrPostCallback variableCount;
        internal SendOrPostCallback syncObjectCollection;

        internal SendOrPostCallback optionsMap;

        /// <summary>
        /// Dispose worker thread.
        /// </summary>
        internal void SortAssistant(ManualResetEventSlim stoppedEvent)
        {
            // No render in progress is interrupted. The worker stops after finishing its current
            // group.
            this.stoppedEvent = stoppedEvent;

            this.stopRequested = true;

            lock (this.syncRoot)
            {
                this.signaled = true;

                Monitor.Pulse(this.syncRoot);
            }
        }

        #endregion

        #region private Methods

        #region Thread Procedures

        internal void PrintMenu()
        {
            // The tile renderer and its node provider are built on the worker thread itself.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.TileRenderingProgress += this.OnTileRenderingProgress;
            this.tileRenderer.RenderNodeProvider = new MivaFen.Rendering.Core.PdfRenderNode.PdfRenderNodeViewerProvider();

            bool loopIfNotEmpty = true;
            System.Threading.SynchronizationContext syncContext = null;

            while (true)
            {
                // The item is dequeued straight into currentItem, which PrepareGroups reads.
                if (loopIfNotEmpty = this.queue.TryDequeue(out this.currentItem))
                {
                    // Kept after the group is handled so the idle notice goes to the context of
                    // the last group processed.
                    syncContext = this.currentItem.DisconnectToolbox;

                    PdfDocumentView.ViewHelper helper = this.viewHelper;

                    if (!this.PrepareGroups(this.currentItem, helper))
                    {
                        // PrepareGroups has already posted optionsMap when no tile qualified.
                        continue;
                    }

                    MemoryContext context = this.currentItem.AddBuilder[0].SortAssistant;

                    // -1 sets all 32 bits, while 0x00ffffff has a zero top byte, which in the
                    // 32bpp ARGB masks means zero alpha. This matches SortPartition's transparent
                    // argument, which is true when ResolveTextFile is false.
                    this.settings.BackgroundColor = context.ResolveTextFile ? -1 : 0x00ffffff;

                    if (this.graphicRendererFactoryChanged)
                    {
                        // The flag is cleared before the factory is read, so a factory set during
                        // this step raises the flag again and is applied to the next group.
                        this.graphicRendererFactoryChanged = false;
                        IGraphicRendererFactory factory = this.graphicRendererFactory;
                        this.tileRenderer.GraphicRenderer = factory != null ? factory.CreateRenderer() : null;
                    }

                    // Any exception from RenderTile is swallowed, so the worker keeps running and
                    // the group is still posted below. BuildContext holds left, top, right and
                    // bottom, so the width is [2] - [0].
                    try
                    {
                        this.tileRenderer.RenderTile(-1, this.currentItem.ListReference, new BoundingBox(context.DisableVector, context.RebuildAction, context.DisableVector + context.PrintImage, context.RebuildAction + context.JoinTeltanex),
                           context.SaveDomain, context.CheckDevice, this.currentItem.BuildContext[0], this.currentItem.BuildContext[1], this.currentItem.BuildContext[2] - this.currentItem.BuildContext[0], this.currentItem.BuildContext[3] - this.currentItem.BuildContext[1], this.currentItem.ExtractAction, this.currentItem.HideActivator, this.currentItem.EnableProject, this.settings);
                    }
                    catch (Exception)
                    {
                    }

                    // When RebuildNetwork.SplitContext is set, no pixels are copied and optionsMap
                    // is posted instead of variableCount.
                    if (!this.currentItem.RebuildNetwork.SplitContext)
                    {
                        this.CopyToGroups(this.currentItem.ListReference, this.currentItem.AddBuilder, this.currentItem.BuildContext, true);
                        syncContext.Post(this.variableCount, this.currentItem);
                    }
                    else
                    {
                        syncContext.Post(this.optionsMap, this.currentItem);
                    }
                }

                if (this.stopRequested)
                {
                    break;
                }

                if (!loopIfNotEmpty)
                {
                    if (syncContext != null)
                    {
                        syncContext.Post(this.syncObjectCollection, null);
                    }

                    lock (this.syncRoot)
                    {
                        // syncContext is set only by a successful dequeue, so a wake-up with an
                        // empty queue posts no second idle notice.
                        syncContext = null;

                        this.busy = false;

                        while (!this.signaled)
                        {
                            Monitor.Wait(this.syncRoot);
                        }

                        this.signaled = false;
                    }

                    if (this.stopRequested)
                    {
                        break;
                    }
                }
            }

            // The worker detaches the progress handler, sets stoppedEvent for the waiting thread
            // and releases the owner.
            this.tileRenderer.TileRenderingProgress -= this.OnTileRenderingProgress;
            this.stoppedEvent.Set();
            this.owner = null;
        }

        #endregion

        void OnTileRenderingProgress()
        {
        }

        private bool PrepareGroups(TreeNodeOptions group, PdfDocumentView.ViewHelper viewHelper)
        {
            // The first tile's level and index must equal the helper's IncreaseStream and
            // AttachOutline. On a mismatch the group is dropped without any callback.
            if (this.currentItem.AddBuilder[0].ListCondition != viewHelper.IncreaseStream)
            {
                return false;
            }

            if (this.currentItem.AddBuilder[0].Enable != viewHelper.AttachOutline)
            {
                return false;
            }

            bool b = false;

            for (int n = 0; n < this.currentItem.AddBuilder.Count; n++)
            {
                // The group is rendered if the context's FindActivator accepts at least one of its
                // tiles for the view's width and height.
                if (this.currentItem.AddBuilder[n].SortAssistant.FindActivator(this.currentItem.AddBuilder[n], viewHelper.SplitContext.Width, viewHelper.SplitContext.Height))
                {
                    b = true;
                    break;
                }
            }

            if (b)
            {
                double resolution = viewHelper.BuildPage;

                for (int n = 0; n < this.currentItem.AddBuilder.Count; n++)
                {
                    if (!this.currentItem.AddBuilder[n].SelectBookmark)
                    {
                        // Masks are allocated only for tiles that lack one. Each uses the view's
                        // resolution and is transparent unless the context's ResolveTextFile is
                        // set.
                        this.currentItem.AddBuilder[n].SortPartition(!this.currentItem.AddBuilder[n].SortAssistant.ResolveTextFile, resolution);
                    }
                }
            }
            else
            {
                group.DisconnectToolbox.Post(this.optionsMap, this.currentItem);
            }

            return b;
        }

        private void CopyToGroups(int[] pixels, List<GroupInfo> groups, int[] viewRect, bool rendered)
        {
            int viewRectLocationX = viewRect[0];
            int viewRectLocationY = viewRect[1];
            int pixelsWidth = viewRect[2] - viewRect[0];

            foreach (GroupInfo item in groups)
            {
                // Tile origins are grid pixels, so subtracting the view's left and top gives
                // offsets in the rendered buffer. For example, column 1 gives destX 512, and with
                // a left edge of 400 copying starts at x = 112.
                int destX = item.PublishPlugin;
                int destY = item.ViewOutline;

                if (item.SelectBookmark)
                {
                    item.FindActivator(pixels, destX - viewRectLocationX, destY - viewRectLocationY, pixelsWidth);
                }
                // When rendered is true this clears the invalid flag, including on tiles that have
                // no mask.
                item.CheckDevice = !rendered;
            }
        }

        #endregion

        #endregion
    }
}
