/*
 * Renders one tile's pixels from a page render list on whatever thread calls Render, writing into
 * the tile's pixel array in place. It then posts Completed through the captured synchronization
 * context, passing the job as state. Cancel can be called from another thread to flag the job and
 * to stop the tile renderer once it exists.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android {
    internal class TileRenderJob {

        private Dictionary<object, object> resources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;

        private double zoom;

        /// <summary>
        /// Set by Cancel and read by the completion handler after the job posts back, on threads
        /// other than the one running Render.
        /// </summary>
        internal volatile bool cancelled;
        private SynchronizationContext syncContext;

        private RenderedTile tile;
        internal SendOrPostCallback Completed;

        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;
      
        internal TileRenderJob(RenderedTile tile, double scale, SynchronizationContext syncContext, Dictionary<object, object> sharedResources) {
            // The incoming scale is a percentage already multiplied by dpi/72, so 100 at 144 dpi
            // gives 200 and a zoom of 2.0.
            zoom = scale / 100.0;
            this.tile = tile;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.resources = new Dictionary<object, object>();
            settings = new PdfRendererSettings();
        }

        internal RenderedTile Tile {
            get {
                return tile;
            }
            set {
                tile = value;
            }
        }

        internal IGraphicRenderer GraphicRenderer {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList RenderList {
            get { return renderList; }
            set { renderList = value; }
        }

        internal PdfRendererSettings Settings {
            get { return settings; }
            set { settings = value; }
        }

        internal void Cancel() {
            cancelled = true;
            // The tile renderer is created only inside Render, so a job cancelled before that
            // point just keeps the flag.
            if (tileRenderer != null) {
                tileRenderer.CancelRendering();
            }
        }

        internal void Render(object state) {
            PdfRenderList list = ((PdfRenderList)state);
            PageTile pageTile = tile.pageTile;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = graphicRenderer;
            try {
                // The bounding box turns pageRect's x, y, width and height into corner
                // coordinates; the tile's pixel rectangle sets the output region.
                tileRenderer.RenderTile(tile.pageTile.Key, tile.Pixels,
                    new MivaFen.Rendering.Core.BoundingBox(pageTile.pageRect[0], pageTile.pageRect[1], pageTile.pageRect[0] + pageTile.pageRect[2], pageTile.pageRect[1] + pageTile.pageRect[3]),
                    pageTile.pageBox, pageTile.rotation, pageTile.tileBox, pageTile.left, pageTile.top,
                    pageTile.right - pageTile.left, pageTile.bottom - pageTile.top, zoom, list,
                    this.resources,
                    settings);
            } catch {

            }
            // Completed is posted whether rendering finished, was cancelled or threw, because
            // exceptions are swallowed above.
            syncContext.Post(Completed, this);
        }

        internal void RenderStoredList(object state) {
            // Ignores the state argument and renders the list set through RenderList instead.
            Render(renderList);
        }

    }
}
