/*
 * Parses and renders one page on a background thread. ImageLoad calls the generator's LoadXmlFile
 * with scales derived from DPI, and it stores any exception as an error instead of letting it
 * escape the thread. It then always posts a ParseComplete command to the page's ExtractConnection
 * and finally sets the shared done event.
 */
namespace SeldaZo
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Core.Exceptions;
    using MivaFen.Rendering;

    internal class QueueTree
    {
        #region fields

        private Thread thread;
        private SelectionSerializer imageGenerator;
        private PaneToken pdfPageData;
        private double scale;
        private Dictionary<string, string> settings;
        private PdfRendererSettings outerConstraint;
        private ManualResetEventSlim blockOnPage;
        private PdfRenderingError error;

        #endregion

        #region constructors

        internal QueueTree(SelectionSerializer generator, PaneToken pageData, double zoom, PdfRendererSettings rendererSettings, Dictionary<string, string> properties, ManualResetEventSlim doneEvent)
        {
            thread = new Thread(this.ImageLoad);
            thread.Name = ReferenceAttribute.CopyFunction(31723);
            thread.IsBackground = true;
            imageGenerator = generator;
            pdfPageData = pageData;
            scale = zoom;
            outerConstraint = rendererSettings;
            settings = properties;
            blockOnPage = doneEvent;
        }

        #endregion

        #region properties

        internal PdfRenderingError LoadEditor
        {
            get
            {
                return error;
            }
        }

        #endregion

        #region methods

        private void ImageLoad()
        {
            PartitionEventArgs event_args;

            try
            {
                // Scale is zoom times DPI over 72 points per inch, so zoom 1.5 at 144 DPI gives 3.
                imageGenerator.LoadXmlFile(pdfPageData.ExtractConnection, pdfPageData, scale * outerConstraint.DpiX / 72d, scale * outerConstraint.DpiY / 72d, outerConstraint, settings);
            }
            catch (PdfException ex)
            {
                // A PdfException is reported as GenericError; any other exception falls through to
                // UnhandledException below.
                error = new PdfRenderingError(imageGenerator.OpenXmlFile, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                error = new PdfRenderingError(imageGenerator.OpenXmlFile, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // This command is built and sent whether or not LoadXmlFile failed, and before the
            // done event is set, so the completion command is always posted first.
            event_args = new PartitionEventArgs(Rendering.Core.PdfRenderCommand.ParseComplete, null, 0x3E7);

            pdfPageData.ExtractConnection.CopyNetwork(event_args, outerConstraint);
            blockOnPage.Set();
        }
        
        /// <summary>
        /// Starts ImageLoad; LoadEditor should be read only after the done event is set.
        /// </summary>
        internal void InsertPartition()
        {
            thread.Start();
        }

        #endregion
    }
}
