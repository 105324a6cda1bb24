/*
 * Renders one page tile on a worker thread and reports back on a captured synchronization context.
 * The caller builds it with the tile, a percent scale and the context, then sets GraphicRenderer,
 * RenderList and, if needed, Settings, and hooks RenderCompleted. Run then passes the stored
 * render list to Render. Render draws the tile's pixel region into the PageService pixel buffer
 * and posts RenderCompleted. CancelRender reaches the renderer that Render last created.
 */
using MivaFen;
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View;
using MivaFen.View.Xamarin.Android;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Page tile provider.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class DriveLoader
    {
        private Dictionary<object, object> delegates;
        private Dictionary<object, object> extProperties;
        private PdfTileRenderer r;
        private double scale2;
        /// <summary>
        /// Set by CancelRender; volatile so a write on one thread is seen by reads on other
        /// threads.
        /// </summary>
        internal volatile bool CancelRenderingThread;
        private SynchronizationContext syncContext;
        private PageService tile;
        internal SendOrPostCallback RenderCompleted;
        private IGraphicRenderer gRenderer;
        private PdfRenderList rec;
        private PdfRendererSettings settings;

        internal DriveLoader(PageService tile, double scale, SynchronizationContext syncContext, Dictionary<object, object> extProperties)
        {
            // Scale arrives as a percentage: 150 becomes 1.5, used as both the horizontal and the
            // vertical scale in RenderTile.
            scale2 = scale / 100;
            this.tile = tile;
            this.syncContext = syncContext;
            this.extProperties = extProperties;
            delegates = new Dictionary<object, object>();
            settings = new PdfRendererSettings();
        }

        internal PageService Tile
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
                return gRenderer;
            }
            set
            {
                gRenderer = value;
            }
        }

        internal PdfRenderList RenderList
        {
            get
            {
                return rec;
            }
            set
            {
                rec = value;
            }
        }

        internal PdfRendererSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        internal void CancelRender()
        {
            CancelRenderingThread = true;
            // r stays null until Render first runs, so a cancel before that only sets the flag.
            if (r != null)
            {
                r.CancelRendering();
            }
        }

        internal void Render(object rec1)
        {
            PdfRenderList rec = (PdfRenderList)rec1;
            TreeNodeDesigner t = tile.tileObj;
            DateTime dt = DateTime.Now;
            // Kept in r so CancelRender can stop this renderer while RenderTile is running.
            r = new PdfTileRenderer(0, 1);
            r.GraphicRenderer = gRenderer;

            try
            {
                settings.BackgroundColor = -1;
                // bounds holds x, y, width, height, so {0, 0, 1024, 1536} becomes the box (0,
                // 0)-(1024, 1536); the pixel region starts at tileX1, tileY1 and spans tileX2 -
                // tileX1 by tileY2 - tileY1.
                r.RenderTile(tile.tileObj.Key, tile.Pixels, 
                    new BoundingBox(t.bounds[0], t.bounds[1], t.bounds[0] + t.bounds[2], t.bounds[1] + t.bounds[3]), 
                    t.tileMBoxRect, t.rotation, t.tileX1, t.tileY1, t.tileX2 - t.tileX1, t.tileY2 - t.tileY1, scale2, scale2, rec,
                    settings);
            }
            catch
            {
            }
            TimeSpan ts = DateTime.Now.Subtract(dt);
            // Also posted when RenderTile throws, so the handler runs after every Render call and
            // gets this loader as state.
            syncContext.Post(RenderCompleted, this);
        }

        internal void Run(object state)
        {
            Render(this.rec);
        }
    }
}
