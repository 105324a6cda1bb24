/*
 * Parses a page on a background thread. It reports failures as a stored error rather than
 * throwing. After parsing, it always pushes a ParseComplete node to the renderer and then sets the
 * completion event. Callers start it with CheckEmulator and should read JoinToolbox only after the
 * event is set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Uwp
{
    internal class StubSite
    {

        private Thread WfoThread;
        private TreeNodeEventArgs pdfPage;
        private FunctionResolver commandParser;
        private double dpiScale;
        private Dictionary<string, string> completes;
        private PdfRendererSettings rendererSettings;
        private ManualResetEventSlim _workCompleted;

        private PdfRenderingError error;

        internal StubSite(TreeNodeEventArgs PdfPage, FunctionResolver commandParser, double dpiScale, PdfRendererSettings rendererSettings, Dictionary<string, string> completes, ManualResetEventSlim _workCompleted)
        {
            WfoThread = new Thread(Run);
            WfoThread.Name = "Parser";
            // As a background thread it does not keep the process alive.
            WfoThread.IsBackground = true;

            this.pdfPage = PdfPage;
            this.commandParser = commandParser;
            this.dpiScale = dpiScale;
            this.rendererSettings = rendererSettings;
            this.completes = completes;
            this._workCompleted = _workCompleted;
        }

     

        internal PdfRenderingError JoinToolbox { get { return error; } }

        private void Run()
        {
            try
            {
                // Scale is dpiScale times DPI over 72, for example 1.0 * 144 / 72 = 2.0 on each
                // axis.
                pdfPage.BuildActivator(commandParser.SortPackage, commandParser, dpiScale * rendererSettings.DpiX / 72.0, dpiScale * rendererSettings.DpiY / 72.0, rendererSettings, completes);
            }
            catch (MivaFen.Core.Exceptions.PdfException exc)
            {
                // PdfException maps to GenericError, and any other exception maps to
                // UnhandledException; either way the message is kept and the thread continues to
                // the completion steps.
                error = new PdfRenderingError(pdfPage.SearchPlugin, PdfRenderingErrorType.GenericError, exc.Message);
            }
            catch (Exception exc)
            {
                error = new PdfRenderingError(pdfPage.SearchPlugin, PdfRenderingErrorType.UnhandledException, exc.Message);
            }

            // The completion node is sent on success and failure alike, so the renderer always
            // learns that parsing ended.
            NetworkInvoker command = new NetworkInvoker(PdfRenderCommand.ParseComplete, null, 999);
            commandParser.SortPackage.ExtractSelection(command, rendererSettings);
            // The event is set last, so error is already written when a waiter wakes.
            _workCompleted.Set();
        }

        internal void CheckEmulator()
        {
            // A Thread can be started only once, so a second call throws ThreadStateException.
            WfoThread.Start();
        }

    }
}
