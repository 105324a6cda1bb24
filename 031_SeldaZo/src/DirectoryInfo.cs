/*
 * Runs one background worker thread that feeds queued StoreService items to a PdfTileRenderer with
 * fixed settings. Callers can name the thread through HideCommand, start it with SplitAddin and
 * enqueue items with ShowIcon. The loop ends on a ParseComplete item or on the first exception,
 * then sets the supplied doneEvent; after that, SearchGroup holds any recorded error.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class DirectoryInfo
    {
        int index;
        PdfTileRenderer renderer;
        PdfRendererSettings settings;
        Thread thread;
        ConcurrentQueue<StoreService> queue;
        ManualResetEventSlim doneEvent;
        PdfRenderingError error;

        internal DirectoryInfo(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            this.renderer = renderer;
            this.index = index;
            this.settings = settings;
            this.thread = new Thread(ConnectVector);
            // The thread is a background thread, so a worker still looping does not keep the
            // process alive.
            this.thread.IsBackground = true;
            queue = new ConcurrentQueue<StoreService>();
            this.doneEvent = doneEvent;
            error = null;
        }

        internal PdfTileRenderer RemoveStream
        {
            get
            {
                return renderer;
            }
        }

        internal PdfRenderingError SearchGroup
        {
            get
            {
                return error;
            }
        }

        internal string HideCommand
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

        internal void SplitAddin()
        {
            // Thread.Start throws if it is called twice on the same thread, so this can run only
            // once per instance.
            thread.Start();
        }

        internal void ShowIcon(StoreService item)
        {
            queue.Enqueue(item);
        }

        internal void ConnectVector()
        {
            while (true)
            {
                StoreService data;
                // An empty queue is checked again at once; the loop does not block or wait.
                if (queue.TryDequeue(out data))
                {
                    if (data.Command == PdfRenderCommand.ParseComplete)
                    {
                        // The ParseComplete item is neither rendered nor passed to SortImage.
                        break;
                    }
                    try
                    {
                        renderer.ShowIcon(data, settings);
                    }
                    catch (Exception Ex)
                    {
                        // The error carries this worker's index, a formatted message containing
                        // the managed thread id, and the full exception text. Items still queued
                        // are left unprocessed.
                        error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException,
                            string.Format(ConditionSet.ShowStub(31736), Thread.CurrentThread.ManagedThreadId) + Ex.ToString());
                        break;
                    }
                    data.SortImage();
                }
            }

            // This line is reached on both normal and error exit, so anything waiting on doneEvent
            // is released either way.
            doneEvent.Set();
        }
    }
}
