/*
 * A single render worker. A background thread drains a concurrent queue of render nodes into its
 * own tile renderer until a ParseComplete node arrives or rendering throws. Other threads add
 * nodes with DeleteNode, and UncheckNode starts the thread. After rendering each node, the worker
 * calls DeployDatabase on it so the pool can reclaim it. On exit it sets the completion event,
 * after which DisposeMethod holds the final error state.
 */
#region using

using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Mono
{
    internal class PartitionStack
    {
        #region Fields

        int renderId;
        PdfTileRenderer pagesRenderer;
        PdfRendererSettings settings;
        Thread graphicsThread;
        ConcurrentQueue<EmulatorSet> graphicsCommandList;
        ManualResetEventSlim renderCompleteEvent;
        /// <summary>
        /// Stays null unless the worker loop catches an exception.
        /// </summary>
        PdfRenderingError error;

        #endregion

        #region Constructors

        internal PartitionStack(PdfTileRenderer pagesRenderer, int renderId, PdfRendererSettings settings, ManualResetEventSlim renderCompleteEvent)
        {
            this.pagesRenderer = pagesRenderer;
            this.renderId = renderId;
            this.settings = settings;
            // The thread runs CloneTextFile and is a background thread, so it does not keep the
            // process alive.
            this.graphicsThread = new Thread(this.CloneTextFile);
            this.graphicsThread.IsBackground = true;
            this.graphicsCommandList = new ConcurrentQueue<EmulatorSet>();
            this.renderCompleteEvent = renderCompleteEvent;
            this.error = null;
        }

        #endregion

        #region Properties

        internal PdfTileRenderer DisconnectFile
        {
            get
            {
                return this.pagesRenderer;
            }
        }

        internal PdfRenderingError DisposeMethod
        {
            get
            {
                return this.error;
            }
        }

        internal string SelectTreeNode
        {
            get
            {
                return this.graphicsThread.Name;
            }
            set
            {
                this.graphicsThread.Name = value;
            }
        }

        #endregion

        #region Methods

        internal void UncheckNode()
        {
            this.graphicsThread.Start();
        }

        internal void DeleteNode(EmulatorSet pdfRenderTask)
        {
            this.graphicsCommandList.Enqueue(pdfRenderTask);
        }

        internal void CloneTextFile()
        {
            EmulatorSet renderTask;

            // When the queue is empty the loop simply tries again. It ends only on ParseComplete
            // or on an exception.
            while (true)
            {
                if (this.graphicsCommandList.TryDequeue(out renderTask))
                {
                    // ParseComplete is a stop marker: it is neither rendered nor handed to
                    // DeployDatabase.
                    if (renderTask.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        this.pagesRenderer.DeleteNode(renderTask, this.settings);
                    }
                    catch (System.Exception ex)
                    {
                        // The first failure is recorded with this worker's id and thread id, and
                        // the worker stops; any later nodes stay in the queue.
                        this.error = new PdfRenderingError(this.renderId, PdfRenderingErrorType.UnhandledException, string.Format(PaneStack.CloneDirectory(28945), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

                    // Decrements the node's shared count; the worker that brings it to zero
                    // returns the node to its pool.
                    renderTask.DeployDatabase();
                }
            }

            // Set on both normal and failed exit, so anyone waiting is released either way.
            this.renderCompleteEvent.Set();
        }
        #endregion
    }
}
