/*
 * Runs the page parse on its own background thread. Parse hands the PaneProvider's FreeGroup to
 * the parser, with the zoom converted to a device scale for each axis. It records any exception as
 * a PdfRenderingError. Afterwards it always queues a ParseComplete node to FreeGroup and sets
 * parseCompleted. Callers start it with CloseDockingPane and read the error through
 * UnregisterOptions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageScope
    {
        private Thread thread;
        private BookmarkManager parser;
        private PaneProvider paneProvider;
        private double zoom;
        private Dictionary<string, string> options;
        private PdfRendererSettings settings;
        private ManualResetEventSlim parseCompleted;
        private PdfRenderingError error;

        internal PackageScope(BookmarkManager parser, PaneProvider paneProvider, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim parseCompleted)
        {
            this.thread = new Thread(Parse);
            this.thread.Name = "S2P Parse";
            this.thread.IsBackground = true;
            this.parser = parser;
            this.paneProvider = paneProvider;
            this.zoom = zoom;
            this.settings = settings;
            this.options = options;
            this.parseCompleted = parseCompleted;
        }

        internal PdfRenderingError UnregisterOptions
        {
            get
            {
                return error;
            }
        }

        private void Parse()
        {
            ConditionInvoker completeNode;
            try
            {
                // The scale is zoom times DPI over 72; for example, zoom 1.5 at 144 DPI gives 3.0.
                parser.SortActivator(paneProvider.FreeGroup, paneProvider, zoom * settings.DpiX / 72.0, zoom * settings.DpiY / 72.0, settings, options);
            }
            catch (PdfException pdfException)
            {
                // PdfException is caught before Exception, so it is reported as GenericError
                // rather than UnhandledException.
                error = new PdfRenderingError(parser.ShowReference, PdfRenderingErrorType.GenericError, pdfException.Message);
            }
            catch (Exception exception)
            {
                error = new PdfRenderingError(parser.ShowReference, PdfRenderingErrorType.UnhandledException, exception.Message);
            }

            // The end marker is queued even after a failure, so whatever drains FreeGroup still
            // learns the parse has finished.
            completeNode = new ConditionInvoker(PdfRenderCommand.ParseComplete, null, 999);
            paneProvider.FreeGroup.AddForm(completeNode, settings);
            parseCompleted.Set();
        }

        internal void CloseDockingPane()
        {
            thread.Start();
        }
    }
}
