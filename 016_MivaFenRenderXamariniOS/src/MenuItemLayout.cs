/*
 * Runs one page render on a background thread and signals a shared ManualResetEventSlim when it
 * ends. The constructor only stores its inputs and prepares the thread, and CloneNetwork starts
 * it. DoParse makes the render call and records any exception as a PdfRenderingError. It then
 * sends a ParseComplete command to the device and sets the event. CopyMethod stays null unless the
 * render threw, and its value is final only once the event is set.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemLayout
    {
        private Thread renderThread;

        private AspectCollection pageRenderer = null;
        private DirectoryProvider renderTransform = null;
        private double pageHeight = 0;
        private PdfRendererSettings rendererSettings = null;
        private System.Collections.Generic.Dictionary<string, string> rendererProperties = null;

        private PdfRenderingError renderingError = null;
        private ManualResetEventSlim resetEvent = null;

        internal MenuItemLayout(
            AspectCollection pageRenderer, 
            DirectoryProvider renderTransform, 
            double pageHeight, 
            PdfRendererSettings rendererSettings, 
            System.Collections.Generic.Dictionary<string, string> rendererProperties, 
            ManualResetEventSlim resetEvent)
        {
            this.renderThread = new Thread(new ThreadStart(DoParse));
            this.renderThread.Name = StubStream.ResolveQueue(30567);
            // A background thread does not keep the process alive.
            this.renderThread.IsBackground = true;

            this.pageRenderer = pageRenderer;
            this.renderTransform = renderTransform;
            this.pageHeight = pageHeight;
            this.rendererSettings = rendererSettings;
            this.rendererProperties = rendererProperties;

            this.resetEvent = resetEvent;
        }

        internal PdfRenderingError CopyMethod
        {
            get
            {
                return this.renderingError;
            }
        }

        private void DoParse()
        {
            try
            {
                // Both sizes are the page height times a dpi over 72; for example, 792 at 150 dpi
                // gives 1650.
                this.pageRenderer.RemoveDatabase(this.renderTransform.BuildDevice, this.renderTransform, this.pageHeight * this.rendererSettings.DpiX / 72.0, this.pageHeight * this.rendererSettings.DpiY / 72.0, this.rendererSettings, this.rendererProperties);
            }
            catch (global::MivaFen.Core.Exceptions.PdfException ex)
            {
                this.renderingError = new PdfRenderingError(this.pageRenderer.SelectContext, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                this.renderingError = new PdfRenderingError(this.pageRenderer.SelectContext, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Runs after success or a caught exception alike, so waiters on resetEvent are woken
            // after the device gets ParseComplete whether or not the render failed.
            ReferenceLoader renderCommand = new ReferenceLoader(global::MivaFen.Rendering.Core.PdfRenderCommand.ParseComplete, null, 999);
            this.renderTransform.BuildDevice.SelectDomain(renderCommand, this.rendererSettings);

            this.resetEvent.Set();
        }

        internal void CloneNetwork()
        {
            // A Thread can be started only once; a second call throws ThreadStateException.
            this.renderThread.Start();
        }
    }
}
