/*
 * Runs one page parse on a dedicated background thread named Parser and reports completion to the
 * render pipeline. AddContext starts the thread. Run parses at the requested scale and records any
 * failure in DetachActivator. It then always posts a ParseComplete node and sets the completion
 * event.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ServerScope
    {
        private Thread thread;
        private DiskTable parser;
        private StubProvider provider;
        private double scale;
        private Dictionary<string, string> properties;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal ServerScope(DiskTable parser, StubProvider provider, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(Run) { Name = "Parser", IsBackground = true };
            this.parser = parser;
            this.provider = provider;
            this.scale = scale;
            this.settings = settings;
            this.properties = properties;
            this.completedEvent = completedEvent;
        }

        internal PdfRenderingError DetachActivator
        {
            get { return error; }
        }

        void Run()
        {
            try
            {
                // The scale is converted from 72-unit points to device pixels; for example, scale
                // 1 and DpiX 144 give 2.
                parser.CleanXmlFile(provider.JoinImage, provider, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, properties);
            }
            catch (PdfException ex)
            {
                error = new PdfRenderingError(parser.FreeReference, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                error = new PdfRenderingError(parser.FreeReference, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // This runs after success and failure alike. The node is posted before the event is
            // set, so waiters are released only once the tile renderer has received it.
            var renderNode = new OutlineInvoker(PdfRenderCommand.ParseComplete, null, 999);
            provider.JoinImage.OpenDrive(renderNode, settings);
            completedEvent.Set();
        }

        internal void AddContext()
        {
            // Thread.Start throws if it is called a second time.
            thread.Start();
        }
    }
}
