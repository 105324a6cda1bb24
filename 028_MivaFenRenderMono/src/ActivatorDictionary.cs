/*
 * Runs one tile renderer on its own background thread, fed through a concurrent queue of render
 * nodes. The owner enqueues nodes with ConnectDrive and starts the thread with ReplacePane. The
 * loop hands each node to the tile renderer, then calls the node's ProcessDrive so shared nodes
 * can be recycled. A ParseComplete node or an exception ends the loop, and the done event is set
 * in both cases so a waiter is released. A failure is kept as a PdfRenderingError that
 * SearchBitmap exposes.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ActivatorDictionary
    {
        private int pageIndex;

        private PdfTileRenderer tileRenderer;

        private PdfRendererSettings settings;

        private Thread workerThread;

        private ConcurrentQueue<DriveList> nodeQueue;

        private ManualResetEventSlim doneEvent;

        private PdfRenderingError error;

        internal ActivatorDictionary(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            tileRenderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            // Background thread, so a worker that never receives ParseComplete does not keep the
            // process alive.
            workerThread = new Thread(ShowBuilder)
            {
                IsBackground = true
            };
            nodeQueue = new ConcurrentQueue<DriveList>();
            this.doneEvent = doneEvent;
            error = null;
        }

        internal PdfTileRenderer NavigateImage => tileRenderer;

        internal PdfRenderingError SearchBitmap => error;

        internal string AllocateProject
        {
            get => workerThread.Name;
            set => workerThread.Name = value;
        }

        internal void ReplacePane()
        {
            // Thread.Start may only be called once per thread; a second call throws.
            workerThread.Start();
        }

        internal void ConnectDrive(DriveList node)
        {
            nodeQueue.Enqueue(node);
        }

        internal void ShowBuilder()
        {
            while (true)
            {
                DriveList item;
                if (nodeQueue.TryDequeue(out item))
                {
                    // ParseComplete is neither passed to the renderer nor released through
                    // ProcessDrive.
                    if (item.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    try
                    {
                        tileRenderer.ConnectDrive(item, settings);
                    }
                    catch (Exception ex)
                    {
                        error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format(PartitionStream.FindBuilder(28945), Thread.CurrentThread.ManagedThreadId) + ex);
                        break;
                    }
                    item.ProcessDrive();
                }
            }
            doneEvent.Set();
        }
    }
}
