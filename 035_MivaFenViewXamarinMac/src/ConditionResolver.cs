/*
 * Holds fixed version strings and a task that turns one PDF page into a render list on a worker
 * thread, then posts the finished task back through a synchronization context. The constructor
 * builds the page renderer and, when a factory is given, attaches a graphic renderer from it.
 * RenderBufferWork does the conversion and always posts RenderBufferWorkComplete, so that callback
 * must be assigned before the work starts. CancelRendering can be called from another thread; it
 * stops a running conversion and makes a later RenderBufferWork skip the conversion.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    internal class VersionInfo
    {
        #region Constants

        private const string ProductVersion = "14.0.1";

        internal const string AssemblyVersion = "14.0.1.0";

        internal const string FileVersion = "14.0.1";

        #endregion Constants
    }

    internal class PageRenderListTask
    {
        #region Internal Fields

        /// <summary>
        /// Posted with this task as its argument once RenderBufferWork ends, whether conversion
        /// ran, failed or was skipped.
        /// </summary>
        internal SendOrPostCallback RenderBufferWorkComplete;

        #endregion Internal Fields

        #region Private Fields

        private PdfPage m_page;

        private SynchronizationContext m_syncContext;

        private PdfPageRenderer m_pageRenderer;

        /// <summary>
        /// Volatile because CancelRendering writes it from one thread while RenderBufferWork reads
        /// it on the worker.
        /// </summary>
        private volatile bool m_simpleRenderingMode;

        private PdfRenderList m_prenderList;

        #endregion Private Fields

        #region Internal Constructors

        internal PageRenderListTask(PdfPage page, System.Threading.SynchronizationContext syncContext, MivaFen.Rendering.Core.IGraphicRendererFactory renderFactory)
        {
            m_page = page;
            m_syncContext = syncContext;

            m_pageRenderer = new MivaFen.Rendering.PdfPageRenderer(page);

            // Without a factory the page renderer keeps whatever graphic renderer it starts with.
            if (renderFactory != null)
            m_pageRenderer.GraphicRenderer = renderFactory.CreateRenderer();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal PdfPage Page
        {
            get { return m_page; }
        }

        internal bool SimpleRenderingMode
        {
            get { return m_simpleRenderingMode; }
        }

        /// <summary>
        /// Stays null if conversion was skipped by cancellation or threw, so completion handlers
        /// must check it.
        /// </summary>
        internal PdfRenderList RenderList
        {
            get { return m_prenderList; }
        }
        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// The object parameter is not read; the signature fits thread-pool and post callbacks.
        /// </summary>
        internal void RenderBufferWork(object parameter)
        {
            if (!m_simpleRenderingMode)
            {
                try
                {
                    PdfRendererSettings rs = new PdfRendererSettings();
                    rs.IsViewerContext = true;
                    m_prenderList = m_pageRenderer.ConvertPageToRenderList();
                }

                catch (Exception)
                {
                }
            }

                // Runs after the swallowed exception too, so the completion callback fires once
                // for every call.
                m_syncContext.Post(RenderBufferWorkComplete, this);
        }

        internal void CancelRendering()
        {
            // Set before stopping the renderer so a RenderBufferWork that has not yet reached its
            // check skips conversion entirely.
            m_simpleRenderingMode = true;
            m_pageRenderer.StopPageToRenderListConversion();
        }

        #endregion Internal Methods
    }
}
