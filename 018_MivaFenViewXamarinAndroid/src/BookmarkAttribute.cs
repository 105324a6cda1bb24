/*
 * Renders one tile's pixels on a worker thread and reports back through a synchronization context.
 * A job is built with its target tile, a resolution, a context and a shared dictionary. Render
 * fills tile.Pixels from a render list and then posts the completed callback with the job itself
 * as state. RenderCached does the same work from the stored RenderList. Cancel may be called from
 * another thread: it sets the volatile flag and stops the renderer once one has been created.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class BookmarkAttribute
	{
		private Dictionary<object, object> resources;

		private Dictionary<object, object> sharedResources;

		private PdfTileRenderer renderer;

		private double scale;

		internal volatile bool cancelled;

		private SynchronizationContext syncContext;

		private ImageDesigner tile;

		internal SendOrPostCallback completed;

		private IGraphicRenderer graphicRenderer;

		private PdfRenderList renderList;

		private PdfRendererSettings settings;

		internal ImageDesigner Tile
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

		internal BookmarkAttribute(ImageDesigner tile, double dpi, SynchronizationContext syncContext, Dictionary<object, object> sharedResources)
		{
			// A dpi of 100 gives a scale of 1.0, and that scale is applied to both axes alike.
			this.scale = dpi / 100.0;
			this.tile = tile;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.resources = new Dictionary<object, object>();
			settings = new PdfRendererSettings();
		}

		internal void Cancel()
		{
			cancelled = true;
			if (renderer != null)
			{
				renderer.CancelRendering();
			}
		}

		internal void Render(object state)
		{
			PdfRenderList pdfRenderList = (PdfRenderList)state;
			DiskManager tileInfo = tile.tileInfo;
			renderer = new PdfTileRenderer(0, 1);
			renderer.GraphicRenderer = graphicRenderer;
			try
			{
				settings.BackgroundColor = -1;
				// pageBounds holds x, y, width and height, turned here into a corner-to-corner
				// box. The pixel span is right minus left by bottom minus top, which matches the
				// size of the Pixels array.
				renderer.RenderTile(tile.tileInfo.Key, tile.Pixels, new BoundingBox(tileInfo.pageBounds[0], tileInfo.pageBounds[1], tileInfo.pageBounds[0] + tileInfo.pageBounds[2], tileInfo.pageBounds[1] + tileInfo.pageBounds[3]), tileInfo.pageRectangle, tileInfo.rotation, tileInfo.left, tileInfo.top, tileInfo.right - tileInfo.left, tileInfo.bottom - tileInfo.top, scale, scale, pdfRenderList, settings);
			}
			catch
			{
			}
			// This post runs even after an exception or a cancel, so the owner always gets the job
			// back on its own thread and can read the cancelled flag there.
			syncContext.Post(completed, this);
		}

		internal void RenderCached(object state)
		{
			// The state argument is ignored, so RenderList must be set before this is queued.
			Render(renderList);
		}
	}
}
