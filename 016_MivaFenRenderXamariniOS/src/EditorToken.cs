/*
 * Runs one page's render work on a dedicated background thread. Callers queue ProjectLoader
 * contexts with NavigateNode, and EnableForm starts the thread. CheckActivator passes each
 * dequeued context with the shared settings to the renderer, then calls the context's
 * AttachServer. A ParseComplete command or the first exception ends the loop; either way
 * completedEvent is set, and FindClient then holds the error or null.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

#endregion

namespace MivaFen.Render.Xamarin.iOS
{
    internal class EditorToken
    {
        private readonly int pageIndex;
        private readonly ConcurrentQueue<ProjectLoader> commandQueue;
        private readonly PdfTileRenderer renderer;
        private readonly PdfRendererSettings settings;
        private readonly Thread workerThread;
        private readonly ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal EditorToken(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings,
            ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            workerThread = new Thread(CheckActivator);
            workerThread.IsBackground = true;
            commandQueue = new ConcurrentQueue<ProjectLoader>();
            this.completedEvent = completedEvent;
            error = null;
        }

        internal PdfTileRenderer LoadDialog
        {
            get { return renderer; }
        }

        internal PdfRenderingError FindClient
        {
            get { return error; }
        }

        internal string OpenAddin
        {
            get { return workerThread.Name; }
            set { workerThread.Name = value; }
        }

        internal void EnableForm()
        {
            workerThread.Start();
        }

        internal void NavigateNode(ProjectLoader context)
        {
            commandQueue.Enqueue(context);
        }

        internal void CheckActivator()
        {
            // The loop polls without waiting, so it spins on an empty queue until a ParseComplete
            // context arrives.
            while (true)
            {
                ProjectLoader context;
                if (commandQueue.TryDequeue(out context))
                {
                    // The ParseComplete context is neither rendered nor passed to AttachServer.
                    if (context.Command == PdfRenderCommand.ParseComplete) break;

                    try
                    {
                        renderer.NavigateNode(context, settings);
                    }
                    catch (Exception exception)
                    {
                        // After a failure, contexts still queued stay unprocessed, and the failing
                        // context is not passed to AttachServer.
                        error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException,
                            string.Format("Exception on thread {0}: ",
                                Thread.CurrentThread.ManagedThreadId) + exception.ToString());
                        break;
                    }

                    context.AttachServer();
                }
            }

            completedEvent.Set();
        }
    }
}
