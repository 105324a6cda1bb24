/*
 * Runs the parse-and-render pass for one page on a named background thread. The thread calls the
 * parser worker's RenderPage with scale factors derived from the DPI settings. A PdfException is
 * recorded as a generic error and any other exception as an unhandled one. Afterwards the thread
 * always sends a ParseComplete command through the page's RenderPageStrip, and only then sets the
 * shared finished event, so a waiter can read Error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DiskSettings
    {
        Thread m_renderThread;
        Dictionary<string, string> m_properties;
        MenuTree m_parserWorker;
        AddinSite m_parent;
        double m_dpiRatio;
        PdfRendererSettings m_renderOptions;
        ManualResetEventSlim m_finishedEvent;
        PdfRenderingError m_Error;

        internal DiskSettings(MenuTree parserWorker, AddinSite parent, double dpiRatio, PdfRendererSettings renderOptions,
            Dictionary<string, string> properties, ManualResetEventSlim finishedEvent)
        {
            m_renderThread = new Thread(RenderPage);
            m_renderThread.Name = StoreLoader.GetString(30754);
            m_renderThread.IsBackground = true;
            m_parserWorker = parserWorker;
            m_parent = parent;
            m_dpiRatio = dpiRatio;
            m_renderOptions = renderOptions;
            m_finishedEvent = finishedEvent;
            m_properties = properties;
        }

        internal PdfRenderingError Error
        {
            get { return m_Error; }
        }


        private void RenderPage()
        {
            try
            {
                // The scale is dpiRatio*Dpi/72, because PDF user space has 72 units per inch. For
                // example, dpiRatio 1 with DpiX 144 gives 2.0 horizontally.
                m_parserWorker.RenderPage(m_parent.ThisPdfPage, m_parent,
                    m_dpiRatio * m_renderOptions.DpiX / 72d,
                    m_dpiRatio * m_renderOptions.DpiY / 72d,
                    m_renderOptions, m_properties);
            }
            catch (PdfException ex)
            {
                m_Error = new PdfRenderingError(m_parserWorker.PageIndex, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                m_Error = new PdfRenderingError(m_parserWorker.PageIndex, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Sent after both success and failure, so a ParseComplete always follows the parsed
            // commands. The node has no pool, and Builder stops on it before any Release.
            TreeNodeStream command = new TreeNodeStream(PdfRenderCommand.ParseComplete, null, 999);
            m_parent.ThisPdfPage.RenderPageStrip(command, m_renderOptions);
            m_finishedEvent.Set();
        }

        /// <summary>
        /// Starts the worker thread.
        /// </summary>
        internal void Start()
        {
            m_renderThread.Start();
        }
    }
}
