/*
 * Uses two kinds of background thread. ServerTree runs one parsing pass through rs.CloseMenuItem,
 * which feeds the controller's OpenAssistant, and records any exception as a PdfRenderingError. It
 * then always sends a ParseComplete node and sets measureCompleted. AssistantToken is the
 * consumer: it pulls nodes from its own concurrent queue into one tile renderer. It stops at
 * ParseComplete or at the first exception, then signals its completed event. Callers read
 * AddMemory for the error only after the matching event is set.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Threading;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class ServerTree
    {
        private System.Threading.Thread reader;

        private DomainStream rs;

        private EmulatorToken m_RenderController;

        private double angle;

        private System.Collections.Generic.Dictionary<string, string> vars;

        private PdfRendererSettings rpi;

        private System.Threading.ManualResetEventSlim measureCompleted;

        private PdfRenderingError exception;

        internal ServerTree(DomainStream rs, EmulatorToken m_RenderController, double angle, PdfRendererSettings rpi, System.Collections.Generic.Dictionary<string, string> vars, ManualResetEventSlim measureCompleted)
        {
            this.reader = new System.Threading.Thread(new ThreadStart(Measure));
            this.reader.Name = "GetMeasure";
            this.reader.IsBackground = true;
            this.rs = rs;
            this.m_RenderController = m_RenderController;
            this.angle = angle;
            this.rpi = rpi;
            this.vars = vars;
            this.measureCompleted = measureCompleted;
        }

        internal PdfRenderingError AddMemory
        {
            get { return this.exception; }
        }

        private void Measure()
        {
            try
            {
                // The last two arguments are angle scaled from 72 dpi to the target resolution;
                // for example, angle 1 at DpiX 144 gives 2.
                this.rs.CloseMenuItem(this.m_RenderController.OpenAssistant, this.m_RenderController, this.angle * this.rpi.DpiX / 72, this.angle * this.rpi.DpiY / 72, this.rpi, this.vars);
            }
            catch (PdfException pdfe)
            {
                this.exception = new PdfRenderingError(this.rs.PublishTemplate, PdfRenderingErrorType.GenericError, pdfe.Message);
            }
            catch (Exception ex)
            {
                this.exception = new PdfRenderingError(this.rs.PublishTemplate, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Runs after both the success and the failure path, so the consumer threads always get
            // the node that ends their loops.
            TeltanexProvider node = new TeltanexProvider(PdfRenderCommand.ParseComplete, null, 999);
            this.m_RenderController.OpenAssistant.SplitControl(node, this.rpi);
            // Set last, so a waiter that wakes here already finds the end node queued and any
            // error stored.
            this.measureCompleted.Set();
        }

        internal void ExtractTreeNode()
        {
            this.reader.Start();
        }
    }

    internal class AssistantToken
    {
        private int graphicId;

        private PdfTileRenderer cd;

        private PdfRendererSettings rpi;

        private System.Threading.Thread reader;

        private System.Collections.Concurrent.ConcurrentQueue<TeltanexProvider> pcurrentQueue;

        private ManualResetEventSlim completed;

        private PdfRenderingError exception;

        internal AssistantToken(PdfTileRenderer cd, int graphicId, PdfRendererSettings rpi, ManualResetEventSlim completed)
        {
            this.cd = cd;
            this.graphicId = graphicId;
            this.rpi = rpi;
            this.reader = new System.Threading.Thread(new ThreadStart(JoinToolbar));
            this.reader.IsBackground = true;
            this.pcurrentQueue = new System.Collections.Concurrent.ConcurrentQueue<TeltanexProvider>();
            this.completed = completed;
            this.exception = null;
        }

        internal PdfTileRenderer JoinMenu
        {
            get { return this.cd; }
        }

        internal PdfRenderingError AddMemory
        {
            get { return this.exception; }
        }

        internal string ClearDockingPane
        {
            // The thread name is the only state behind this property.
            get { return this.reader.Name; }
            set { this.reader.Name = value; }
        }

        internal void ExtractTreeNode()
        {
            this.reader.Start();
        }

        internal void SplitControl(TeltanexProvider node)
        {
            this.pcurrentQueue.Enqueue(node);
        }

        internal void JoinToolbar()
        {
            TeltanexProvider node;

            while (true)
            {
                // When the queue is empty, the loop goes round again at once without waiting.
                if (this.pcurrentQueue.TryDequeue(out node))
                {
                    if (node.Command == PdfRenderCommand.ParseComplete)
                    {
                        // The end node itself is never passed to the tile renderer.
                        break;
                    }

                    try
                    {
                        this.cd.SplitControl(node, this.rpi);
                    }
                    catch (Exception ex)
                    {
                        // Only the first failure is kept. The loop stops there, and any nodes
                        // still queued are left unprocessed.
                        this.exception = new PdfRenderingError(this.graphicId, PdfRenderingErrorType.UnhandledException, string.Format("Ran into unhandled error on thread {0} : ", Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

                    // LoadConfig runs only for nodes the tile renderer handled without an
                    // exception.
                    node.LoadConfig();
                }
            }

            // Reached on both exits, through the end node or an error, so waiters on this event
            // are always released.
            this.completed.Set();
        }
    }
}
