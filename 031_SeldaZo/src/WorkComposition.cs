/*
 * Holds the threading pieces of page rendering. MenuOptions parses the page on a background
 * thread, feeding commands into renderContext.ListStream, and then always queues a ParseComplete
 * node and sets its event, even if parsing threw. DatabaseList pools reference-counted MenuSite
 * nodes, and ControlAttribute is a per-tile worker that drains its queue, runs each node against
 * its tile renderer and releases it, stopping at ParseComplete or at the first exception. Failures
 * are kept as PdfRenderingError values instead of being rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Core.Exceptions;

namespace SeldaZo
{
    internal class MenuOptions
    {
        private Thread renderThread;
        private DeviceToken tileProvider;
        private DialogInvoker renderContext;
        private double dpi;
        private Dictionary<string, string> customOptions;
        private PdfRendererSettings renderSettings;
        private ManualResetEventSlim resetEvent;
        private PdfRenderingError renderingError;

        internal MenuOptions(DeviceToken tileProvider, DialogInvoker pdfPageRenderContext, double dpi,
            PdfRendererSettings renderSettings, Dictionary<string, string> customOptions, ManualResetEventSlim mre)
        {
            // The thread is only created here; PrintDisk starts it. As a background thread it does
            // not keep the process alive.
            renderThread = new Thread(SelectControl);
            renderThread.Name = "RenderThread";
            renderThread.IsBackground = true;
            this.tileProvider = tileProvider;
            this.renderContext = pdfPageRenderContext;
            this.dpi = dpi;
            this.renderSettings = renderSettings;
            this.customOptions = customOptions;
            resetEvent = mre;
        }

        internal PdfRenderingError BatchBuildPage
        {
            get { return renderingError; }
        }

        private void SelectControl()
        {
            try
            {
                // Scales are derived from dpi and the settings: dpi 1.0 with DpiX 144 gives 1.0 *
                // 144 / 72 = 2.0.
                tileProvider.OrderContext(renderContext.ListStream, renderContext, dpi * renderSettings.DpiX / 72d,
                                    dpi * renderSettings.DpiY / 72d, renderSettings, customOptions);
            }
            catch (PdfException ex)
            {
                renderingError = new PdfRenderingError(tileProvider.CleanContext, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                renderingError = new PdfRenderingError(tileProvider.CleanContext, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // This terminator has a null pool, but workers stop on ParseComplete before calling
            // CopyAddin, so the pool is never reached.
            var pdfRenderNode = new MenuSite(PdfRenderCommand.ParseComplete, null, 999);
            renderContext.ListStream.DeployOutline(pdfRenderNode, renderSettings);
            // The event is set only after the terminator has been queued, whether parsing
            // succeeded or failed.
            resetEvent.Set();
        }

        internal void PrintDisk()
        {
            renderThread.Start();
        }
    }

    /// <summary>
    /// Pool of MenuSite nodes. Each node handed out gets a count of threadCount and returns to the
    /// queue only once that many consumers have released it.
    /// </summary>
    internal class DatabaseList
    {
        private int threadCount;
        private ConcurrentQueue<MenuSite> nodeQueue;

        internal DatabaseList(int threadCount)
        {
            nodeQueue = new ConcurrentQueue<MenuSite>();
            this.threadCount = threadCount;
            // The pool is seeded with one node that already has a matrix and a stroke context.
            MenuSite queueNode = new MenuSite(PdfRenderCommand.None, this, threadCount);
            queueNode.CTM = new PdfMatrix();
            queueNode.StrokeCtx = new StrokeContext();
            nodeQueue.Enqueue(queueNode);
        }

        internal MenuSite SortAddin(PdfRenderCommand pdfCommand)
        {
            MenuSite queueNode;

            if (nodeQueue.TryDequeue(out queueNode))
            {
                // A reused node gets its count reset, so the previous consumers' releases don't
                // carry over.
                queueNode.SortAddin = threadCount;
            }
            else
            {
                // An empty pool creates a new node, so the pool grows to the number of nodes in
                // flight at once.
                queueNode = new MenuSite(pdfCommand, this, threadCount);
                queueNode.CTM = new PdfMatrix();
            }

            queueNode.Command = pdfCommand;

            switch (pdfCommand)
            {
                case PdfRenderCommand.StrokePath:
                case PdfRenderCommand.FillAndStrokePath:
                case PdfRenderCommand.ClipStrokePath:
                    // A stroke context is made only for stroke commands and stays on the node when
                    // it is reused.
                    if (queueNode.StrokeCtx == null)
                    {
                        queueNode.StrokeCtx = new StrokeContext();
                    }
                    break;
            }

            return queueNode;
        }

        internal void CopyAddin(MenuSite queueNode)
        {
            nodeQueue.Enqueue(queueNode);
        }
    }

    /// <summary>
    /// Per-tile worker thread: commands arrive through DeployOutline into a concurrent queue and
    /// run on workerThread against this tile's renderer.
    /// </summary>
    internal class ControlAttribute
    {
        private int tileIndex;
        private PdfTileRenderer tileRenderer;
        private PdfRendererSettings renderSettings;
        private Thread workerThread;
        private ConcurrentQueue<MenuSite> commandQueue;
        private ManualResetEventSlim resetEvent;
        private PdfRenderingError renderingError;

        internal ControlAttribute(PdfTileRenderer tileRenderer, int tileIndex, PdfRendererSettings renderSettings,
            ManualResetEventSlim mre)
        {
            this.tileRenderer = tileRenderer;
            this.tileIndex = tileIndex;
            this.renderSettings = renderSettings;
            workerThread = new Thread(TestAssembly);
            workerThread.IsBackground = true;
            commandQueue = new ConcurrentQueue<MenuSite>();
            resetEvent = mre;
            renderingError = null;
        }

        internal PdfTileRenderer PublishComponent
        {
            get { return tileRenderer; }
        }

        internal PdfRenderingError BatchBuildPage
        {
            get { return renderingError; }
        }

        internal string SelectControl
        {
            get { return workerThread.Name; }
            set { workerThread.Name = value; }
        }

        internal void PrintDisk()
        {
            workerThread.Start();
        }

        internal void DeployOutline(MenuSite cmdQueueNode)
        {
            commandQueue.Enqueue(cmdQueueNode);
        }

        internal void TestAssembly()
        {
            MenuSite cmdQueueNode;

            // The loop polls without waiting, so the thread keeps spinning while its queue is
            // empty.
            while (true)
            {
                if (commandQueue.TryDequeue(out cmdQueueNode))
                {
                    // The terminator ends the loop without being released.
                    if (cmdQueueNode.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        tileRenderer.DeployOutline(cmdQueueNode, renderSettings);
                    }
                    catch (Exception ex)
                    {
                        // The first failure is recorded with the tile index and thread id, and the
                        // worker stops consuming; the error is read through BatchBuildPage.
                        renderingError = new PdfRenderingError(tileIndex, PdfRenderingErrorType.UnhandledException, "Executing command exception. Thread: "
                                + Thread.CurrentThread.ManagedThreadId + ". Message: " + ex.ToString());
                        break;
                    }

                    cmdQueueNode.CopyAddin();
                }
            }

            // The event is set whether the loop ended on ParseComplete or on an error.
            resetEvent.Set();
        }
    }
}
