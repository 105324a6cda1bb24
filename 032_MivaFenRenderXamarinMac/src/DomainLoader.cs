/*
 * Runs one background thread that drains a concurrent queue of ConditionInvoker nodes and passes
 * each to its own PdfTileRenderer. Callers create it, may name the thread through RemoveActivity,
 * start it with CloseDockingPane and feed it nodes with AddForm from other threads. A
 * ParseComplete node or an exception from the renderer ends the loop, and the done event is set
 * either way. An exception is kept as a PdfRenderingError that UnregisterOptions returns.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DomainLoader
    {
        private int pageIndex;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<ConditionInvoker> queue;
        private ManualResetEventSlim doneEvent;
        private PdfRenderingError error;

        internal DomainLoader(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            this.renderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            this.thread = new Thread(WorkerRunHandler);
            // A background thread that is still polling its queue does not keep the process alive.
            this.thread.IsBackground = true;
            queue = new ConcurrentQueue<ConditionInvoker>();
            this.doneEvent = doneEvent;
            error = null;
        }

        internal PdfTileRenderer IncreasePartition
        {
            get
            {
                return renderer;
            }
        }

        internal PdfRenderingError UnregisterOptions
        {
            get
            {
                return error;
            }
        }

        internal string RemoveActivity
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

        internal void CloseDockingPane()
        {
            thread.Start();
        }

        internal void AddForm(ConditionInvoker node)
        {
            queue.Enqueue(node);
        }

        internal void WorkerRunHandler()
        {
            // There is no wait when the queue is empty, so the thread keeps spinning until a
            // ParseComplete node arrives or rendering throws.
            while (true)
            {
                ConditionInvoker actionDataHolder;
                if (queue.TryDequeue(out actionDataHolder))
                {
                    // ParseComplete is an end marker: it stops the loop and is never rendered.
                    if (actionDataHolder.Command == PdfRenderCommand.ParseComplete)
                        break;
                    try
                    {
                        renderer.AddForm(actionDataHolder, settings);
                    }
                    catch (Exception exception)
                    {
                        error = new PdfRenderingError(pageIndex, PdfRenderingErrorType.UnhandledException, string.Format("Unhandled Exception in thread {0}: ", Thread.CurrentThread.ManagedThreadId) + exception.ToString());
                        break;
                    }

                    // This runs only after the renderer accepted the node; a node whose rendering
                    // threw is never processed.
                    actionDataHolder.ProcessTeltanex();
                }
            }

            doneEvent.Set();
        }
    }
}
