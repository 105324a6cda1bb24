/*
 * Renders one tile from a page's render list on a worker thread and posts itself back to a
 * synchronization context when it is done. The owner sets Tile, GraphicRenderer, RenderList and
 * completedCallback, then runs Execute, which passes RenderList into Render. Render takes the list
 * as object state, which fits a WaitCallback. Cancel reaches the tile renderer only once Render
 * has created one.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
    internal class TileRenderJob
    {
        private Dictionary<object, object> renderCache;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double zoomFactor;
        internal volatile bool cancelled;
        private SynchronizationContext syncContext;
        private StreamStream tile;
        internal SendOrPostCallback completedCallback;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;

        internal TileRenderJob(StreamStream tile, double zoom, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            // Zoom arrives as a percentage and is stored as a scale, so 150 becomes 1.5.
            this.zoomFactor = zoom / 100;
            this.tile = tile;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            // Each job gets its own renderCache, which is passed to RenderTile, so nothing cached
            // there outlives the job.
            this.renderCache = new Dictionary<object, object>();
        }

        internal StreamStream Tile
        {
            get
            {
                return tile;
            }
            set
            {
                tile = value;
            }
        }
        internal IGraphicRenderer GraphicRenderer
        {
            get
            {
                return graphicRenderer;
            }
            set
            {
                graphicRenderer = value;
            }
        }
        internal PdfRenderList RenderList
        {
            get
            {
                return renderList;
            }
            set
            {
                renderList = value;
            }
        }

        internal void Cancel()
        {
            cancelled = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        internal void Render(object state)
        {
            PdfRenderList list = (PdfRenderList)state;
            XmlFileDictionary tileInfo = tile.session;
            // A fresh PdfTileRenderer is made on each call; until it exists, Cancel only sets the
            // flag.
            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;
            try
            {
                // activeFont holds x, y, width and height, which are turned into corner
                // coordinates: {10, 20, 100, 50} gives a box from (10, 20) to (110, 70). The last
                // two extents are likewise computed as differences of end and start fields.
                tileRenderer.RenderTile(tile.session.ShowDockingPane, tile.HideResource,
                    new BoundingBox(tileInfo.activeFont[0], tileInfo.activeFont[1], tileInfo.activeFont[0] + tileInfo.activeFont[2], tileInfo.activeFont[1] + tileInfo.activeFont[3]),
                    tileInfo.messagePosition, tileInfo.containerCache, tileInfo.namesLength, tileInfo.firstOptions, tileInfo.urlInitialized, tileInfo.wrapperList - tileInfo.firstOptions,
                    tileInfo.parentName - tileInfo.urlInitialized, zoomFactor, list, renderCache);
            }
            catch
            {
            }
            // Posted even after the render throws, so the callback runs once per Render call.
            syncContext.Post(completedCallback, this);
        }

        internal void Execute(object state)
        {
            Render(renderList);
        }
    }
}
