/*
 * Converts one PdfPage into a PdfRenderList on a worker thread and reports back through a
 * SynchronizationContext. UncheckPlugin is the worker entry point. Whether it succeeds, fails or
 * is cancelled, it posts keywordsList with itself as state. The receiver then reads the result
 * from IncreaseAspect and the cancel flag from PrintFile.
 */
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
  internal class StubSet
  {
    private PdfPage page;
    private SynchronizationContext syncContext;
    private PdfPageRenderer renderer;
    /// <summary>
    /// Volatile because CloseEditor sets it from another thread while the worker reads it.
    /// </summary>
    private volatile bool cancelled;
    private PdfRenderList renderList;
    internal SendOrPostCallback keywordsList;

    internal StubSet(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
    {
      this.page = page;
      this.syncContext = syncContext;
      renderer = new PdfPageRenderer(page);
      if (rendererFactory != null)
        renderer.GraphicRenderer = rendererFactory.CreateRenderer();
    }

    internal PdfPage ExtractRegistry => page;

    internal bool PrintFile => cancelled;

    internal PdfRenderList IncreaseAspect => renderList;

    internal void UncheckPlugin(object state)
    {
      if (!cancelled)
      {
        try
        {
          PdfRendererSettings settings = new PdfRendererSettings()
          {
            IsViewerContext = true
          };
          renderList = renderer.ConvertPageToRenderList(settings);
        }
        catch (System.Exception)
        {
        }
      }
      // This post runs on every path, so keywordsList must be assigned before the work is queued.
      syncContext.Post(keywordsList, this);
    }

    /// <summary>
    /// Setting the flag first makes a run that has not started skip conversion, and the stop call
    /// interrupts one in progress.
    /// </summary>
    internal void CloseEditor()
    {
      cancelled = true;
      renderer.StopPageToRenderListConversion();
    }
  }
}
