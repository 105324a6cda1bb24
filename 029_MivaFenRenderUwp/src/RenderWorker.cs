/*
 * Runs one background thread that drains a concurrent command queue and hands each command to a
 * PdfTileRenderer. Commands must be enqueued before or after Start. A ParseComplete command ends
 * the loop, and so does the first exception, which is kept in Error. The shared completion event
 * is set in both cases, so a waiter should check Error afterwards.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class RenderWorker
    {
        private int workerId;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<AssemblyFactory> commandQueue;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal RenderWorker(PdfTileRenderer renderer, int workerId, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.workerId = workerId;
            this.settings = settings;
            // IsBackground lets the process exit even if this thread is still in its loop.
            this.thread = new Thread(Run);
            this.thread.IsBackground = true;
            commandQueue = new ConcurrentQueue<AssemblyFactory>();
            this.completedEvent = completedEvent;
            error = null;
        }

        internal PdfTileRenderer Renderer
        {
            get
            {
                return renderer;
            }
        }

        internal PdfRenderingError Error
        {
            get
            {
                return error;
            }
        }

        internal string Name
        {
            get
            {
                return thread.Name;
            }

            set
            {
                thread.Name = value;
            }
        }

        internal void Start()
        {
            thread.Start();
        }

        internal void Enqueue(AssemblyFactory command)
        {
            commandQueue.Enqueue(command);
        }

        /// <summary>
        /// The loop polls without blocking, so an empty queue keeps the thread spinning until a
        /// ParseComplete command arrives.
        /// </summary>
        internal void Run()
        {
            while (true)
            {
                AssemblyFactory dataContext;

                if (commandQueue.TryDequeue(out dataContext))
                {
                    if (dataContext.Command == PdfRenderCommand.ParseComplete)
                        break;

                    try
                    {
                        // CloseConfig is called only after a successful CheckGroup. A failing
                        // command and the ParseComplete marker are never closed, and commands
                        // still queued after a failure are left unprocessed.
                        renderer.CheckGroup(dataContext, settings);
                    }
                    catch (Exception e)
                    {
                        // The message carries the managed thread id and the full exception text,
                        // and the error also records this worker's id.
                        error = new PdfRenderingError(workerId, PdfRenderingErrorType.UnhandledException, string.Format("Thread ID: {0} - ", Thread.CurrentThread.ManagedThreadId) + e.ToString());
                        break;
                    }

                    dataContext.CloseConfig();
                }
            }

            completedEvent.Set();
        }
    }
}
