/*
 * Builds a page's render list on a worker thread and reports back through a
 * SynchronizationContext. StartRenderList has a WaitCallback-shaped signature. Unless cancelled,
 * it converts the page with viewer-context settings, then posts renderComplete with itself as the
 * state so the receiver can read RenderList and Cancelled. Cancel sets the volatile flag and asks
 * the page renderer to stop a conversion in progress.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class MenuItemProvider
    {
        PdfPage page;
        SynchronizationContext context;
        PdfPageRenderer pageRenderer;
        volatile bool IsCancelled;
        PdfRenderList renderList;

        internal System.Threading.SendOrPostCallback renderComplete;

        internal MenuItemProvider(PdfPage page, SynchronizationContext context, IGraphicRendererFactory graphicRendererFactory)
        {
            this.page = page;
            this.context = context;
            this.pageRenderer = new PdfPageRenderer(page);
            if (graphicRendererFactory is object)
            {
                this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page
        {
            get
            {
                return page;
            }
        }

        internal bool Cancelled
        {
            get
            {
                return IsCancelled;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return renderList;
            }
        }

        internal void StartRenderList(object state)
        {
            if(!IsCancelled)
            {
                try
                {
                    PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
                    pdfRendererSettings.IsViewerContext = true;
                    renderList = this.pageRenderer.ConvertPageToRenderList(pdfRendererSettings);
                }
                catch (Exception)
                {
                }
            }

            // The post happens even when cancelled or when conversion throws. In those cases
            // renderList is not assigned by this call.
            context.Post(renderComplete, this);
        }

        internal void Cancel()
        {
            IsCancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
