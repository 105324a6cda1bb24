/*
 * Renders one tile's pixels off the UI thread. RenderTileFromList runs on a worker, renders into
 * the tile's Bitmap from the RenderList, and then posts itself to the given sync context through
 * TileRenderingCompleted. CancelRendering sets Cancelled and forwards the cancel to the active
 * page renderer. The caller must set TileRenderingCompleted and RenderList before starting it.
 */
using Windows.System.Threading;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View
{
    internal class TileRenderer
    {
        #region Fields

        private Dictionary<object, object> threadLocalStorage;
        private Dictionary<object, object> renderingCache;
        private double scale;
        private PdfTileRenderer tileRenderer;
        /// <summary>
        /// Declared volatile because CancelRendering writes it on one thread while the render runs
        /// on another.
        /// </summary>
        internal volatile bool Cancelled;
        private SynchronizationContext uiSyncCtx;
        private TileData tile;
        internal SendOrPostCallback TileRenderingCompleted;
        private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSettings;

        #endregion Fields

        #region Constructors

        internal TileRenderer(TileData tile, double scale, SynchronizationContext uiSyncCtx,
        Dictionary<object, object> renderingCache)
        {
            // The incoming scale is divided by 100; for example, zoom 100 at 96 DPI arrives as 100
            // * 96 / 72 = 133.3 and becomes about 1.33.
            this.scale = scale / 100;
            this.tile = tile;
            this.uiSyncCtx = uiSyncCtx;
            this.renderingCache = renderingCache;
            this.threadLocalStorage = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        #endregion Constructors

        #region Properties

        internal TileData Tile
        {
            get
            {
                return this.tile;
            }
            set
            {
                this.tile = value;
            }
        }

        internal MivaFen.Rendering.Core.IGraphicRenderer GraphicRenderer
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList RenderList
        {
            get { return renderList; }
            set { renderList = value; }
        }

        internal PdfRendererSettings RendererSettings
        {
            get { return rendererSettings; }
            set { rendererSettings = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This may run before the worker has created tileRenderer; in that case only the flag is
        /// set, and the caller sees it in Cancelled.
        /// </summary>
        internal void CancelRendering()
        {
            this.Cancelled = true;

            if (this.tileRenderer != null)
                this.tileRenderer.CancelRendering();
        }

        internal void RenderTile(object context)
        {
            PdfRenderList renderList = (PdfRenderList)context;
            TileDefinition td = tile.Definition;

            // A new page renderer is made on each call and kept in the field so that
            // CancelRendering can reach it.
            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                rendererSettings.BackgroundColor = -1;
                // The page image bounds become a box from (x, y) to (x + width, y + height), and
                // the tile is given by its X1, Y1 corner and its size.
                tileRenderer.RenderTile(tile.Definition.ID, tile.Bitmap,
                new MivaFen.Rendering.Core.BoundingBox(td.PageImageBounds[0], td.PageImageBounds[1],
                td.PageImageBounds[0] + td.PageImageBounds[2],
                td.PageImageBounds[1] + td.PageImageBounds[3]),
                td.PageBox, td.PageRotation, td.X1, td.Y1, td.X2 - td.X1, td.Y2 - td.Y1,
                scale, scale, renderList, rendererSettings);
            }
            catch
            {

            }

            // Exceptions from rendering are caught above, so the completion is posted whether or
            // not rendering succeeded, and TileManager still gets its callback.
            uiSyncCtx.Post(this.TileRenderingCompleted, this);
        }

        internal void RenderTileFromList(object context)
        {
            this.RenderTile(renderList);
        }

        #endregion Methods
    }
}
