/*
 * Builds a page's render list on a worker thread and reports back through a
 * SynchronizationContext. PrintImage runs the conversion unless already cancelled, then always
 * posts nodeCache with itself as state. The receiver reads FindCommand, which stays null if the
 * job was cancelled before starting or the conversion threw. It reads UpdateQueue to see whether a
 * cancel happened. TestAction, callable from another thread, sets the volatile flag and asks the
 * renderer to stop.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Threading;

    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    class SelectionProvider
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private PdfPageRenderer pageRenderer;
        private volatile bool cancelled;
        private PdfRenderList renderList;
        internal SendOrPostCallback nodeCache;

        internal SelectionProvider(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory graphicRendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.pageRenderer = new PdfPageRenderer(page);
            if (graphicRendererFactory != null)
            {
                this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
            }
        }

        internal PdfPage PrintDockingPane
        {
            get { return page; }
        }

        internal bool UpdateQueue
        {
            get { return cancelled; }
        }

        internal PdfRenderList FindCommand
        {
            get { return renderList; }
        }

        internal void PrintImage(object state)
        {
            if (!cancelled)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings() { IsViewerContext = true };
                    renderList = pageRenderer.ConvertPageToRenderList(settings);
                }
                catch (Exception)
                {
                }
            }

            syncContext.Post(nodeCache, this);
        }

        internal void TestAction()
        {
            cancelled = true;
            pageRenderer.StopPageToRenderListConversion();
        }
    }
}
