/*
 * Runs render nodes on a dedicated background thread. Nodes go into a concurrent queue through
 * EnableContext, and CloseEditor starts the thread, which runs ConnectIcon. Each node is rendered
 * with the renderer and settings and then signalled through its EditActivator, so a shared
 * countdown can reach zero. A ParseComplete node or an unhandled exception ends the loop, with the
 * exception kept in IncreaseAspect. The shared completedEvent is then set, so another thread
 * waiting on it knows this worker has stopped.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.Threading;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentOptions
    {
        private int ownerId;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<ActivityType> queue;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal DeploymentOptions(PdfTileRenderer renderer,int ownerId, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.ownerId = ownerId;
            this.settings = settings;
            // The thread is created here but not started, so its name can still be set through
            // UncheckPlugin before CloseEditor starts it.
            this.thread = new Thread(ConnectIcon);
            // As a background thread it does not keep the process alive if the loop never ends.
            this.thread.IsBackground = true;
            queue = new ConcurrentQueue<ActivityType>();
            this.completedEvent = completedEvent;
            error = null;
        }

        internal PdfTileRenderer PrintFile
        {
            get
            {
                return renderer;
            }
        }

        internal PdfRenderingError IncreaseAspect
        {
            get
            {
                return error;
            }
        }

        internal string UncheckPlugin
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

        internal void CloseEditor()
        {
            thread.Start();
        }

        internal void EnableContext(ActivityType command)
        {
            queue.Enqueue(command);
        }

        internal void ConnectIcon()
        {
            // When the queue is empty, TryDequeue fails and the loop retries at once instead of
            // blocking.
            while (true)
            {
                ActivityType command;
                if (queue.TryDequeue(out command))
                {
                    // A ParseComplete node only stops the worker; it is neither rendered nor
                    // signalled.
                    if (command.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        renderer.EnableContext(command, settings);
                    }
                    catch (System.Exception e)
                    {
                        // The message records the worker's managed thread id followed by the
                        // exception text. After this break, the failing node's EditActivator is
                        // not called, so its pending count is not decremented for this worker.
                        error = new PdfRenderingError(ownerId, PdfRenderingErrorType.UnhandledException, string.Format(ConfigSerializer.FormatMethod(30633), Thread.CurrentThread.ManagedThreadId) + e.ToString());
                        break;
                    }

                    command.EditActivator();
                }
            }

            // Reached on both exits, a ParseComplete node or a caught exception, so a waiter is
            // released in either case.
            completedEvent.Set();
        }
    }
}
