/*
 * Runs one background thread that takes commands from a concurrent queue, hands each to the tile
 * renderer with the stored settings, and calls PrintBookmark after each successful call. Callers
 * construct the object, may set ThreadName, call Start, and then Enqueue commands from any thread.
 * The loop ends on a ParseComplete command, or when the renderer throws, in which case the error
 * is kept in Previous. Either way the caller-supplied event is set.
 */
using System;
using MivaFen;
using System.Threading;
using MivaFen.Rendering;
using System.Collections.Concurrent;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class SolutionProvider
    {
        private int _parser_id;
        private PdfTileRenderer _renderer_instance;
        private PdfRendererSettings _renderer_settings;
        private Thread _render_thread;
        private ConcurrentQueue<MemoryQueue> _queued_commands;
        private ManualResetEventSlim _render_thread_event;
        private PdfRenderingError _previous_error;

        internal SolutionProvider(PdfTileRenderer renderer, int parser_id, PdfRendererSettings renderer_settings, ManualResetEventSlim event_container)
        {
            _parser_id = parser_id;
            _renderer_instance = renderer;
            _renderer_settings = renderer_settings;
            _render_thread = new Thread(RenderContent);
            _render_thread.IsBackground = true;
            _queued_commands = new ConcurrentQueue<MemoryQueue>();
            _render_thread_event = event_container;
            _previous_error = null;
        }

        internal PdfTileRenderer Renderer
        {
            get { return _renderer_instance; }
        }

        internal PdfRenderingError Previous
        {
            get { return _previous_error; }
        }

        internal string ThreadName
        {
            get { return _render_thread.Name; }
            set { _render_thread.Name = value; }
        }

        internal void Start()
        {
            _render_thread.Start();
        }

        internal void Enqueue(MemoryQueue memoryQueue)
        {
            _queued_commands.Enqueue(memoryQueue);
        }

        internal void RenderContent()
        {
            // An empty queue is polled again at once, with no wait between attempts.
            while (true)
            {
                MemoryQueue memoryQueue;
                if (_queued_commands.TryDequeue(out memoryQueue))
                {
                    // ParseComplete is not passed to the renderer, and commands queued after it
                    // are left unprocessed.
                    if (memoryQueue.Command == PdfRenderCommand.ParseComplete)
                    {
                        break;
                    }

                    try
                    {
                        _renderer_instance.EditDomain(memoryQueue, _renderer_settings);
                    } // end try
                    catch (Exception ex)
                    {
                        _previous_error = new PdfRenderingError(_parser_id, PdfRenderingErrorType.UnhandledException,
                            string.Format(Resources.ErrorInRenderingThread, Thread.CurrentThread.ManagedThreadId) +
                            ex.ToString());
                        // Stopping here leaves the remaining commands unprocessed and skips
                        // PrintBookmark for this one.
                        break;
                    }

                    memoryQueue.PrintBookmark();
                }
            }

            // Set after both exit paths, so a waiter learns that the thread has finished.
            _render_thread_event.Set();
        }
    }
}
