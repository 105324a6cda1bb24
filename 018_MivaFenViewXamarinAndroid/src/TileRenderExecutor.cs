/*
 * Renders one tile into its pixel buffer on a worker thread and reports back through a
 * SynchronizationContext. Render builds a fresh PdfTileRenderer and passes it the tile geometry
 * held in TilePosition. It swallows errors, then posts Completed with the executor as state,
 * whether or not it was cancelled. Cancel sets IsCancelled and interrupts a renderer that is
 * already running. RenderStoredList renders the list set through RenderList instead of the
 * thread-pool state.
 */
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
    internal class TileRenderExecutor
    {
        internal MivaFen.View.Xamarin.Android.RenderTile Tile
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

        internal MivaFen.Rendering.Core.IGraphicRenderer GraphicRenderer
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

        internal MivaFen.Rendering.PdfRenderList RenderList
        {
            get
            {
                return storedRenderList;
            }

            set
            {
                storedRenderList = value;
            }
        }

        internal MivaFen.Rendering.PdfRendererSettings RendererSettings
        {
            get
            {
                return rendererSettings;
            }
            set
            {
                rendererSettings = value;
            }
        }

        internal TileRenderExecutor(MivaFen.View.Xamarin.Android.RenderTile tile, double renderScale, System.Threading.SynchronizationContext mainThreadSyncContext, System.Collections.Generic.Dictionary<object, object> tag)
        {
            // The incoming scale is divided by 100. For example, 200 becomes a renderer scale of
            // 2.0.
            this.scale = renderScale / 100; this.tile = tile; this.syncContext = mainThreadSyncContext; this.tag = tag; this.renderCache = new System.Collections.Generic.Dictionary<object, object>(); this.rendererSettings = new MivaFen.Rendering.PdfRendererSettings();
        }

        internal void Cancel()
        {
            // If Cancel runs before Render has created the tile renderer, only the flag is set.
            // The completion handler then uses that flag to discard the result.
            this.IsCancelled = true; if (this.tileRenderer != null) { this.tileRenderer.CancelRendering(); }
        }

        internal void Render(object state)
        {
            MivaFen.Rendering.PdfRenderList renderList = (MivaFen.Rendering.PdfRenderList)state;
            MivaFen.View.Xamarin.Android.TilePosition tilePosition = this.tile.Position;
            // A new renderer is created for each call and kept in a field, so Cancel can reach it
            // while it runs.
            this.tileRenderer = new MivaFen.Rendering.PdfTileRenderer(0, 1); this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            // Bounds holds x, y, width and height, turned here into two corners. For example, {0,
            // 0, 1224, 1584} becomes (0, 0, 1224, 1584). The tile rectangle is passed as left,
            // top, width and height.
            try
            { this.tileRenderer.RenderTile(this.tile.Position.Key, this.tile.Pixels, new BoundingBox(tilePosition.Bounds[0], tilePosition.Bounds[1], tilePosition.Bounds[0] + tilePosition.Bounds[2], tilePosition.Bounds[1] + tilePosition.Bounds[3]), tilePosition.PageBox, tilePosition.Rotation, tilePosition.TileBox, tilePosition.Left, tilePosition.Top, tilePosition.Right - tilePosition.Left, tilePosition.Bottom - tilePosition.Top, this.scale, renderList, this.renderCache, this.rendererSettings); }
            catch { }
            // Posting happens even after an exception, so every Render call produces one Completed
            // callback.
            this.syncContext.Post(this.Completed, this);
        }

        internal void RenderStoredList(object state)
        {
            // The state argument is ignored in favour of the list stored through RenderList.
            this.Render(this.storedRenderList);
        }

        private System.Collections.Generic.Dictionary<object, object> renderCache; private System.Collections.Generic.Dictionary<object, object> tag;
        private MivaFen.Rendering.PdfTileRenderer tileRenderer; private double scale;
        internal volatile bool IsCancelled; private System.Threading.SynchronizationContext syncContext; private MivaFen.View.Xamarin.Android.RenderTile tile;
        internal System.Threading.SendOrPostCallback Completed; private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer; private MivaFen.Rendering.PdfRenderList storedRenderList;
        private MivaFen.Rendering.PdfRendererSettings rendererSettings;
    }
}
