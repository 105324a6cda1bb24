/*
 * Converts one PDF page into a render list on a worker thread and reports back on the UI
 * synchronization context. The constructor prepares a page renderer, with a graphic renderer from
 * the factory when one is given. BuildRenderList has the shape of a thread-pool callback: it fills
 * RenderList, then posts the completed callback with the builder as state. Cancel sets a flag that
 * is checked before conversion starts and asks the renderer to stop a conversion already running.
 */
using System;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
  internal class PageRenderListBuilder
  {
    private PdfPage page;
    private SynchronizationContext uiContext;
    private PdfPageRenderer pageRenderer;
    private volatile bool canceled;
    private PdfRenderList renderList;
    internal SendOrPostCallback completed;

    internal PageRenderListBuilder(PdfPage page, SynchronizationContext uiContext, IGraphicRendererFactory graphicRendererFactory)
    {
      this.page = page;
      this.uiContext = uiContext;
      this.pageRenderer = new PdfPageRenderer(page);

      if (graphicRendererFactory != null)
        this.pageRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
    }

    internal PdfPage Page
    {
      get { return this.page; }
    }

    internal bool IsCanceled
    {
      get { return this.canceled; }
    }

    internal PdfRenderList RenderList
    {
      get { return this.renderList; }
    }

    internal void BuildRenderList(object state)
    {
      if (!this.canceled)
      {
        try
        {
          PdfRendererSettings settings = new PdfRendererSettings();
          settings.IsViewerContext = true;

          this.renderList = this.pageRenderer.ConvertPageToRenderList();
        }
        catch (Exception)
        {
        }
      }

      // The post happens even after cancellation or an exception. The receiver should therefore
      // check IsCanceled and whether RenderList is null.
      this.uiContext.Post(this.completed, this);
    }

    internal void Cancel()
    {
      this.canceled = true;
      this.pageRenderer.StopPageToRenderListConversion();
    }
  }
}
