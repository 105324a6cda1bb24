/*
 * Renders one tile on a worker thread and reports back through a synchronization context.
 * BatchBuildPane is queued with a page render list, renders into the tile's pixel buffer with a
 * new PdfTileRenderer, and then posts sessionDisposed with the job itself as state. ToggleDisk may
 * be called from another thread to mark the job cancelled and stop the renderer. The owner reads
 * pathCount on completion to decide whether to keep the result.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using AG = global::Android.Graphics;
  using MivaFen.Rendering;
  using MivaFen.Rendering.Core;

  internal class ProjectDictionary
  {
    Dictionary<Object, Object> ownResources;
    Dictionary<Object, Object> sharedResources;

    PdfTileRenderer tileRenderer;

    double zoom;

    /// <summary>
    /// Cancellation flag. It is volatile because ToggleDisk and the completion handler run on a
    /// different thread from the render.
    /// </summary>
    internal volatile bool pathCount;
    SynchronizationContext syncContext;
    GroupEventArgs tileData;
    internal SendOrPostCallback sessionDisposed;

    IGraphicRenderer graphicRenderer;
    PdfRenderList  renderList;
    PdfRendererSettings settings;

    internal ProjectDictionary(GroupEventArgs tileData, double resolution, SynchronizationContext syncContext, Dictionary<Object, Object> sharedResources)
    {
      // Resolution is treated as a percentage: 150 gives a zoom of 1.5, applied to both axes.
      this.zoom = resolution / 100.0;
      this.tileData = tileData;
      this.syncContext  = syncContext;
      this.sharedResources = sharedResources;
      this.ownResources = new Dictionary<Object,Object>();

      settings = new PdfRendererSettings();
    }

    internal GroupEventArgs DisposeStub
    {
      get { return tileData; }
      set { tileData = value; }
    }

    internal IGraphicRenderer SortCommand
    {
      get { return graphicRenderer; }
      set { graphicRenderer = value; }
    }

    internal PdfRenderList SelectCondition
    {
      get { return renderList; }
      set { renderList = value; }
    }

    internal PdfRendererSettings RegisterComponent
    {
      get { return settings; }
      set { settings = value; }
    }

    internal void ToggleDisk()
    {
      pathCount = true;

      // The renderer exists only once BatchBuildPane has started. Cancelling earlier just sets the
      // flag, and the job still renders when it runs.
      if(tileRenderer != null)
      {
        tileRenderer.CancelRendering();
      }
    }

    internal void BatchBuildPane(Object state)
    {
      PdfRenderList pageData = (PdfRenderList)state;

      GroupScope curTile = tileData.previousReason;
      DateTime startTime = DateTime.Now;

      tileRenderer = new PdfTileRenderer(0, 1);
      tileRenderer.GraphicRenderer = graphicRenderer;


      try
      {
        settings.BackgroundColor = -1;
        // The bounding box is versionSet's origin plus its width and height. The tile's left and
        // top offsets, its width and height, and the zoom select which part is written into
        // OpenImage.
        tileRenderer.RenderTile(tileData.previousReason.RemoveDrive, tileData.OpenImage, new BoundingBox(curTile.versionSet[0], curTile.versionSet[1], curTile.versionSet[0] + curTile.versionSet[2], curTile.versionSet[1] + curTile.versionSet[3]), curTile.handlerAvailable, curTile.activeReason, curTile.keywordsSet, curTile.dataList, curTile.filterToken - curTile.keywordsSet, curTile.childReason - curTile.dataList, zoom, zoom, pageData, settings);
      }
      catch{}

      TimeSpan elapsed = DateTime.Now.Subtract(startTime);
      syncContext.Post(sessionDisposed, this);
    }

    /// <summary>
    /// Ignores its state argument and renders from the list set through SelectCondition.
    /// </summary>
    internal void RemoveDrive(Object state)
    {
      BatchBuildPane(renderList);
    }
  }
}
