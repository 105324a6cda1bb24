/*
 * Renders one tile of a page into an ImageTree's pixel buffer on a worker thread. EditorOptions
 * creates it with the image, scaled zoom and UI synchronization context, and sets the completion
 * callback in currentLock. It then queues Find with a PdfRenderList. Find draws the tile through a
 * PdfTileRenderer and posts currentLock with itself as state. EditSymbol cancels it by setting
 * timerLength and stopping the renderer if one exists.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
  internal class SymbolStream
  {
    private Dictionary<object, object> localResources;
    private Dictionary<object, object> sharedResources;
    private PdfTileRenderer tileRenderer;
    private double scale;
    /// <summary>
    /// Cancel flag, volatile because EditSymbol runs on the UI thread while Find runs on a worker;
    /// the completion handler reads it to decide whether to keep the image.
    /// </summary>
    internal volatile bool timerLength;
    private SynchronizationContext syncContext;
    private ImageTree image;
    internal SendOrPostCallback currentLock;
    private IGraphicRenderer graphicRenderer;
    private PdfRenderList renderList;
    private PdfRendererSettings settings;

    internal SymbolStream(
      ImageTree image,
      double zoom,
      SynchronizationContext syncContext,
      Dictionary<object, object> sharedResources)
    {
      // The incoming value is divided by 100; for example, 200 becomes a scale of 2.0.
      scale = zoom / 100.0;
      this.image = image;
      this.syncContext = syncContext;
      this.sharedResources = sharedResources;
      localResources = new Dictionary<object, object>();
      settings = new PdfRendererSettings();
    }

    internal ImageTree EnableContext
    {
      get => image;

      set => image = value;
    }

    internal IGraphicRenderer ConnectIcon
    {
      get => graphicRenderer;

      set => graphicRenderer = value;
    }

    internal PdfRenderList ShowDialog
    {
      get => renderList;

      set => renderList = value;
    }

    internal PdfRendererSettings DisconnectNode
    {
      get => settings;

      set => settings = value;
    }

    /// <summary>
    /// Before Find has created the tile renderer there is nothing to stop, so only the flag is set.
    /// </summary>
    internal void EditSymbol()
    {
      timerLength = true;
      if (tileRenderer == null)
        return;
      tileRenderer.CancelRendering();
    }

    internal void Find(object state)
    {
      var list = (PdfRenderList) state;
      var pane = image.variable;
      tileRenderer = new PdfTileRenderer(0, 1);
      tileRenderer.GraphicRenderer = graphicRenderer;
      try
      {
        settings.BackgroundColor = -1;
        // The source box comes from nameCount as x, y, width and height, converted to corner
        // coordinates. The output size is the pane's width and height, matching the buffer
        // EditorOptions allocated.
        tileRenderer.RenderTile(image.variable.RemoveWindow, image.IncreaseAspect, new BoundingBox(pane.nameCount[0], pane.nameCount[1], pane.nameCount[0] + pane.nameCount[2], pane.nameCount[1] + pane.nameCount[3]), pane.windowCache, pane.parentSyncObject, pane.messageEnabled, pane.propStoreHandle, pane.propStoreDisposed - pane.messageEnabled, pane.previousData - pane.propStoreHandle, scale, list, settings);
      }
      catch
      {
      }
      syncContext.Post(currentLock, this);
    }

    /// <summary>
    /// Reruns Find with the render list stored through ShowDialog, ignoring state.
    /// </summary>
    internal void RemoveWindow(object state)
    {
      Find(renderList);
    }
  }
}
