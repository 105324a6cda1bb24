/*
 * Coordinates tile rendering for one viewer. GetTile answers from the tile cache. When the tile is
 * missing or at an old zoom, it asks the visual document for the page's render list and, once that
 * list exists, starts a TileRenderer on the thread pool. At most one renderer per tile ID is
 * tracked, and its completion callback either caches and paints the tile or releases it if
 * cancelled. When the last running renderer finishes, dirty tiles are cleared and cached tiles at
 * other zooms are discarded.
 */
using System.Collections.Generic;
using Windows.System.Threading;
using MivaFen.Rendering;

namespace MivaFen.View
{
    internal class TileManager
    {
        #region Fields

        private PdfCoreView viewer;
        private TileCache tileCache;
        /// <summary>
        /// Renderers by tile ID; an entry leaves only in the completion handler or when RenderTile
        /// replaces it.
        /// </summary>
        private Dictionary<int, TileRenderer> runningRenderers;
        private MivaFen.Rendering.Core.IGraphicRendererFactory graphicRendererFactory;
        #endregion Fields

        #region Constructors

        internal TileManager(PdfCoreView viewer)
        {
            this.viewer = viewer;
            this.tileCache = new TileCache();
            this.runningRenderers = new Dictionary<int, TileRenderer>();
        }

        #endregion Constructors

        #region Properties

        internal TileCache TileCache
        {
            get
            {
                return this.tileCache;
            }
        }

        internal MivaFen.Rendering.Core.IGraphicRendererFactory GraphicRendererFactory
        {
            get { return graphicRendererFactory; }
            set { graphicRendererFactory = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only flags renderers as cancelled; their entries stay until their completion callbacks
        /// run.
        /// </summary>
        internal void StopInvisibleTiles(Dictionary<int, TileDefinition> visibleTiles)
        {
            foreach (KeyValuePair<int, TileRenderer> entry in runningRenderers)
            {
                if (!visibleTiles.ContainsKey(entry.Key))
                    entry.Value.CancelRendering();
            }
        }

        internal TileData GetTile(TileDefinition td, double zoom)
        {
            return GetTile(td, zoom, true, true);
        }

        /// <summary>
        /// When returnDirtyTile is true, the returned tile may be at another zoom, so the viewer
        /// can show it until the new tile is painted. If the render list is not ready, the request
        /// to the document starts page processing, and nothing is rendered now.
        /// </summary>
        internal TileData GetTile(TileDefinition td, double zoom, bool generateTileIfMissing, bool returnDirtyTile)
        {
            TileData tile = this.tileCache.Get(td.ID, zoom, returnDirtyTile);

            if (generateTileIfMissing)
            {
                if (tile == null || tile.Zoom != viewer.ActualZoom)
                {
                    PdfRenderList renderList = viewer.Document.GetRenderListForPage(viewer, td.ViewerPage.VisualPage.Page);

                    if (renderList != null)
                        RenderTile(td, renderList);
                }
            }

            return tile;
        }

        internal void RenderTile(TileDefinition tile, PdfRenderList renderList)
        {
            double zoom = viewer.ActualZoom;
            TileData tileData = this.tileCache.Get(tile.ID, zoom, true);

            // A renderer that is already running at the current zoom and is not cancelled is left
            // alone, so repeated requests for one tile start no duplicate work.
            if (tileData == null || tileData.Zoom != zoom)
            {
                if (runningRenderers.ContainsKey(tile.ID))
                {
                    TileRenderer runningRenderer = runningRenderers[tile.ID];
                    if (runningRenderer.Tile.Zoom != zoom || runningRenderer.Cancelled)
                    {
                        runningRenderer.CancelRendering();
                        runningRenderers.Remove(tile.ID);
                    }
                }

                if (!runningRenderers.ContainsKey(tile.ID))
                {
                    object[] context = new object[] { graphicRendererFactory };
                    tileData = new TileData(tile);
                    // One int per pixel of the tile rectangle, filled in by the renderer.
                    tileData.Bitmap = new int[(tile.X2 - tile.X1) * (tile.Y2 - tile.Y1)];
                    tileData.Zoom = zoom;
                    tileData.Init(context);

                    // The value zoom * Dpi / 72 is passed here, and TileRenderer divides it by
                    // 100.
                    TileRenderer renderer = new TileRenderer(tileData, zoom * viewer.Dpi / 72, viewer.UISyncContext,
                    viewer.RenderingCache);

                    if (graphicRendererFactory != null)
                        renderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();

                    runningRenderers[tile.ID] = renderer;

                    renderer.TileRenderingCompleted += OnTileRenderingCompleted;
                    renderer.RenderList = renderList;
                    // The renderer posts its completion to viewer.UISyncContext, where
                    // OnTileRenderingCompleted runs.
                    ThreadPool.RunAsync(renderer.RenderTileFromList);
                }
            }
        }

        private void OnTileRenderingCompleted(object state)
        {
            TileRenderer renderer = (TileRenderer)state;
            renderer.TileRenderingCompleted -= OnTileRenderingCompleted;
            TileRenderer current;
            // A replaced renderer may finish after its successor was registered, so the entry is
            // removed only if it still holds this renderer.
            if (runningRenderers.TryGetValue(renderer.Tile.Definition.ID, out current) && current == renderer)
                runningRenderers.Remove(renderer.Tile.Definition.ID);

            if (!renderer.Cancelled)
            {
                tileCache.Add(renderer.Tile);
                viewer.PaintRenderedTile(renderer.Tile);
            }
            else
                renderer.Tile.Release();

            // Detaches the tile so the finished renderer no longer holds it.
            renderer.Tile = null;

            if (runningRenderers.Count == 0)
            {
                viewer.ClearDirtyTiles();
                tileCache.KeepTilesForZoom(viewer.ActualZoom);
            }
        }

        /// <summary>
        /// Cancels each running renderer whose tile belongs to the given page ID; the entries
        /// remain until their callbacks run.
        /// </summary>
        internal void StopTileRenderingForPage(int pageID)
        {
            foreach (KeyValuePair<int, TileRenderer> entry in runningRenderers)
            {
                if (entry.Value.Tile.Definition.PageID == pageID)
                    entry.Value.CancelRendering();
            }
        }

        internal void CancelRendering()
        {
            foreach (KeyValuePair<int, TileRenderer> entry in runningRenderers)
                entry.Value.CancelRendering();
        }

        internal void DiscardDataForTile(TileDefinition td)
        {
            tileCache.Remove(td);
        }

        internal void ClearCache()
        {
            tileCache.Clear();
        }

        #endregion Methods
    }
}
