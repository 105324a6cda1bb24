/*
 * Runs rendering commands on one background thread per instance. The constructor creates the
 * thread without starting it. TestAction starts the thread and FindDisk queues commands for it.
 * OpenPackage, the thread body, takes commands in queue order and hands each to the shared
 * renderer with the stored settings. Its loop ends on a ParseComplete command or on the first
 * exception, and either way it sets the caller-supplied completedEvent; after an exception the
 * failure is readable through FindCommand.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System;
using System.Collections.Concurrent;
using System.Threading;
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary> 
    /// Handles rendering tasks on a separate thread. Completed only when no more pending commands. 
    /// </summary> 
    internal class DirectoryHelper
    {
        #region Private Fields  
        private int workerIndex;
        private PdfTileRenderer renderer;
        private PdfRendererSettings settings;
        private Thread workerThread;
        private ConcurrentQueue<SelectionSerializer> commandQueue;
        /// <summary>
        /// Supplied by the caller rather than created here; the worker only ever sets it, once,
        /// when its loop ends.
        /// </summary>
        private ManualResetEventSlim completedEvent;
        /// <summary>
        /// Stays null unless a render throws; only meaningful once completedEvent has been set.
        /// </summary>
        private PdfRenderingError error;
        #endregion
        #region Internal Constructors  
        /// <summary> 
        /// Initializes renderer worker on a thread. 
        /// </summary> 
        internal DirectoryHelper(PdfTileRenderer renderer, int workerIndex, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.renderer = renderer;
            this.workerIndex = workerIndex;
            this.settings = settings;
            this.workerThread = new Thread(OpenPackage);
            // A background thread does not keep the process alive if the worker never receives its
            // stop command.
            this.workerThread.IsBackground = true;
            commandQueue = new ConcurrentQueue<SelectionSerializer>();
            this.completedEvent = completedEvent;
            error = null;
        }
        #endregion
        #region Internal Properties  
        internal PdfTileRenderer UpdateQueue { get { return renderer; } }
        internal PdfRenderingError FindCommand { get { return error; } }
        internal string PrintImage
        {
            get { return workerThread.Name; }
            set { workerThread.Name = value; }
        }
        #endregion
        #region Internal Methods  
        /// <summary> 
        /// Starts built-in rendering thread. 
        /// </summary> 
        internal void TestAction()
        {
            workerThread.Start();
        }
        /// <summary> 
        /// Enqueues rendering command to be executed on separate thread. 
        /// </summary> 
        /// <param name="command">Command containing page which to render.</param> 
        internal void FindDisk(SelectionSerializer command)
        {
            commandQueue.Enqueue(command);
        }
        #endregion
        #region Worker Methods  
        /// <summary> 
        /// Worker method. Processes rendering commands. 
        /// </summary> 
        internal void OpenPackage()
        {
            while (true)
            {
                SelectionSerializer command;
                // With an empty queue the loop just tries again at once, so the thread runs until
                // a ParseComplete command arrives or a render throws.
                if (commandQueue.TryDequeue(out command))
                {
                    // ParseComplete acts as a stop marker: it is not rendered, gets no
                    // ReduceOutline call, and any commands queued after it stay unprocessed.
                    if (command.Command == PdfRenderCommand.ParseComplete)
                        break;
                    try
                    {
                        renderer.FindDisk(command, settings);
                    }
                    catch (Exception ex)
                    {
                        // Records this worker's index and managed thread id with the exception
                        // text; breaking here leaves the remaining queued commands unprocessed.
                        error = new PdfRenderingError(workerIndex, PdfRenderingErrorType.UnhandledException, string.Format(MenuItemOptions.ShowDomain(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }
                    // Reached only after a render that did not throw.
                    command.ReduceOutline();
                }
            }
            // Runs on both exits, so a waiter is released after success or after an error.
            completedEvent.Set();
        }
        #endregion
    }
}
