/*
 * Renders the pixels of one tile on a worker thread and reports back through a
 * SynchronizationContext. The caller sets TileImage, GraphicRenderer, RenderList and completed,
 * then calls Run, or Render with a render list. Render fills tileImage.Pixels through a
 * PdfTileRenderer and then posts completed with the task itself as state. Cancel sets a flag and
 * stops the renderer if one has already been created.
 */
using System.Threading;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileRenderTask
	{
		private Dictionary<object, object> renderState;
		private Dictionary<object, object> sharedResources;
		private PdfTileRenderer renderer;
		private double scale;
		/// <summary>
		/// The field is volatile, so a write made by Cancel on one thread is visible to reads on
		/// other threads.
		/// </summary>
		internal volatile bool cancelled;
		private SynchronizationContext syncContext;
		private TileImage tileImage;
		internal SendOrPostCallback completed;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;

		internal TileRenderTask(TileImage tileImage,
									double zoom,
									SynchronizationContext syncContext,
									Dictionary<object, object> sharedResources)
		{
			// Zoom is a percentage, so 150 gives a scale of 1.5.
			this.scale = zoom / 100;
			this.tileImage = tileImage;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.renderState = new Dictionary<object, object>();
		}

		internal TileImage TileImage
		{
			get { return this.tileImage; }
			set { this.tileImage = value; }
		}

		internal IGraphicRenderer GraphicRenderer
		{
			get { return this.graphicRenderer; }
			set { this.graphicRenderer = value; }
		}

		internal PdfRenderList RenderList
		{
			get { return this.renderList; }
			set { this.renderList = value; }
		}

		internal void Cancel()
		{
			cancelled = true;

			if (this.renderer != null)
				this.renderer.CancelRendering();
		}

		internal void Render(object state)
		{
			PdfRenderList renderdPage = (PdfRenderList)state;
			ViewTile tile = this.tileImage.tile;

			this.renderer = new PdfTileRenderer(0, 1);

			this.renderer.GraphicRenderer = this.graphicRenderer;

			// Exceptions from rendering are swallowed, so the completion post below still happens.
			try
			{
				// pageBounds holds x, y, width and height, turned here into corner coordinates;
				// the tile's pixel size comes from its edges.
				this.renderer.RenderTile(
					this.tileImage.tile.Id,
					this.tileImage.Pixels,
					new BoundingBox(tile.pageBounds[0], tile.pageBounds[1], tile.pageBounds[0] + tile.pageBounds[2], tile.pageBounds[1] + tile.pageBounds[3]),
					tile.pageRect,
					tile.rotation,
					tile.tileRect,
					tile.left,
					tile.top,
					tile.right - tile.left,
					tile.bottom - tile.top,
					this.scale,
					renderdPage,
					this.renderState);
			}
			catch
			{
			}

			// Post queues the callback on the captured context without waiting, passing this task
			// as its state.
			this.syncContext.Post(this.completed, this);
		}

		internal void Run(object state)
		{
			this.Render(this.renderList);
		}
	}
}
