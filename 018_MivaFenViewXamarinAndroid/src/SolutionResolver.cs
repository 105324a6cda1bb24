/*
 * Converts one PdfPage into a PdfRenderList on a worker and, when done, posts idPosition with
 * itself as state. If a renderer factory is given, its renderer is attached at construction.
 * ExtractSelection stops the conversion from another thread, SearchImage reports whether a stop
 * was requested, and OpenImage exposes the list.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using System.Threading;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

  internal class SolutionResolver
  {
    PdfPage page;
    SynchronizationContext syncContext;
    PdfPageRenderer pageRenderer;
    volatile bool stopped;
    PdfRenderList  renderList;
    internal SendOrPostCallback idPosition;

    internal SolutionResolver(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
    {
      this.page = page;
      this.syncContext = syncContext;
      this.pageRenderer = new PdfPageRenderer(page);
      if(rendererFactory != null)
        this.pageRenderer.GraphicRenderer = rendererFactory.CreateRenderer();
    }

    internal PdfPage ViewServer
    {
      get{return page;}
    }

    internal bool SearchImage
    {
      get{return stopped;}
    }

    internal PdfRenderList OpenImage
    {
      get { return renderList; }
    }

    internal void CheckBookmark(Object state)
    {
      DateTime startTime = DateTime.Now;

      // A stop requested before the work starts skips the conversion but still posts the callback,
      // leaving OpenImage unchanged.
      if(!stopped)
      {
        try
        {
          PdfRendererSettings settings = new PdfRendererSettings();
          settings.IsViewerContext = true;
          renderList = pageRenderer.ConvertPageToRenderList(settings);
        }
        catch(Exception){}
      }

      TimeSpan elapsed = DateTime.Now.Subtract(startTime);

      syncContext.Post(idPosition, this);
    }

    internal void ExtractSelection()
    {
      stopped = true;
      pageRenderer.StopPageToRenderListConversion();
    }
  }
}
