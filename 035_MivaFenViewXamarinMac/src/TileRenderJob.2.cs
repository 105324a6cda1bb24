/*
 * Renders one tile's pixels on a worker thread and reports back on a given synchronization
 * context. The render manager builds a job with a zoom already combined with DPI, sets
 * GraphicRenderer, subscribes to completed and queues Render with the page's render list. Render
 * writes into the tile's PixelData and posts completed with the job itself whether it finished,
 * threw or was canceled. Cancel can be called from the posting thread while Render runs.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    internal class TileRenderJob
    {
        private Dictionary<object, object> states;
        private Dictionary<object, object> commonStates;
        private PdfTileRenderer tileRenderer;
        private double zoom;
        /// <summary>
        /// Volatile because Cancel sets it on one thread while another reads it. Render never
        /// checks it; the manager's completion handler reads it to decide whether to cache the
        /// tile.
        /// </summary>
        internal volatile bool isCanceled;
        private SynchronizationContext synchronizationContext;
        private RenderedTile renderedTile;
        internal SendOrPostCallback completed;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        /// <summary>
        /// Initializes a new instance of the TileRenderJob class.
        /// </summary>
        /// <param name="renderedTile">Rendered tile.</param>
        /// <param name="zoomFactor">Zoom factor.</param>
        /// <param name="synchronizationContext">SynchronizationContext.</param>
        /// <param name="commonStates">Cache containing common states.</param>
        internal TileRenderJob(RenderedTile renderedTile, double zoomFactor, SynchronizationContext synchronizationContext, Dictionary<object, object> commonStates)
        {
            // The incoming factor is a percentage. The manager passes zoom times DPI over 72, so
            // 100 percent at 144 DPI gives 200, stored here as 2.0.
            this.zoom = zoomFactor / 100;
            this.renderedTile = renderedTile;
            this.synchronizationContext = synchronizationContext;
            this.commonStates = commonStates;
            this.states = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        /// <summary>
        /// Gets or sets rendered tile.
        /// </summary>
        internal RenderedTile RenderedTile
        {
            get
            {
                return this.renderedTile;
            }
            set
            {
                this.renderedTile = value;
            }
        }

        /// <summary>
        /// Gets or sets graphic renderer.
        /// </summary>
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

        /// <summary>
        /// Gets or sets renderList.
        /// </summary>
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

        /// <summary>
        /// Gets or sets renderer settings.
        /// </summary>
        internal PdfRendererSettings Settings
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }

        #region Convertion

        /// <summary>
        /// Cancels convertion.
        /// </summary>
        internal void Cancel()
        {
            this.isCanceled = true;
            // The tile renderer exists only after Render has started, so an earlier Cancel only
            // sets the flag.
            if (null != this.tileRenderer)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Renders the tile.
        /// </summary>
        /// <param name="userState">Render list.</param>
        internal void Render(object userState)
        {
            PdfRenderList pageRenderList = (PdfRenderList)userState;
            Tile tile = this.renderedTile.tile;

            // A fresh renderer is created for each call and kept in the field so Cancel can stop
            // this run.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;

            try
            {
                // Sets the background before each render, overriding any value supplied through
                // Settings.
                this.settings.BackgroundColor = -1;
                // Page bounds given as x, y, width and height become left, top, right and bottom.
                // The tile passes its pixel origin and size, with the same zoom for both axes.
                this.tileRenderer.RenderTile(this.renderedTile.tile.Key, this.renderedTile.PixelData,
                    new BoundingBox(tile.pageBounds[0], tile.pageBounds[1], tile.pageBounds[0] + tile.pageBounds[2], tile.pageBounds[1] + tile.pageBounds[3]),
                    tile.pageBox, tile.rotation,
                    tile.left,
                    tile.top,
                    tile.right - tile.left,
                    tile.bottom - tile.top,
                    this.zoom,
                    this.zoom,
                    pageRenderList,
                    this.settings);
            }
            catch
            {
            }

            // Posted even after an exception, so the manager always gets the job back and can
            // unregister it.
            this.synchronizationContext.Post(this.completed, this);
        }

        /// <summary>
        /// Ignores its argument and renders the list stored through RenderList, so it can be queued
        /// without passing a list.
        /// </summary>
        internal void RenderStoredList(object userState)
        {
            this.Render(this.renderList);
        }

        #endregion
    }
}
