using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Invokes tile rendering task.
	/// </summary>
	internal class TileTask
	{
		/// <summary>
		/// Constructs task.
		/// </summary>
		/// <param name="tile"></param>
		/// <param name="scale"></param>
		/// <param name="synchronizationContext"></param>
		/// <param name="cache"></param>
		internal TileTask(MethoselneNoer tile, double scale, SynchronizationContext synchronizationContext, Dictionary<object, object> cache)
		{
            // Scale arrives in percent and becomes a zoom factor, for example 200 becomes 2.0.
            this.zoom = scale / 100d;
			this.tile = tile;
			this.synchronizationContext = synchronizationContext;
            this.cache = cache;
            this.parameters = new Dictionary<object, object>();
			renderSettings = new PdfRendererSettings();
		}

		/// <summary>
		/// Returns or sets tile.
		/// </summary>
		internal MethoselneNoer Tile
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

        /// <summary>
        /// Returns or sets IGraphicRenderer.
        /// </summary>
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

        /// <summary>
        /// Returns or sets PdfRenderList.
        /// </summary>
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

        /// <summary>
        /// Returns or sets PdfRendererSettings.
        /// </summary>
        internal PdfRendererSettings RenderSettings
        {
            get
            {
                return renderSettings;
            }
            set
            {
                renderSettings = value;
            }
        }

        /// <summary>
        /// Cancels tile render task.
        /// </summary>
        internal void Cancel()
        {
            // If the renderer does not exist yet, only the flag is set; the render still runs, but
            // OnTaskDone discards the result.
            cancelled = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Renders the tile using the provided render list.
        /// </summary>
        /// <param name="param"></param>
        internal void Run(object param)
		{
			PdfRenderList renderList = (PdfRenderList)param;
            TileInfo tileInfo = tile.addressCache;
			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.GraphicRenderer = graphicRenderer;
			try
			{
				renderSettings.BackgroundColor = -1;
				// The page bounds are passed as a box from origin to origin plus size, and only
				// the left, top, right and bottom sub-rectangle is drawn into the buffer.
				tileRenderer.RenderTile(tile.addressCache.TileHash, tile.QuotePath, new BoundingBox(tileInfo.pageBounds[0], tileInfo.pageBounds[1], tileInfo.pageBounds[0] + tileInfo.pageBounds[2], tileInfo.pageBounds[1] + tileInfo.pageBounds[3]), tileInfo.pageBox, tileInfo.renderParameter, tileInfo.left, tileInfo.top, tileInfo.right - tileInfo.left, tileInfo.bottom - tileInfo.top, zoom, zoom, renderList, renderSettings);
			}
			catch 
			{
			}
			synchronizationContext.Post(callback, this);
		}

        /// <summary>
        /// Renders the tile using the stored render list.
        /// </summary>
        /// <param name="param"></param>
        internal void RunWithStoredRenderList(object param)
        {
            // The render list must be set through RenderList first, or Run receives null.
            Run(renderList);
        }

		/// <summary>
		/// Specifies zoom.
		/// </summary>
		private double zoom;

		/// <summary>
		/// Specifies cancelled.
		/// </summary>
		internal volatile bool cancelled;

		/// <summary>
		/// Specifies graphic renderer.
		/// </summary>
		private IGraphicRenderer graphicRenderer;

		/// <summary>
		/// Specifies renderList.
		/// </summary>
		private PdfRenderList renderList;

		/// <summary>
		/// Specifies context.
		/// </summary>
		private SynchronizationContext synchronizationContext;

		/// <summary>
		/// Specifies params.
		/// </summary>
        private Dictionary<object, object> parameters;

		/// <summary>
		/// Specifies tile.
		/// </summary>
		private MethoselneNoer tile;

		/// <summary>
		/// Specifies cache.
		/// </summary>
		private Dictionary<object, object> cache;

		/// <summary>
		/// Specifies tileRenderOptions.
		/// </summary>
		private PdfRendererSettings renderSettings;

		/// <summary>
		/// Specifies tileRenderer.
		/// </summary>
		private PdfTileRenderer tileRenderer;

		/// <summary>
		/// Specifies callback delegate.
		/// </summary>
		internal SendOrPostCallback callback;
	}
}
