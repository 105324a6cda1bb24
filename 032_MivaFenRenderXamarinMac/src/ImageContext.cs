/*
 * Runs a tile renderer on a background worker that is fed through a thread-safe queue. Other
 * threads call SelectBookmark to enqueue commands. LoadGroup, the worker body started by
 * CloneVector, dequeues them in order, passes each one to the renderer and releases it back to its
 * pool. A ParseComplete command or the first renderer exception ends the loop. After that,
 * completedEvent is set and any error is readable through ProcessTemplate.
 */
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;
using System.Threading;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class ImageContext
    {
        private int pageNumber;
        private PdfTileRenderer m_renderer;
        private PdfRendererSettings settings;
        private System.Threading.Thread thread;
        private ConcurrentQueue<ReferenceStream> commands;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;
        internal ImageContext(PdfTileRenderer renderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
        {
            this.m_renderer = renderer;
            this.pageNumber = pageNumber;
            this.settings = settings;
            this.thread = new Thread(new ThreadStart(this.LoadGroup));
            this.thread.IsBackground = true;
            this.commands = new ConcurrentQueue<ReferenceStream>();
            this.completedEvent = completedEvent;
            this.error = null;
        }
        internal PdfTileRenderer CleanNode
        {
            get
            {
                return this.m_renderer;
            }
        }
        internal PdfRenderingError ProcessTemplate
        {
            get
            {
                return this.error;
            }
        }
        internal string DisposeResource
        {
            get
            {
                return this.thread.Name;
            }
            set
            {
                this.thread.Name = value;
            }
        }
        internal void CloneVector()
        {
            this.thread.Start();
        }
        internal void SelectBookmark(ReferenceStream command)
        {
            this.commands.Enqueue(command);
        }
        internal void LoadGroup()
        {
            // Polls the queue and keeps spinning while it is empty; the loop is left only on
            // ParseComplete or on an error.
            while (true)
            {
                ReferenceStream command;
                if (this.commands.TryDequeue(out command))
                {
                    if (command.Command == MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete)
                    {
                        // The end marker is not released through TestCommand.
                        break;
                    }
                    try
                    {
                        this.m_renderer.SelectBookmark(command, this.settings);
                    }
                    catch (System.Exception e)
                    {
                        // Records the page number, a message carrying the worker's managed thread
                        // id, and the full exception text; commands still queued are left
                        // unprocessed.
                        this.error = new PdfRenderingError(this.pageNumber, PdfRenderingErrorType.UnhandledException, string.Format(MethodInvoker.ExtractTreeNode(30767), System.Threading.Thread.CurrentThread.ManagedThreadId) + e.ToString());
                        break;
                    }
                    // Decrements the command's shared reference count; the last holder returns it
                    // to its pool.
                    command.TestCommand();
                }
            }
            this.completedEvent.Set();
        }
    }

}
