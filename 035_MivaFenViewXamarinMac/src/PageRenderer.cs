/*
 * Converts one page into a PdfRenderList on a worker thread and posts itself back through the
 * given SynchronizationContext when done. The owner must set m_responseCallBack before queueing
 * ConvertToRenderList, because the post uses it. AbortConvertion may be called from another
 * thread; it sets the abort flag and stops the page renderer.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal class PageRenderer
    {
        private PdfPage m_page;
        private SynchronizationContext m_syncContext;
        private PdfPageRenderer m_renderer;
        /// <summary>
        /// Volatile so that a flag set by AbortConvertion on one thread is seen by the worker
        /// thread.
        /// </summary>
        private volatile bool m_abort;
        private PdfRenderList m_renderList;
        internal SendOrPostCallback m_responseCallBack;

        internal PageRenderer(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory factory)
        {
            m_page = page;
            m_syncContext = syncContext;
            m_renderer = new PdfPageRenderer(page);
            if (factory != null)
                m_renderer.GraphicRenderer = factory.CreateRenderer();
        }

        internal PdfPage Page { get { return m_page; } }

        internal bool AbortRequested { get { return m_abort; } }

        internal PdfRenderList RenderList { get { return m_renderList; } }

        internal void ConvertToRenderList(object state)
        {
            DateTime startTime = DateTime.Now;
            if (!m_abort)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;
                    // Exceptions are swallowed, so after a failure RenderList may be null. The
                    // callback is posted either way, so the owner always hears back.
                    m_renderList = m_renderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }
            TimeSpan elapsed = DateTime.Now.Subtract(startTime);
            m_syncContext.Post(m_responseCallBack, this);
        }

        internal void AbortConvertion()
        {
            m_abort = true;
            m_renderer.StopPageToRenderListConversion();
        }
    }
}
