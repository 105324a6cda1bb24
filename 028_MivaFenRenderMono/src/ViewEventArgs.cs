/*
 * Runs one page deployment on its own background thread, records any failure as a
 * PdfRenderingError exposed by ProcessGroup, then posts a ParseComplete command and sets the
 * shared completion event. ConnectControl starts the thread, so the constructor only prepares it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Exceptions;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ViewEventArgs
    {
        private System.Threading.Thread thread;
        private ViewOptions renderer;
        private DatabaseStream stream;
        private double zoom;
        private Dictionary<string, string> parameters;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal ViewEventArgs(ViewOptions renderer, DatabaseStream stream, double zoom, PdfRendererSettings settings, Dictionary<string, string> parameters, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(Run);
            this.thread.Name = IconManager.UpdateDrive(28932);
            this.thread.IsBackground = true;
            this.renderer = renderer;
            this.stream = stream;
            this.zoom = zoom;
            this.settings = settings;
            this.parameters = parameters;
            this.completedEvent = completedEvent;
        }

        internal PdfRenderingError ProcessGroup
        {
            get
            {
                return error;
            }
        }

        private void Run()
        {
            try
            {
                // Scales from PDF points, 72 per inch, to device pixels: zoom 1.5 at 96 DPI gives
                // 1.5 * 96 / 72 = 2.0.
                renderer.DeployPage(stream.LoadDeployment, stream, zoom * settings.DpiX / 72.0, zoom * settings.DpiY / 72.0, settings, parameters);
            }
            catch (PdfException pdfError)
            {
                // PdfException becomes a GenericError and any other exception an
                // UnhandledException, so no exception escapes the thread.
                error = new PdfRenderingError(renderer.AttachActivator, PdfRenderingErrorType.GenericError, pdfError.Message);
            }
            catch (Exception exception)
            {
                error = new PdfRenderingError(renderer.AttachActivator, PdfRenderingErrorType.UnhandledException, exception.Message);
            }

            var event_arg = new BookmarkFactory(PdfRenderCommand.ParseComplete, null, 999);

            // Runs after both success and failure, so the completion command is posted either way.
            stream.LoadDeployment.IncreaseDockingPane(event_arg, settings);

            // Signalled last, after error is stored, so a waiter that then reads ProcessGroup sees
            // the outcome.
            completedEvent.Set();
        }

        internal void ConnectControl()
        {
            thread.Start();
        }
    }
}
