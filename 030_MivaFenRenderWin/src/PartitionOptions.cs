/*
 * Runs LineConverter.EnableLine on a named background thread started by QuoteFunction. Once
 * conversion returns or throws, the thread sends a ParseComplete command through TestSymbol and
 * sets the supplied event, so waiters are released after a failure too. A failure is kept as a
 * PdfRenderingError in HideEmulator, which should be read only after the event is set.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class PartitionOptions
    {
        private Thread userDataCount;
        private LineConverter previousUserData;
        private TeltanexContext propStoreID;
        private double optionsPosition;
        private Dictionary<string, string> firstHandler;
        private PdfRendererSettings activeColor;
        private ManualResetEventSlim userDataInitialized;
        private PdfRenderingError nextData;

        internal PartitionOptions(LineConverter userDataCount, TeltanexContext previousUserData, double propStoreID, PdfRendererSettings optionsPosition, Dictionary<string, string> firstHandler, ManualResetEventSlim activeColor)
        {
            this.userDataCount = new Thread(FormatPath);
            this.userDataCount.Name = ToolboxTable.ConnectConfig(29901);
            this.userDataCount.IsBackground = true;
            this.previousUserData = userDataCount;
            this.propStoreID = previousUserData;
            this.optionsPosition = propStoreID;
            this.activeColor = optionsPosition;
            this.firstHandler = firstHandler;
            userDataInitialized = activeColor;
        }

        internal PdfRenderingError HideEmulator
        {
            get { return nextData; }
        }

        private void FormatPath ()
        {
            try
            {
                // optionsPosition times DPI over 72 converts to device pixels on each axis, since
                // PDF units are 1/72 inch; 1.0 at 144 DPI gives 2.
                previousUserData.EnableLine(propStoreID.TestSymbol, propStoreID, optionsPosition * activeColor.DpiX / 72, optionsPosition * activeColor.DpiY / 72, activeColor, firstHandler);
            }
            catch (Core.Exceptions.PdfException ex)
            {
                // PDF exceptions are recorded as generic errors and any other exception as
                // unhandled; neither is rethrown, so the completion steps below still run.
                nextData = new PdfRenderingError(previousUserData.JoinAspect, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                nextData = new PdfRenderingError(previousUserData.JoinAspect, PdfRenderingErrorType.UnhandledException, ex.Message);
            }
            DriveSettings finishRenderCommand = new DriveSettings(PdfRenderCommand.ParseComplete, null, 999);
            propStoreID.TestSymbol.FormatPath(finishRenderCommand, activeColor);
            userDataInitialized.Set();
        }

        internal void QuoteFunction ()
        {
            // A Thread can be started only once, so this must be called once per instance.
            userDataCount.Start();
        }
    }
}
