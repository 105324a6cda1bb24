/*
 * Runs a page parse on its own background thread and signals a shared event when it finishes.
 * OpenMenuItem starts the thread. The thread parses and records any exception as a
 * PdfRenderingError. It then passes a ParseComplete node to the context's DisableXmlFile and sets
 * the event, so RemoveAssistant is meaningful once the event is set.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TeltanexCollection
    {
        private Thread thread;
        private FunctionTable parser;
        private ContextSet context;
        private double scale;
        private Dictionary<string, string> properties;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal TeltanexCollection(FunctionTable parser, ContextSet context, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(UpdateMethod);
            this.thread.Name = PaneStream.ListDevice(30754);
            // A background thread does not keep the process alive after the foreground threads
            // exit.
            this.thread.IsBackground = true;
            this.parser = parser;
            this.context = context;
            this.scale = scale;
            this.settings = settings;
            this.properties = properties;
            this.completedEvent = completedEvent;
        }

        internal PdfRenderingError RemoveAssistant
        {
            get
            {
                return error;
            }
        }

        private void UpdateMethod()
        {
            try
            {
                // The scale is converted from 72 units per inch to device pixels: scale 1.5 at 144
                // dpi gives 1.5 × 144 / 72 = 3.
                parser.ExtractImage(context.DisableXmlFile, context, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, properties);
            }
            catch (PdfException ex)
            {
                // A PdfException is recorded as a GenericError and any other exception as an
                // UnhandledException. Neither is rethrown.
                error = new PdfRenderingError(parser.QuoteMemory, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                error = new PdfRenderingError(parser.QuoteMemory, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // The completion node is sent on both the success and the failure path.
            var ni1 = new BitmapStack(PdfRenderCommand.ParseComplete, null, 999);

            context.DisableXmlFile.ChangeFunction(ni1, settings);

            // The event is set last, after the error field has been written.
            completedEvent.Set();
        }

        internal void OpenMenuItem()
        {
            thread.Start();
        }
    }
}
