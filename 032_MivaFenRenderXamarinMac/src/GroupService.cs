/*
 * Runs one page parse on a background thread and reports its outcome. The constructor only
 * prepares the thread, and RebuildSolution starts it. Run converts the scale to device units,
 * records any failure as a PdfRenderingError readable through NavigateGroup, and posts a
 * ParseComplete node to the loader's command target. Finally it signals doneEvent, so a waiting
 * caller knows the error field is settled.
 */
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System;
using MivaFen.Core.Exceptions;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    class GroupService
    {

        private Thread thread;
        private ReferenceHelper parser;
        private ImageLoader loader;
        private double scale;
        Dictionary<string, string> properties;
        PdfRendererSettings settings;
        private ManualResetEventSlim doneEvent;
        private PdfRenderingError error;

        internal GroupService(ReferenceHelper parser, ImageLoader loader, double scale, PdfRendererSettings settings, Dictionary<string, string> properties, ManualResetEventSlim doneEvent)
        {
            this.thread = new Thread(Run);
            this.thread.Name = PathSite.ClearVector(30754);
            this.thread.IsBackground = true;
            this.parser = parser;
            this.loader = loader;
            this.scale = scale;
            this.settings = settings;
            this.properties = properties;
            this.doneEvent = doneEvent;
        }

        internal PdfRenderingError NavigateGroup
        {
            get
            {
                return this.error;
            }
        }

        private void Run()
        {
            try
            {
                // Resolution factors are scale times DPI over 72 points per inch, so scale 1 at
                // 144 DPI gives 2.0.
                this.parser.UncheckEmulator(this.loader.PublishCommand, this.loader, this.scale * this.settings.DpiX / 72.0, this.scale * this.settings.DpiY / 72.0, this.settings, this.properties);
            }
            catch (PdfException ex)
            {
                this.error = new PdfRenderingError(this.parser.AddStub, PdfRenderingErrorType.GenericError, ex.Message);
            }                
            catch (Exception e)
            {
                this.error = new PdfRenderingError(this.parser.AddStub, PdfRenderingErrorType.UnhandledException, e.Message);
            }

            {
                // Runs whether parsing succeeded or failed, so the command target still receives a
                // completion node.
                PageEventArgs args = new PageEventArgs(PdfRenderCommand.ParseComplete, null, 999);
                this.loader.PublishCommand.DisableComponent(args, this.settings);
            }

            this.doneEvent.Set();
        }

        internal void RebuildSolution()
        {
            // A thread can be started only once, so this method can be called only once per
            // instance.
            this.thread.Start();
        }
    }
}
