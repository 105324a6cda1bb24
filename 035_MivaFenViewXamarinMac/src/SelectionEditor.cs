/*
 * Builds a page's render list on a background thread. When done it posts onRenderListCreated with
 * itself as state, so the receiver reads RenderList and IsCanceled on the context thread.
 * CancelUpdate sets the flag and asks the page renderer to stop its conversion.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System;
    using System.Threading;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class SelectionEditor
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer renderer;
        private volatile bool cancel;
        private PdfRenderList renderList;

        internal SendOrPostCallback onRenderListCreated;

        internal SelectionEditor(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory graphicRendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            // One page renderer per editor; a graphic renderer is attached only when a factory is
            // supplied.
            this.renderer = new PdfPageRenderer(page);

            if (graphicRendererFactory != null)
            {
                this.renderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page 
        {
            get
            {
                return this.page;
            }
        }

        internal bool IsCanceled
        {
            get
            {
                return this.cancel;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return this.renderList;
            }
        }

        internal void CreateRenderList(object state)
        {
            var startTime = System.DateTime.Now;

            // If a cancel arrives before the work starts, the conversion is skipped but the
            // callback is still posted.
            if (!this.cancel)
            {
                try
                {
                    var settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;

                    this.renderList = renderer.ConvertPageToRenderList();
                }
                catch (Exception)
                {
                }
            }

            var renderTime = System.DateTime.Now.Subtract(startTime);

            // Runs even after a skipped or failed conversion, so the receiver must treat a null
            // RenderList as having no result.
            syncContext.Post(onRenderListCreated, this);
        }

        internal void CancelUpdate()
        {
            this.cancel = true;
            this.renderer.StopPageToRenderListConversion();
        }
    }
}
