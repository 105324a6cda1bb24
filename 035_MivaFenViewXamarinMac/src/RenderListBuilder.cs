/*
 * Converts one PDF page to a render list off the calling thread and reports back through a
 * synchronization context. Build is run as a thread-pool callback and posts Completed with the
 * builder itself. The handler then reads RenderList, which stays null if the builder was cancelled
 * first or the conversion threw. Cancel sets a flag and asks the page renderer to stop a
 * conversion already under way.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    class RenderListBuilder
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        /// <summary>
        /// Volatile because Cancel and Build can run on different threads.
        /// </summary>
        private volatile bool cancelled;
        private PdfRenderList renderList;
        internal SendOrPostCallback Completed;

        internal RenderListBuilder(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            // Without a factory, the page renderer keeps its own graphic renderer.
            if (rendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page { get { return page; } }

        internal bool IsCancelled { get { return cancelled; } }

        internal PdfRenderList RenderList { get { return renderList; } }

        internal void Build(object state)
        {
            if (!cancelled)
            {
                try
                {
                    renderList = pageRenderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }
            // Posted even after a cancel or an exception, so whoever assigned Completed hears back
            // in every case.
            syncContext.Post(Completed, this);
        }

        internal void Cancel()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
