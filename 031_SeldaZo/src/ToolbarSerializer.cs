/*
 * Renders one page on its own background thread, which SplitAddin starts. The thread passes the
 * page to the stream's builder at device resolution and records any exception as a rendering
 * error. It then always sends a ParseComplete node and signals the completion event, so waiters
 * are released whether or not rendering failed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    internal class ToolbarSerializer
    {
        private Thread thread;
        private ComponentCollection page;
        private ControlStream renderStream;
        private double scale;
        private Dictionary<string, string> values;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completed;
        private PdfRenderingError error;

        internal ToolbarSerializer(ComponentCollection page, ControlStream renderStream,
            double scale,
            PdfRendererSettings settings, Dictionary<string, string> values,
            ManualResetEventSlim completed)
        {
            this.thread = new Thread(HideCommand);
            this.thread.Name = "PDF Render";
            this.thread.IsBackground = true;

            this.page = page;
            this.renderStream = renderStream;
            this.scale = scale;
            this.settings = settings;
            this.values = values;
            this.completed = completed;
        }

        /// <summary>
        /// Null unless the render thread caught an exception; read it after the completion event is
        /// set.
        /// </summary>
        internal PdfRenderingError SearchGroup
        {
            get { return error; }
        }

        private void HideCommand()
        {
            try
            {
                // Scale is converted from points to pixels as scale × DPI / 72, e.g. scale 1 at
                // 144 DPI gives 2.
                page.NavigateBuilder(renderStream.BuildDialog,
                    renderStream, scale*settings.DpiX/72d,
                    scale*settings.DpiY/72d, settings,
                    values);
            }
            catch (PdfException ex)
            {
                error = new PdfRenderingError(page.HideWindow,
                    PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                error = new PdfRenderingError(page.HideWindow,
                    PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Sent even after an error so the builder always sees the end of the page.
            var completeNode = new StoreService(PdfRenderCommand.ParseComplete, null, 999);
            renderStream.BuildDialog.ShowIcon(completeNode, settings);

            completed.Set();
        }

        internal void SplitAddin()
        {
            thread.Start();
        }
    }
}
