/*
 * Runs one page render on a background thread and reports its end through a shared event. The
 * constructor only prepares the thread and stores its inputs, and AttachNetwork starts it.
 * BuildLine renders, records any failure, sends a completion command to the target's stream and
 * then signals the event. ExtractDisk returns the recorded error and is meant to be read after the
 * event is set.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class StreamSettings
    {
        private System.Threading.Thread renderThread;

        private ActionToken pageRenderer;

        private ToolbarDesigner renderTarget;

        private double zoom;

        private Dictionary<string, string> renderOptions;

        private MivaFen.Rendering.PdfRendererSettings settings;

        private System.Threading.ManualResetEventSlim completedEvent;

        private MivaFen.Rendering.PdfRenderingError renderingError;

        internal StreamSettings(ActionToken pageRenderer, ToolbarDesigner renderTarget, double zoom, MivaFen.Rendering.PdfRendererSettings settings, Dictionary<string, string> renderOptions, System.Threading.ManualResetEventSlim completedEvent)
        {
            this.renderThread = new System.Threading.Thread(new System.Threading.ThreadStart(BuildLine));
            this.renderThread.Name = MenuList.InsertForm(0x7822);
            // As a background thread it does not keep the process alive.
            this.renderThread.IsBackground = true;
            this.pageRenderer = pageRenderer;
            this.renderTarget = renderTarget;
            this.zoom = zoom;
            this.settings = settings;
            this.renderOptions = renderOptions;
            this.completedEvent = completedEvent;
            return;
        }

        internal MivaFen.Rendering.PdfRenderingError ExtractDisk
        {
            get
            {
                return this.renderingError;
            }
        }

        private void BuildLine()
        {
            TreeNodeTree completeCommand;
            try
            {
                // Zoom becomes per-axis scales against 72 units per inch: zoom 1.5 at 144 dpi
                // gives 3.0.
                this.pageRenderer.AllocateTemplate(this.renderTarget.OrderStream, this.renderTarget, this.zoom * this.settings.DpiX / 72.0, this.zoom * this.settings.DpiY / 72.0, this.settings, this.renderOptions);
            }
            catch (MivaFen.Core.Exceptions.PdfException ex)
            {
                // Failures are kept rather than rethrown so the completion steps still run. A
                // PdfException is recorded as GenericError and anything else as
                // UnhandledException.
                this.renderingError = new MivaFen.Rendering.PdfRenderingError(this.pageRenderer.LoadMenu, MivaFen.Rendering.PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                this.renderingError = new MivaFen.Rendering.PdfRenderingError(this.pageRenderer.LoadMenu, MivaFen.Rendering.PdfRenderingErrorType.UnhandledException, ex.Message);
            }
            // Runs after success or a caught failure alike, so the stream gets its completion
            // command before waiters on the event wake.
            completeCommand = new TreeNodeTree(PdfRenderCommand.ParseComplete, null, 0x3e7);
            this.renderTarget.OrderStream.SelectPage(completeCommand, this.settings);
            this.completedEvent.Set();
            return;
        }

        internal void AttachNetwork()
        {
            // A thread can be started only once; a second call throws ThreadStateException.
            this.renderThread.Start();
            return;
        }
    }
}
