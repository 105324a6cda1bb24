/*
 * Converts one page to a render list on a worker thread and reports back through a synchronization
 * context. Run has the thread-pool callback shape. Cancel may be called from another thread: it
 * sets a volatile flag, then asks the renderer to stop.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win;

internal class PageRenderListTask
{
    private PdfPage page;
    private volatile bool cancelled;

    private SynchronizationContext syncContext;

    internal SendOrPostCallback Completed;

    private PdfPageRenderer pageRenderer;

    private PdfRenderList renderList;

    internal PdfPage Page => page;

    internal bool IsCancelled => cancelled;

    internal PdfRenderList RenderList => renderList;

    internal PageRenderListTask(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
    {
        this.page = page;
        this.syncContext = syncContext;
        pageRenderer = new PdfPageRenderer(page);
        if (rendererFactory != null)
        {
            pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
        }
    }

    internal void Run(object state)
    {
        if (!cancelled)
        {
            try
            {
                new PdfRendererSettings().IsViewerContext = true;
                renderList = pageRenderer.ConvertPageToRenderList();
            }
            catch (Exception)
            {
            }
        }

        // Completed is posted even when the task was cancelled or conversion threw, so the handler
        // must check IsCancelled and a null RenderList.
        syncContext.Post(Completed, this);
    }

    internal void Cancel()
    {
        cancelled = true;
        pageRenderer.StopPageToRenderListConversion();
    }
}
