/*
 * Runs one parse pass on its own background thread, which SaveEmulator starts. The thread calls
 * parser.OrderDevice with scales of rotate times DPI over 72, and stores any exception as a
 * PdfRenderingError in AttachStore. It then posts a ParseComplete node to the renderer's
 * ExitBitmap and sets the ready event. Because the event is set last, a caller that waits on it
 * sees the final AttachStore value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Exceptions;

namespace MivaFen.Render.Uwp
{
    internal class EmulatorContext
    {
        private Thread _thread;
        private DeviceLayout parser;
        private VectorList renderer;
        private double rotate;
        private PdfRendererSettings settings;
        private Dictionary<string, string> langs;
        ManualResetEventSlim _readyEvent;

        internal EmulatorContext(DeviceLayout parser, VectorList renderer, double rotate, PdfRendererSettings settings, Dictionary<string, string> langs, ManualResetEventSlim readyEvent)
        {
            _thread = new Thread(this.UnregisterActivity);
            _thread.Name = "Parser";
            // A background thread does not keep the process alive if the foreground threads exit
            // first.
            this._thread.IsBackground = true;
            this.parser = parser;
            this.renderer = renderer;
            this.rotate = rotate;
            this.settings = settings;
            this.langs = langs;
            this._readyEvent = readyEvent;
        }

        internal PdfRenderingError AttachStore { get; private set; }

        void UnregisterActivity()
        {
            try
            {
                // PDF units are 1/72 inch, so each axis scale is rotate times DPI over 72. For
                // example, rotate 1 at 144 DPI gives 2.
                this.parser.OrderDevice(this.renderer.ExitBitmap, this.renderer, this.rotate * this.settings.DpiX / 72d, this.rotate * this.settings.DpiY / 72d, this.settings, this.langs);
            }
            catch (PdfException ex)
            {
                // PdfException becomes a GenericError. Any other exception is caught below as
                // UnhandledException, so none escapes the thread.
                this.AttachStore = new MivaFen.Rendering.PdfRenderingError(this.parser.DisableGroup, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                this.AttachStore = new MivaFen.Rendering.PdfRenderingError(this.parser.DisableGroup, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // This runs after success and after a caught exception alike, so the completion node
            // is posted either way.
            ActionLayout node = new ActionLayout(PdfRenderCommand.ParseComplete, null, 999);

            this.renderer.ExitBitmap.CloseActivity(node, this.settings);

            this._readyEvent.Set();
        }


        internal void SaveEmulator()
        {
            _thread.Start();
        }
    }
}
