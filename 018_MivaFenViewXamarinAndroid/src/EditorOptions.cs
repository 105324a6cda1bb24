/*
 * Coordinates background rendering of page tiles into bitmaps, keeping a PageSet cache of finished
 * images and at most one pending SymbolStream per tile key. IncreaseAspect sizes a pixel buffer to
 * the pane, wraps it in a SymbolStream and queues it on the thread pool. When it finishes, the
 * task posts UncheckPlugin back through the view's synchronization context. UncheckPlugin caches
 * and publishes the finished image, or releases a cancelled one. Once no renders remain, it
 * notifies the view and purges cached tiles rendered at another zoom. The remaining methods cancel
 * pending renders by visibility, by page or all together.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
  internal class EditorOptions
  {
    private PdfCoreView view;
    private PageSet imageCache;
    /// <summary>
    /// Pending tasks keyed by pane RemoveWindow; cancelling a task leaves it here, and
    /// UncheckPlugin removes it when the task reports back.
    /// </summary>
    private Dictionary<int, SymbolStream> pendingRenders;
    private IGraphicRendererFactory rendererFactory;

    internal EditorOptions(PdfCoreView view)
    {
      this.view = view;
      imageCache = new PageSet();
      pendingRenders = new Dictionary<int, SymbolStream>();
    }

    internal PageSet ExitConfig => imageCache;

    internal IGraphicRendererFactory SplitTemplate
    {
      get => rendererFactory;

      set => rendererFactory = value;
    }

    /// <summary>
    /// Cancels every pending render whose key is not among the visible panes; EditSymbol only sets
    /// a flag, so the dictionary is not modified during enumeration.
    /// </summary>
    internal void ExtractRegistry(Dictionary<int, DockingPane> visiblePanes)
    {
      foreach (KeyValuePair<int, SymbolStream> keyValuePair in pendingRenders)
      {
        if (!visiblePanes.ContainsKey(keyValuePair.Key))
          keyValuePair.Value.EditSymbol();
      }
    }

    internal ImageTree PrintFile(DockingPane pane, double zoom)
    {
      return PrintFile(pane, zoom, true, true);
    }

    /// <summary>
    /// Returns whatever the cache holds straight away, possibly null, and only starts a new render
    /// as a side effect. With ignoreZoom false, a cached tile at another zoom is evicted by the
    /// lookup.
    /// </summary>
    internal ImageTree PrintFile(
      DockingPane pane,
      double zoom,
      bool render,
      bool ignoreZoom)
    {
      var imageTree = imageCache.ExitConfig(pane.RemoveWindow, zoom, ignoreZoom);
      // A render is needed when nothing is cached or the cached image was drawn at a zoom other
      // than the view's current ClearMenuItem.
      if (render && (imageTree == null || imageTree.timerLength != view.ClearMenuItem))
      {
        var pdfRenderList = view.Document.ExtractRegistry(view, pane.Find.messageEnabled.Page);
        if (pdfRenderList != null)
          IncreaseAspect(pane, pdfRenderList);
      }
      return imageTree;
    }

    internal void IncreaseAspect(DockingPane pane, PdfRenderList renderList)
    {
      var zoom = view.ClearMenuItem;
      var image = imageCache.ExitConfig(pane.RemoveWindow, zoom, true);
      // A tile cached at the current zoom needs no work.
      if (image != null && image.timerLength == zoom)
        return;
      // A pending task started at an older zoom is cancelled and dropped so a replacement can be
      // queued under the same key. A pending task at the current zoom is left running, and the
      // check below returns.
      if (pendingRenders.ContainsKey(pane.RemoveWindow))
      {
        var pending = pendingRenders[pane.RemoveWindow];
        if (pending.EnableContext.timerLength != zoom)
        {
          pending.EditSymbol();
          pendingRenders.Remove(pane.RemoveWindow);
        }
      }
      if (pendingRenders.ContainsKey(pane.RemoveWindow))
        return;
      var options = new object[1]{ rendererFactory };
      image = new ImageTree(pane);
      // The buffer holds one int per pixel; for example, a pane 256 wide and 256 high gets 65536
      // entries.
      image.IncreaseAspect = new int[(pane.propStoreDisposed - pane.messageEnabled) * (pane.previousData - pane.propStoreHandle)];
      image.timerLength = zoom;
      // Turns on the red/blue swap in ImageTree exactly when a renderer factory is set.
      image.ExtractRegistry(options);
      // SymbolStream divides this by 100; for example, zoom 100 at 144 dpi gives 200 here and a
      // scale of 2.0.
      var renderTask = new SymbolStream(image, zoom * view.Dpi / 72.0, view.DisableMenuItem, view.ProcessEmulator);
      if (rendererFactory != null)
        renderTask.ConnectIcon = rendererFactory.CreateRenderer();
      pendingRenders[pane.RemoveWindow] = renderTask;
      // The callback is attached before queueing, so it is in place when the worker posts
      // completion.
      renderTask.currentLock += new SendOrPostCallback(UncheckPlugin);
      ThreadPool.QueueUserWorkItem(new WaitCallback(renderTask.Find), renderList);
    }

    private void UncheckPlugin(object state)
    {
      var symbolStream = (SymbolStream) state;
      symbolStream.currentLock -= new SendOrPostCallback(UncheckPlugin);
      SymbolStream current;
      // The entry is removed only if it is still this task, so a replacement queued under the same
      // key after a zoom change stays pending.
      if (pendingRenders.TryGetValue(symbolStream.EnableContext.variable.RemoveWindow, out current) && current == symbolStream)
        pendingRenders.Remove(symbolStream.EnableContext.variable.RemoveWindow);
      // timerLength is the task's cancel flag: finished images are cached and handed to the view,
      // while cancelled ones have their bitmap released.
      if (!symbolStream.timerLength)
      {
        imageCache.EditActivator(symbolStream.EnableContext);
        view.PublishXmlFile(symbolStream.EnableContext);
      }
      else
        symbolStream.EnableContext.PrintFile();
      symbolStream.EnableContext = null;
      // Only after the last pending render completes is the view notified and the cache purged of
      // other zooms.
      if (pendingRenders.Count != 0)
        return;
      view.CheckAddin();
      imageCache.PrintFile(view.ClearMenuItem);
    }

    /// <summary>
    /// Cancels pending renders whose pane's GeneratePartition equals pageIndex.
    /// </summary>
    internal void CloseEditor(int pageIndex)
    {
      foreach (KeyValuePair<int, SymbolStream> keyValuePair in pendingRenders)
      {
        if (keyValuePair.Value.EnableContext.variable.GeneratePartition == pageIndex)
          keyValuePair.Value.EditSymbol();
      }
    }

    internal void EnableContext()
    {
      foreach (KeyValuePair<int, SymbolStream> keyValuePair in pendingRenders)
        keyValuePair.Value.EditSymbol();
    }

    /// <summary>
    /// Drops the pane's cache entry without disposing its bitmap.
    /// </summary>
    internal void ConnectIcon(DockingPane pane)
    {
      imageCache.SplitTemplate(pane);
    }

    /// <summary>
    /// Disposes every cached bitmap and empties the cache.
    /// </summary>
    internal void ShowDialog()
    {
      imageCache.ExtractRegistry();
    }
  }
}
