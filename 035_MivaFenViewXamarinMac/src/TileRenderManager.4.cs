/*
 * Coordinates tile rendering for a view. It serves tiles from a TileCache, runs at most one
 * registered TileRenderJob per tile key on the thread pool, and folds finished jobs back into the
 * cache. The view supplies the zoom (TestPackage), the render list for a page
 * (Document.DisconnectPage), the DPI, the callback context (SelectEmulator) and shared data
 * (DisableEditor). Completion arrives in OnTileRendered, which stores or releases the tile and
 * notifies the view. When no jobs remain, it drops cached tiles of other zoom levels.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
  internal class TileRenderManager
  {
    private PdfCoreView view;
    private TileCache tileCache;
    private Dictionary<int, TileRenderJob> renderers;
    private IGraphicRendererFactory graphicRendererFactory;

    internal TileRenderManager(PdfCoreView view)
    {
      this.view = view;

      this.tileCache = new TileCache();
      this.renderers = new Dictionary<int, TileRenderJob>();
    }

    internal TileCache Cache
    {
      get { return this.tileCache; }
    }

    internal IGraphicRendererFactory GraphicRendererFactory
    {
      get { return this.graphicRendererFactory; }
      set { this.graphicRendererFactory = value; }
    }

    /// <summary>
    /// Jobs missing from visibleTiles are only flagged; they stay in renderers until their
    /// completion is handled.
    /// </summary>
    internal void CancelHiddenTiles(Dictionary<int, TileInfo> visibleTiles)
    {
      foreach (var d in this.renderers)
      {
        if (!visibleTiles.ContainsKey(d.Key))
        {
          d.Value.Cancel();
        }
      }
    }

    internal RenderedTile GetTile(TileInfo tileInfo, double zoom)
    {
      return this.GetTile(tileInfo, zoom, true, true);
    }

    /// <summary>
    /// force lets the cache return a tile from another zoom. If render is set and the result is
    /// missing or not at the current zoom, a new job starts while the stale tile is still returned.
    /// </summary>
    internal RenderedTile GetTile(TileInfo tileInfo, double zoom, bool render, bool force)
    {
      RenderedTile bi = this.tileCache.Get(tileInfo.Key, zoom, force);

      if (render && (bi == null || bi.zoom != view.TestPackage))
      {
        var renderElement = this.view.Document.DisconnectPage(this.view, tileInfo.Layout.visualPage.Page);

        if (renderElement != null)
          this.RenderTile(tileInfo, renderElement);
      }

      return bi;
    }

    internal void RenderTile(TileInfo tileInfo, PdfRenderList renderList)
    {
      double zoomLevel = this.view.TestPackage;

      // A forced lookup keeps a tile from another zoom in the cache instead of removing it here.
      RenderedTile bi = this.tileCache.Get(tileInfo.Key, zoomLevel, true);

      if (bi == null || bi.zoom != zoomLevel)
      {
        // A job already running for this key is reused if it targets this zoom. A job for another
        // zoom is cancelled and unregistered, and the identity check in OnTileRendered keeps its
        // later completion from removing the replacement.
        if (this.renderers.ContainsKey(tileInfo.Key))
        {
          var oldRenderer = this.renderers[tileInfo.Key];

          if (oldRenderer.Tile.zoom != zoomLevel)
          {
            oldRenderer.Cancel();

            bool removed = this.renderers.Remove(tileInfo.Key);
          }
        }

        if (!this.renderers.ContainsKey(tileInfo.Key))
        {
          var rendererInfo = new object[] { this.graphicRendererFactory };

          bi = new RenderedTile(tileInfo);
          // The buffer covers the full scan, frame included; for example 514 x 514 gives 264196
          // ints.
          bi.Pixels = new int[(tileInfo.right - tileInfo.left) * (tileInfo.bottom - tileInfo.top)];
          bi.zoom = zoomLevel;

          bi.Initialize(rendererInfo);

          TileRenderJob rer = new TileRenderJob(bi, zoomLevel * this.view.Dpi / 72.0, this.view.SelectEmulator, this.view.DisableEditor);

          if (this.graphicRendererFactory != null)
            rer.GraphicRenderer = this.graphicRendererFactory.CreateRenderer();

          this.renderers[tileInfo.Key] = rer;

          // The handler is attached before the job is queued, so the completion post always has a
          // target.
          rer.completed += this.OnTileRendered;

          bool thread = ThreadPool.QueueUserWorkItem(rer.Render, renderList);
        }
      }
    }

    private void OnTileRendered(object tile)
    {
      TileRenderJob rer = (TileRenderJob)tile;

      rer.completed -= this.OnTileRendered;
      TileRenderJob current;
      // The entry is removed only if the key still maps to this very job, so a replacement started
      // by RenderTile stays registered.
      bool removed = this.renderers.TryGetValue(rer.Tile.tileInfo.Key, out current) && current == rer && this.renderers.Remove(rer.Tile.tileInfo.Key);

      // Cancelled jobs are not cached, and their tile image is released.
      if (!rer.canceled)
      {
        this.tileCache.Add(rer.Tile);
        this.view.CheckBitmap(rer.Tile);
      }
      else
      {
        rer.Tile.ReleaseImage();
      }

      rer.Tile = null;

      // Once no job is outstanding, the view is notified and tiles of other zoom levels are
      // purged.
      if (this.renderers.Count == 0)
      {
        this.view.IncreaseGroup();
        this.tileCache.RemoveOtherZoomLevels(this.view.TestPackage);
      }
    }

    internal void CancelPageTiles(int pageIndex)
    {
      // Like the other cancel methods, this only flags jobs; each leaves renderers when its
      // completion is handled.
      foreach (var r in this.renderers)
      {
        if (r.Value.Tile.tileInfo.PageIndex == pageIndex)
        {
          r.Value.Cancel();
        }
      }
    }

    internal void CancelAll()
    {
      foreach (var r in this.renderers)
      {
        r.Value.Cancel();
      }
    }

    internal void RemoveTile(TileInfo tileInfo)
    {
      this.tileCache.Remove(tileInfo);
    }

    internal void ClearCache()
    {
      this.tileCache.Clear();
    }
  }
}
