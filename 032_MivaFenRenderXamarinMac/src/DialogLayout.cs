/*
 * Runs one parse of a page on its own background thread and reports how it ended. The constructor
 * only stores its inputs and prepares the thread. CloneVector starts the thread, whose body is
 * DisposeResource. That body drives the parser into the target's sink and turns any exception into
 * a PdfRenderingError, readable through ProcessTemplate. It then queues a ParseComplete command
 * and signals completedEvent, so callers should wait on that event before reading the error.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{

    internal class DialogLayout
    {
        private System.Threading.Thread thread;
        private AssemblyEventArgs parser;
        private XmlFileTable target;
        private double zoom;
        private Dictionary<string, string> properties;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError m_error;
        /// <summary>
        /// The event is shared with the caller and is set once, at the end of the thread body,
        /// whether or not parsing failed.
        /// </summary>
        internal DialogLayout(AssemblyEventArgs parser, XmlFileTable target, double zoom, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(new ThreadStart(this.DisposeResource));
            this.thread.Name = MethodInvoker.ExtractTreeNode(30754);
            this.thread.IsBackground = true;
            this.parser = parser;
            this.target = target;
            this.zoom = zoom;
            this.settings = settings;
            this.properties = properties;
            this.completedEvent = completedEvent;
        }
        internal PdfRenderingError ProcessTemplate
        {
            get
            {
                // Stays null unless the thread body caught an exception.
                return this.m_error;
            }
        }
        private void DisposeResource()
        {
            ReferenceStream command;
            try
            {
                // Scale converts PDF points (72 per inch) to device pixels: zoom 1.5 at 144 DPI
                // gives 1.5 * 144 / 72 = 3 pixels per point.
                this.parser.ShowTreeNode(this.target.InsertBookmark, this.target, this.zoom * this.settings.DpiX / 72, this.zoom * this.settings.DpiY / 72, this.settings, this.properties);
            }
            catch (PdfException ex)
            {
                this.m_error = new PdfRenderingError(this.parser.RegisterControl, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                this.m_error = new PdfRenderingError(this.parser.RegisterControl, PdfRenderingErrorType.UnhandledException, ex.Message);
            }
            // Runs after both the success and the failure path, so the sink is told parsing ended
            // either way.
            command = new ReferenceStream(MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999);
            this.target.InsertBookmark.SelectBookmark(command, this.settings);
            this.completedEvent.Set();
        }
        /// <summary>
        /// Thread.Start throws if called a second time, so each instance runs one parse.
        /// </summary>
        internal void CloneVector()
        {
            this.thread.Start();
        }
    }

}
