/*
 * Runs the document parse on a background thread named Parser and signals when it ends. CopyAction
 * starts the thread, and Parse feeds the renderer's EnableAspect target and records any exception
 * as a rendering error. It then sends a ParseComplete node and sets completedEvent whether or not
 * parsing failed. PrintActivity is written on the parser thread, so read it only after that event
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class Activator
    {
        private Thread thread;
        private BuilderTree parser;
        private GroupDictionary renderer;
        private double scale;
        private Dictionary<string, string> options;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal Activator(BuilderTree parser, GroupDictionary renderer, double scale, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(Parse);
            this.thread.Name = "Parser";
            this.thread.IsBackground = true;

            this.parser = parser;
            this.renderer = renderer;
            this.scale = scale;
            this.settings = settings;
            this.options = options;
            this.completedEvent = completedEvent;
        }

        internal PdfRenderingError PrintActivity
        {
            get
            {
                return error;
            }
        }

        private void Parse()
        {
            AspectDictionary end;

            try
            {
                // Scale is converted from PDF points (72 per inch) to device pixels per axis, e.g.
                // scale 1.5 at 96 DPI gives 1.5 * 96 / 72 = 2.
                parser.FormatMemory(renderer.EnableAspect, renderer, scale * settings.DpiX / 72, scale * settings.DpiY / 72, settings, options);
            }
            catch (PdfException e)
            {
                error = new PdfRenderingError(parser.CopyDevice, PdfRenderingErrorType.GenericError, e.Message);
            }
            catch (Exception e)
            {
                error = new PdfRenderingError(parser.CopyDevice, PdfRenderingErrorType.UnhandledException, e.Message);
            }

            // Built even after a failure, so consumers waiting for the end of the command stream
            // are still sent it.
            end = new AspectDictionary(PdfRenderCommand.ParseComplete, null, 999);

            renderer.EnableAspect.ProcessCondition(end, settings);

            // Set only after error and the end node are in place.
            completedEvent.Set();
        }

        /// <summary>
        /// A Thread can be started only once, so call this once per instance.
        /// </summary>
        internal void CopyAction()
        {
            thread.Start();
        }
    }
}
