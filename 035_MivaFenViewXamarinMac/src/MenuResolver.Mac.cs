/*
 * Converts one PDF page into a render list away from the UI thread and reports back through a
 * SynchronizationContext. SelectNode has the WaitCallback shape so it can run on a pool thread,
 * and when it ends it posts parentFilter with itself as state, whether or not conversion ran or
 * succeeded. ProcessBitmap may be called from another thread to stop the work.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal sealed class MenuResolver
    {
        internal MenuResolver(PdfPage pdfPage, SynchronizationContext synchronizationContext, IGraphicRendererFactory graphicsRendererFactory)
        {
            this.page = pdfPage;
            this.synchronizationContext = synchronizationContext;
            this.pageRenderer = new PdfPageRenderer(pdfPage);
            if (graphicsRendererFactory != null) this.pageRenderer.GraphicRenderer = graphicsRendererFactory.CreateRenderer();
        }

        internal PdfPage DisableDevice { get { return this.page; } }
        internal bool ListLine { get { return isStopped; } }
        internal PdfRenderList InsertActivator { get { return renderList; } }

        internal void SelectNode(object state)
        {
            DateTime start = DateTime.Now;
            // A resolver stopped before it starts skips conversion but still posts, so the
            // listener always hears back; a failed conversion leaves InsertActivator at its
            // previous value.
            if (!isStopped)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings()
                    {
                        IsViewerContext = true
                    };
                    this.renderList = this.pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                { }
            }
            TimeSpan dt = DateTime.Now.Subtract(start);

            this.synchronizationContext.Post(parentFilter, this);
        }

        internal void ProcessBitmap()
        {
            this.isStopped = true;
            this.pageRenderer.StopPageToRenderListConversion();
        }

        private PdfPage page;
        private SynchronizationContext synchronizationContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile because ProcessBitmap writes it on one thread while SelectNode reads it on
        /// another.
        /// </summary>
        private volatile bool isStopped;
        private PdfRenderList renderList;

        internal SendOrPostCallback parentFilter;
    }
}
