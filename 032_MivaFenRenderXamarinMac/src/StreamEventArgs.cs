/*
 * Runs one tile renderer on its own background thread and feeds it render nodes through a queue.
 * ConnectPage enqueues nodes from the producer side, and DisconnectDisk starts the thread.
 * ListLine dequeues and renders nodes in order until a ParseComplete node arrives or rendering
 * throws, then sets the shared done event. A caught exception is kept as a PdfRenderingError,
 * readable through ConnectFile.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StreamEventArgs
    {
        private int pageIndex;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread thread;
        private ConcurrentQueue<NodeDictionary> queue;
        private ManualResetEventSlim doneEvent;
        /// <summary>
        /// Null unless the render thread caught an exception.
        /// </summary>
        private PdfRenderingError _pdfRenderingError;

        internal StreamEventArgs(PdfTileRenderer renderer, int pageIndex, PdfRendererSettings settings,
            ManualResetEventSlim doneEvent)
        {
            this.renderer = renderer;
            this.pageIndex = pageIndex;
            this.settings = settings;
            thread = new Thread(ListLine);
            thread.IsBackground = true;
            queue = new ConcurrentQueue<NodeDictionary>();
            this.doneEvent = doneEvent;
            _pdfRenderingError = null;
        }

        internal PdfTileRenderer RebuildToolbar
        {
            get { return renderer; }
        }

        internal PdfRenderingError ConnectFile
        {
            get { return _pdfRenderingError; }
        }

        internal string NavigateAssembly
        {
            get { return thread.Name; }
            set { thread.Name = value; }
        }

        internal void DisconnectDisk()
        {
            thread.Start();
        }

        internal void ConnectPage(NodeDictionary node)
        {
            queue.Enqueue(node);
        }

        internal void ListLine()
        {
            while (true)
            {
                NodeDictionary node;
                // Polls without blocking; an empty queue loops straight back to TryDequeue.
                if (queue.TryDequeue(out node))
                {
                    // ParseComplete ends the loop without being rendered, so it has to be enqueued
                    // after every node meant for rendering.
                    if (node.Command == PdfRenderCommand.ParseComplete)
                        break;
                    try
                    {
                        renderer.ListLine(node, settings);
                    }
                    catch (Exception exc)
                    {
                        _pdfRenderingError = new PdfRenderingError(pageIndex,
                            PdfRenderingErrorType.UnhandledException,
                            string.Format("RenderingXamarinFailedInRenderingThreadError",
                                Thread.CurrentThread.ManagedThreadId) + exc);
                        // After a failure, nodes still in the queue are not processed.
                        break;
                    }
                    node.ViewPage();
                }
            }

            // Set on both the ParseComplete exit and the failure exit.
            doneEvent.Set();
        }
    }
}
