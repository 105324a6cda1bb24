/*
 * Renders one tile's pixels from a page render list on a thread-pool thread, then posts Completed,
 * carrying the worker itself, back through a synchronization context. Render builds a fresh tile
 * renderer for each call, writes into the bitmap's pixel array and swallows any exception, so
 * completion is always posted. The receiver checks Cancelled to decide whether to keep the result.
 * Cancel reaches the renderer only once Render has created it.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileRenderWorker
	{
		private Dictionary<object, object> properties;
		private Dictionary<object, object> sharedProperties;
		private PdfTileRenderer renderer;
		private double scale;
		/// <summary>
		/// The flag is volatile because Cancel and Render can run on different threads.
		/// </summary>
		internal volatile bool Cancelled;
		private SynchronizationContext syncContext;
		private TileBitmap bitmap;
		internal SendOrPostCallback Completed;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings settings;

		internal TileBitmap Bitmap
		{
			get
			{
				return bitmap;
			}
			set
			{
				bitmap = value;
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

		internal TileRenderWorker(TileBitmap bitmap, double zoom, SynchronizationContext syncContext, Dictionary<object, object> sharedProperties)
		{
			// The incoming zoom is a percentage, so 200 becomes a scale of 2.0, applied to both
			// axes.
			scale = zoom / 100.0;
			this.bitmap = bitmap;
			this.syncContext = syncContext;
			this.sharedProperties = sharedProperties;
			properties = new Dictionary<object, object>();
			settings = new PdfRendererSettings();
		}

		internal void Cancel()
		{
			Cancelled = true;
			if (renderer != null)
			{
				renderer.CancelRendering();
			}
		}

		internal void Render(object state)
		{
			PdfRenderList pdfRenderList = (PdfRenderList)state;
			RenderTile tile = bitmap.Tile;
			// The renderer is stored in a field so that Cancel can stop it mid-render.
			renderer = new PdfTileRenderer(0, 1);
			renderer.GraphicRenderer = graphicRenderer;
			try
			{
				settings.BackgroundColor = -1;
				// The bounding box converts Bounds from origin plus size to two corners: origin
				// (0,0) with size 1024 by 768 becomes (0,0) to (1024,768). The tile's pixel
				// rectangle is passed as left, top, width and height.
				renderer.RenderTile(bitmap.Tile.Key, bitmap.Pixels, new BoundingBox(tile.Bounds[0], tile.Bounds[1], tile.Bounds[0] + tile.Bounds[2], tile.Bounds[1] + tile.Bounds[3]), tile.PageRectangle, tile.Rotation, tile.Left, tile.Top, tile.Right - tile.Left, tile.Bottom - tile.Top, scale, scale, pdfRenderList, settings);
			}
			catch
			{
			}
			syncContext.Post(Completed, this);
		}

		internal void RenderFromList(object state)
		{
			// Ignores the state argument and renders the list set through RenderList, for callers
			// that queue the worker without passing a list.
			Render(renderList);
		}
	}
}
