/*
 * Runs one background thread that drains a concurrent queue of ImageEventArgs, passing each item
 * with the stored settings to the owning PdfTileRenderer's FindXmlFile and then calling
 * CopyPackage on it. Callers construct it, may name the thread through RendererId, call Start and
 * then feed items with Submit from any thread. A ParseComplete item or an exception ends the loop.
 * In both cases the shared exit event is then set, so a waiting caller learns the thread is done.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConditionFactory
    {
        #region Private fields

        /// <summary>
        /// Used only as the first argument of the PdfRenderingError built when processing an item
        /// fails.
        /// </summary>
        private int maxThreadCount;

        private PdfTileRenderer sender;

        private PdfRendererSettings settings;

        private Thread workerThread;

        /// <summary>
        /// Written by Submit on caller threads and read only by the worker loop, so it must
        /// tolerate concurrent enqueue and dequeue.
        /// </summary>
        private ConcurrentQueue<ImageEventArgs> workQueue;

        /// <summary>
        /// Supplied by the caller and set by the worker as its final act, after either a normal
        /// exit or an error exit.
        /// </summary>
        private ManualResetEventSlim workerThreadExitEvent;

        #endregion

        #region Internal constructors

        internal ConditionFactory(PdfTileRenderer caller, int maxThreadCount, PdfRendererSettings settings, ManualResetEventSlim workerThreadExitEvent)
        {
            sender = caller;
            this.maxThreadCount = maxThreadCount;
            this.settings = settings;

            // Created here but not run until Start, so RendererId can still name the thread before
            // it begins.
            workerThread = new Thread(ExtractImage);

            workerThread.IsBackground = true;
            workQueue = new ConcurrentQueue<ImageEventArgs>();
            this.workerThreadExitEvent = workerThreadExitEvent;

            Error = null;
        }

        #endregion

        #region Internal properties

        internal PdfTileRenderer Renderer
        {
            get
            {
                return sender;
            }
        }

        /// <summary>
        /// Stays null unless FindXmlFile throws. It is assigned on the worker thread, so read it
        /// only after the exit event is set.
        /// </summary>
        internal PdfRenderingError Error { get; private set; }

        internal string RendererId
        {
            get
            {
                return workerThread.Name;
            }

            set
            {
                workerThread.Name = value;
            }
        }

        #endregion

        #region Internal methods

        internal void Start()
        {
            workerThread.Start();
        }

        internal void Submit(ImageEventArgs args)
        {
            workQueue.Enqueue(args);
        }

        #endregion

        #region Worker methods

        internal void ExtractImage()
        {
            while (true)
            {
                ImageEventArgs args;
                if (workQueue.TryDequeue(out args))
                {
                    // ParseComplete acts as a stop marker, so anything queued behind it is left
                    // unprocessed.
                    if (args.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    else
                    {
                        try
                        {
                            sender.FindXmlFile(args, settings);
                        }
                        catch (Exception ex)
                        {
                            // The message is a formatted line carrying the worker's managed thread
                            // id, followed by the full exception text. The loop then stops, so
                            // remaining items are not processed.
                            Error = new PdfRenderingError(maxThreadCount, PdfRenderingErrorType.UnhandledException, string.Format(ActivitySettings.TestLine(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                            break;
                        }

                        // Reached only when FindXmlFile returned normally, so the item that failed
                        // never gets CopyPackage.
                        args.CopyPackage();
                    }
                }
            }

            workerThreadExitEvent.Set();
        }

        #endregion
    }
}
