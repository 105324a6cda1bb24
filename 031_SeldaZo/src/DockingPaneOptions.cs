/*
 * Runs one tile renderer on its own background thread, which is fed through a thread-safe queue.
 * Callers construct it with a shared done event, start the thread, then enqueue PartitionEventArgs
 * items. The thread hands each item to the renderer with the stored settings and then calls
 * ConnectStub on it. A ParseComplete item or the first exception ends the loop, after which the
 * done event is set and any error can be read.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class DockingPaneOptions
    {
        #region fields

        /// <summary>
        /// Renderer index, reported inside any error raised by the worker loop.
        /// </summary>
        private int index;
        private PdfTileRenderer pdfTileRenderer;
        private PdfRendererSettings rendererSettings;
        private Thread renderThread;
        private ConcurrentQueue<PartitionEventArgs> queue;
        private ManualResetEventSlim synchEvent;
        private PdfRenderingError error;

        #endregion

        #region constructors

        internal DockingPaneOptions(PdfTileRenderer renderer, int rendererIndex, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            pdfTileRenderer = renderer;
            index = rendererIndex;
            rendererSettings = settings;
            // The thread is only created here; it does not run until InsertPartition is called.
            renderThread = new Thread(this.ReplacePlugin);
            renderThread.IsBackground = true;
            queue = new ConcurrentQueue<PartitionEventArgs>();
            synchEvent = doneEvent;
            error = null;
        }

        #endregion

        #region properties

        internal PdfTileRenderer PublishConnection
        {
            get
            {
                return pdfTileRenderer;
            }
        }

        internal PdfRenderingError LoadEditor
        {
            get
            {
                return error;
            }
        }

        internal string DeployTextFile 
        {
            get 
            {
                return renderThread.Name;
            }
            set
            {
                renderThread.Name = value;
            }
        }

        #endregion

        #region methods
        
        internal void InsertPartition()
        {
            renderThread.Start();
        }

        /// <summary>
        /// Items can be enqueued from any thread, and the worker takes them in arrival order.
        /// </summary>
        internal void CopyNetwork(PartitionEventArgs args)
        {
            queue.Enqueue(args);
        }

        internal void ReplacePlugin()
        {
            PartitionEventArgs event_args;
            while (true)
            {
                if (queue.TryDequeue(out event_args))
                {
                    // ParseComplete acts as a stop marker and is not passed to the renderer.
                    if (event_args.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            pdfTileRenderer.CopyNetwork(event_args, rendererSettings);
                        }
                        catch (Exception ex)
                        {
                            // An exception stops the loop, so later items stay queued and
                            // ConnectStub is skipped for the failing one.
                            error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, String.Format(ReferenceAttribute.CopyFunction(31736), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                            break;
                        }

                        event_args.ConnectStub();
                    }
                }
            }

            // The event is set on both exits, so a waiter wakes whether rendering finished or
            // failed and should then check LoadEditor.
            synchEvent.Set();
        }

        #endregion
    }
}
