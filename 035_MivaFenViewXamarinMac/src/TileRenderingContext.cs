/*
 * Carries what one background tile render needs: the target TileImage with its pixel buffer, the
 * renderer, the settings and a scale derived from the resolution. RenderTile runs on a thread-pool
 * thread and fills the tile's pixel buffer through a PdfTileRenderer. It then posts
 * renderingCompleted to the captured synchronization context, with itself as the state. Cancel
 * sets the volatile flag the completion handler checks and asks the tile renderer to stop if one
 * exists yet.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class TileRenderingContext
    {
        private Dictionary<object, object> contextData;

        private Dictionary<object, object> sharedData;

        private PdfTileRenderer tileRenderer;

        private double scale;

        internal volatile bool cancelled;

        private SynchronizationContext callingContext;

        private TileImage tileImage;

        internal SendOrPostCallback renderingCompleted;

        private IGraphicRenderer graphicRenderer;

        private PdfRenderList renderList;

        private PdfRendererSettings rendererSettings;

        internal TileImage TileImage
        {
            get
            {
                return this.tileImage;
            }
            set
            {
                this.tileImage = value;
            }
        }

        internal IGraphicRenderer GraphicRenderer
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return this.renderList;
            }
            set
            {
                this.renderList = value;
            }
        }

        internal PdfRendererSettings RendererSettings
        {
            get
            {
                return this.rendererSettings;
            }
            set
            {
                this.rendererSettings = value;
            }
        }

        internal TileRenderingContext(TileImage tileImage, double resolution, SynchronizationContext callingContext, Dictionary<object, object> sharedData)
        {
            // Scale is resolution / 100; TileRenderingManager passes zoom * Dpi / 72, so zoom 100
            // at 144 dpi gives resolution 200 and scale 2.
            this.scale = resolution / 100;
            this.tileImage = tileImage;
            this.callingContext = callingContext;
            this.sharedData = sharedData;
            this.contextData = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        /// <summary>
        /// If this runs before RenderTile has created its tile renderer, only the flag is set and
        /// rendering proceeds; the completion handler then discards the result.
        /// </summary>
        internal void Cancel()
        {
            this.cancelled = true;
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        internal void RenderTile(object state)
        {
            PdfRenderList pdfRenderList = (PdfRenderList)state;
            PageTile tile = this.tileImage.tile;
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                this.rendererSettings.BackgroundColor = -1;
                // The page pixel bounds become a box from (x, y) to (x + width, y + height). The
                // tile origin and size come from its own pixel bounds, and the same scale is used
                // on both axes.
                this.tileRenderer.RenderTile(this.tileImage.tile.TileId, this.tileImage.Pixels, new BoundingBox(tile.pageBounds[0], tile.pageBounds[1], tile.pageBounds[0] + tile.pageBounds[2], tile.pageBounds[1] + tile.pageBounds[3]), tile.pageRectangle, tile.rotation, tile.left, tile.top, tile.right - tile.left, tile.bottom - tile.top, (double)this.scale, (double)this.scale, pdfRenderList, this.rendererSettings);
            }
            catch
            {
            }
            // Posted after the render attempt, including when rendering threw inside the try, so
            // the manager's handler can drop this context.
            this.callingContext.Post(this.renderingCompleted, this);
        }

        /// <summary>
        /// Thread-pool entry point that renders from the RenderList property instead of the state
        /// argument.
        /// </summary>
        internal void RenderCachedRenderList(object state)
        {
            this.RenderTile(this.renderList);
        }
    }
}
