/*
 * A worker thread with its own queue. Any thread can add BookmarkInvoker commands through
 * QuoteIcon, and the worker loop hands each one to its PdfTileRenderer together with the settings.
 * After each command renders, the loop counts the command down with HideBookmark. The loop stops
 * at a ParseComplete command or at the first exception; the exception is recorded in FreePane with
 * the worker's id. Either way, the loop then sets the event, so waiters learn the worker has
 * finished.
 */
namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    internal class DiskInvoker
    {
        Int32 timer;
        PdfTileRenderer nextContainer;
        PdfRendererSettings valuesMap;
        Thread captionEnabled;
        ConcurrentQueue<BookmarkInvoker> containerID;
        ManualResetEventSlim cancelMap;
        PdfRenderingError windowLength;

        // Constructor

        internal DiskInvoker(PdfTileRenderer timer, Int32 nextContainer, PdfRendererSettings valuesMap, ManualResetEventSlim captionEnabled)
        {
            this.nextContainer = timer;
            this.timer = nextContainer;
            this.valuesMap = valuesMap;
            this.captionEnabled = new Thread(ShowDockingPane);
            this.captionEnabled.IsBackground = true;
            containerID = new ConcurrentQueue<BookmarkInvoker>();
            this.cancelMap = captionEnabled;
            // Null means the worker has hit no error.
            windowLength = null;
        }

        internal PdfTileRenderer InsertAssembly
        {
            get { return nextContainer; }
        }

        internal PdfRenderingError FreePane
        {
            get { return windowLength; }
        }

        internal String ReduceCommand
        {
            // The thread name can be set only before the thread starts.
            get { return captionEnabled.Name; }
            set { captionEnabled.Name = value; }
        }
        
        // Methods

        internal void SearchMenuItem()
        {
            captionEnabled.Start();
        }

        internal void QuoteIcon(BookmarkInvoker timer)
        {
            containerID.Enqueue(timer);
        }

        internal void ShowDockingPane()
        {
            BookmarkInvoker command;

            while (true)
            {
                // TryDequeue does not block, so the loop keeps polling while the queue is empty.
                if (containerID.TryDequeue(out command))
                {
                    // ParseComplete is neither rendered nor counted down; it only ends the loop.
                    if (command.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        nextContainer.QuoteIcon(command, valuesMap);
                    }
                    catch (Exception ex)
                    {
                        // The message starts with the managed thread id, followed by the full
                        // exception text including its stack.
                        windowLength = new PdfRenderingError(timer, PdfRenderingErrorType.UnhandledException, String.Format("Thread ID: {0} - ", Thread.CurrentThread.ManagedThreadId)  + ex.ToString());
                        break;
                    }

                    // Counted down only after a successful render.
                    command.HideBookmark();
                }
            }

            // Reached on both normal stop and error.
            cancelMap.Set();
        }
    }
}
