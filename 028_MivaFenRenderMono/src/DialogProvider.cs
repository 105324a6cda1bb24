/*
 * Runs rendering work on a dedicated background thread. Callers queue PluginEventArgs with
 * RemoveLine and start the thread with InsertDrive; the thread hands each item and the settings to
 * the renderer, then calls OpenBuilder on it. A ParseComplete item or the first exception ends the
 * loop, the exception being kept as a PdfRenderingError, and either way the event given to the
 * constructor is set.
 */
using System;
using MivaFen.Rendering.Core;
using System.Threading;
using System.Collections.Concurrent;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal class DialogProvider
    {
        int index;
        PdfTileRenderer renderer;
        PdfRendererSettings settings;
        Thread thread;
        ConcurrentQueue<PluginEventArgs> queue;
        ManualResetEventSlim doneEvent;
        PdfRenderingError error;

        internal DialogProvider(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
        {
            this.renderer = renderer;
            this.index = index;
            this.settings = settings;
            this.thread = new Thread(OpenRegistry);
            // A background thread does not keep the process alive, so a caller that needs the
            // result must wait on doneEvent.
            this.thread.IsBackground = true;
            queue = new ConcurrentQueue<PluginEventArgs>();
            this.doneEvent = doneEvent;
            error = null;
        }

        internal PdfTileRenderer FindStub
        {
            get => renderer;
        }

        internal PdfRenderingError SelectPartition
        {
            get => error;
        }

        internal string DisconnectPane
        {
            get => thread.Name;
            set => thread.Name = value;
        }

        internal void InsertDrive()
        {
            thread.Start();
        }

        internal void RemoveLine(PluginEventArgs args)
        {
            queue.Enqueue(args);
        }

        internal void OpenRegistry()
        {
            PluginEventArgs eventArgs;
            // TryDequeue is polled with no wait in between, so the thread keeps running until a
            // ParseComplete item or an exception ends it; anything queued after that is never
            // processed.
            while (true)
            {
                if (queue.TryDequeue(out eventArgs))
                {
                    if (eventArgs.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }
                    try
                    {
                        renderer.OpenRegistry(eventArgs, settings);
                    }
                    catch (Exception ex)
                    {                        
                        // Only the first failure is recorded, since the loop exits right after it
                        // and OpenBuilder is skipped for that item.
                        error = new PdfRenderingError(index, PdfRenderingErrorType.UnhandledException, "Exception on rendering thread " + Thread.CurrentThread.ManagedThreadId + ": \n" + ex.ToString());
                        break;
                    }
                    eventArgs.OpenBuilder();
                }
            }
            doneEvent.Set();
        }
    }
}
