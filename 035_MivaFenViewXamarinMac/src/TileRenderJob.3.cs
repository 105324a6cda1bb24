/*
 * Renders one tile's pixels on a worker thread and posts itself back to a callback context when
 * finished. The constructor turns a zoom percentage into a scale factor. Render creates a tile
 * renderer and writes into the tile's Pixels buffer, using the geometry in its TileInfo and the
 * page render list passed as state, then posts completed. RenderStoredList does the same with a
 * list assigned through RenderList beforehand. Cancel marks the job and stops a render already
 * under way.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
  internal class TileRenderJob
  {
    private Dictionary<object,object> localData;
    private Dictionary<object,object> sharedData;
    private PdfTileRenderer tileRenderer;
    private double scale;
    /// <summary>
    /// Volatile because Cancel runs on a different thread from Render. The completion handler reads
    /// it to decide whether to keep the tile.
    /// </summary>
    internal volatile bool canceled;
    private SynchronizationContext callbackContext;
    private RenderedTile tile;
    internal SendOrPostCallback completed;
    private IGraphicRenderer graphicRenderer;
    private PdfRenderList renderList;
    private PdfRendererSettings settings;

    internal TileRenderJob(RenderedTile tileInfo, double zoomLevel, SynchronizationContext callbackContext, Dictionary<object, object> data)
    {
      // The manager passes zoom * Dpi / 72, so zoom 100 at 144 dpi gives 200 and a scale of 2.0.
      this.scale = zoomLevel / 100.0;
      this.tile = tileInfo;
      this.callbackContext = callbackContext;

      this.sharedData = data;
      this.localData = new Dictionary<object,object>();

      this.settings = new PdfRendererSettings();
    }

    internal RenderedTile Tile
    {
      get { return this.tile; }
      set { this.tile = value; }
    }

    internal IGraphicRenderer GraphicRenderer
    {
      get { return this.graphicRenderer; }
      set { this.graphicRenderer = value; }
    }

    internal PdfRenderList RenderList
    {
      get { return renderList; }
      set { this.renderList = value; }
    }

    internal PdfRendererSettings Settings
    {
      get { return this.settings; }
      set { this.settings = value; }
    }

    internal void Cancel()
    {
      this.canceled = true;

      // The renderer is null until Render starts. Cancelling before then only sets the flag, which
      // the completion handler reads.
      if (this.tileRenderer != null)
        this.tileRenderer.CancelRendering();
    }

    internal void Render(object pageRenderListItem)
    {
      PdfRenderList thumbNailPageRenderList = (PdfRenderList)pageRenderListItem;   

      var tileInfo = this.tile.tileInfo;

      this.tileRenderer = new PdfTileRenderer(0, 1);
      this.tileRenderer.GraphicRenderer = this.graphicRenderer;

      try
      {
        this.settings.BackgroundColor = -1;

        // Pixels must already hold (right - left) * (bottom - top) values, as TileRenderManager
        // allocates it. The page box is rebuilt from the origin and size in pageBounds.
        this.tileRenderer.RenderTile(this.tile.tileInfo.Key, this.tile.Pixels,
          new BoundingBox(tileInfo.pageBounds[0], tileInfo.pageBounds[1], tileInfo.pageBounds[0] + tileInfo.pageBounds[2], tileInfo.pageBounds[1] + tileInfo.pageBounds[3]),
          tileInfo.pageRectangle, tileInfo.pageRotation, tileInfo.left, tileInfo.top,
          tileInfo.right - tileInfo.left, tileInfo.bottom - tileInfo.top,
          this.scale, this.scale, thumbNailPageRenderList, this.settings);
      }
      catch
      {

      }

      // The job posts here whether the render succeeded, threw or was cancelled.
      this.callbackContext.Post(this.completed, this);
    }

    internal void RenderStoredList(object state)
    {
      this.Render(this.renderList);
    }
  }
}
