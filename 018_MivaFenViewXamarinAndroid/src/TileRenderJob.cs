/*
 * Renders one tile's pixels on a worker thread and reports back through a synchronization context.
 * The manager builds the job, sets its graphic renderer and Completed callback, then queues Render
 * with the page's render list. Render draws into TileBitmap.Pixels and always posts Completed with
 * the job as its argument. The handler reads cancelled to decide whether to keep the result.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileRenderJob
    {
        private Dictionary<object, object> state;
        private Dictionary<object, object> options;
        private PdfTileRenderer renderer;
        private double renderScale;
        /// <summary>
        /// Volatile because Cancel sets it on the calling thread while the completion handler reads
        /// it.
        /// </summary>
        internal volatile bool cancelled;
        private SynchronizationContext syncContext;
        private TileBitmap tileBitmap;
        internal SendOrPostCallback Completed;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings rendererSettings;


        internal TileRenderJob(TileBitmap tileBitmap, double resolution, SynchronizationContext syncContext, Dictionary<object, object> options)
        {
            // Resolution is scaled down by 100. The manager passes zoom * Dpi / 72, so zoom 100 at
            // 144 DPI gives 200 and a scale of 2.0.
            this.renderScale = resolution / 100;
            this.tileBitmap = tileBitmap;
            this.syncContext = syncContext;
            this.options = options;
            this.state = new Dictionary<object, object>();
            this.rendererSettings = new PdfRendererSettings();
        }

        internal TileBitmap TileBitmap
        {
            get { return this.tileBitmap; }
            set { this.tileBitmap = value; }
        }

        internal IGraphicRenderer GraphicRenderer
        {
            get { return this.graphicRenderer; }
            set { this.graphicRenderer = value; }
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

        /// <summary>
        /// Before Render has created its renderer, only the flag is set.
        /// </summary>
        internal void Cancel()
        {
            this.cancelled = true;

            if (this.renderer != null)
                this.renderer.CancelRendering();
        }

        internal void Render(object state)
        {
            PdfRenderList pageRenderList = (PdfRenderList)state;

            Tile tile = this.tileBitmap.tile;

            this.renderer = new PdfTileRenderer(0, 1);
            this.renderer.GraphicRenderer = graphicRenderer;

            try
            {
                // pageBounds holds x, y, width and height, so the box runs from (x, y) to (x +
                // width, y + height).
                this.renderer.RenderTile(this.tileBitmap.tile.Key, this.tileBitmap.Pixels, new BoundingBox(tile.pageBounds[0], tile.pageBounds[1], tile.pageBounds[0] + tile.pageBounds[2], tile.pageBounds[1] + tile.pageBounds[3]), tile.pageRectangle, tile.pageRotation, tile.left, tile.top, (tile.right - tile.left), (tile.bottom - tile.top), renderScale, pageRenderList, this.rendererSettings);
            }
            catch 
            { }

            // Render errors are swallowed so that Completed is always posted and the manager can
            // clear the job.
            this.syncContext.Post(this.Completed, this);
        }

        /// <summary>
        /// Renders with the RenderList property instead of the work-item argument.
        /// </summary>
        internal void RenderCurrent(object state)
        {
            Render(this.renderList);
        }
    }
}
