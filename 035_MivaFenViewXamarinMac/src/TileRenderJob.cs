/*
 * Renders one tile's pixels on a thread-pool thread, then posts itself back through a
 * synchronization context. The caller sets Renderer, and RenderList when RenderStoredList is used,
 * then queues Render or RenderStoredList. Completed receives the job whether rendering succeeded,
 * threw or was cancelled, and Cancelled tells the handler whether to keep the result.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    class TileRenderJob
    {
        private Dictionary<object, object> resources;
        private Dictionary<object, object> sharedResources;
        private PdfTileRenderer tileRenderer;
        private double scale;
        /// <summary>
        /// Set by Cancel from another thread, hence volatile.
        /// </summary>
        internal volatile bool Cancelled;
        private SynchronizationContext syncContext;
        private TileImage tileImage;
        internal SendOrPostCallback Completed;
        private IGraphicRenderer renderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        internal TileRenderJob(TileImage tileImage, double dpi, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
        {
            // The incoming dpi is divided by 100 to give one scale used for both axes.
            // TileRenderManager passes zoom * Dpi / 72 here.
            this.scale = dpi / 100;
            this.tileImage = tileImage;
            this.syncContext = syncContext;
            this.sharedResources = sharedResources;
            this.resources = new Dictionary<object, object>();
            settings = new PdfRendererSettings();
        }

        internal TileImage TileImage { get { return tileImage; } set { tileImage = value; } }

        internal IGraphicRenderer Renderer { get { return renderer; } set { renderer = value; } }

        internal PdfRenderList RenderList { get { return renderList; } set { renderList = value; } }

        internal PdfRendererSettings Settings { get { return settings; } set { settings = value; } }

        /// <summary>
        /// tileRenderer exists only once Render has started; before that, only the flag marks the
        /// job as cancelled.
        /// </summary>
        internal void Cancel()
        {
            Cancelled = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        internal void Render(object state)
        {
            PdfRenderList list = (PdfRenderList)state;
            PageTile tile = tileImage.Tile;
            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = renderer;
            try
            {
                // Set on every run, so it overrides any background color given through Settings.
                settings.BackgroundColor = -1;
                // The render box is the RenderBounds origin plus its width and height. The tile's
                // pixel edges select the region written into Pixels, which is Right-Left by
                // Bottom-Top.
                tileRenderer.RenderTile(tileImage.Tile.Key, tileImage.Pixels,
                    new BoundingBox(tile.RenderBounds[0], tile.RenderBounds[1], tile.RenderBounds[0] + tile.RenderBounds[2], tile.RenderBounds[1] + tile.RenderBounds[3]),
                    tile.PageBox, tile.Rotation, tile.Left, tile.Top,
                    tile.Right - tile.Left, tile.Bottom - tile.Top,
                    scale, scale, list, settings);
            }
            catch
            {
            }
            // Posted after an exception too, so the handler always gets the chance to remove the
            // job.
            syncContext.Post(Completed, this);
        }

        /// <summary>
        /// Ignores state and renders the list stored in RenderList.
        /// </summary>
        internal void RenderStoredList(object state)
        {
            Render(renderList);
        }
    }
}
