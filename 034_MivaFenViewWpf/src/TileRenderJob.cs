/*
 * Renders one tile's pixels from a page render list on a worker thread and reports back through a
 * captured synchronization context. The tile's bounds, pixel rectangle, page rectangle and
 * rotation go to a new tile renderer along with the list. The output lands in the TileBitmap's
 * Pixels array. Completion is posted with the job as state whether rendering finished, was
 * cancelled or threw.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class TileRenderJob
	{
		private Dictionary<object, object> localState;

		private double scale;

		internal volatile bool cancelled;

		private SynchronizationContext syncContext;

		private TileBitmap tileBitmap;

		internal SendOrPostCallback completedCallback;

		private Dictionary<object, object> sharedState;

		private IGraphicRenderer graphicRenderer;

		private PdfTileRenderer renderer;

		private PdfRenderList renderList;

		private PdfRendererSettings settings;

		internal TileRenderJob(TileBitmap tileBitmap, double zoom, SynchronizationContext syncContext, Dictionary<object, object> sharedState)
		{
			// Zoom is a percentage: 150 gives a scale of 1.5 in both directions.
			this.scale = zoom / 100;
			this.tileBitmap = tileBitmap;
			this.syncContext = syncContext;
			this.sharedState = sharedState;
			this.localState = new Dictionary<object, object>();
			this.settings = new PdfRendererSettings();
		}

		internal TileBitmap TileBitmap
		{
			get
			{
				return this.tileBitmap;
			}
			set
			{
				this.tileBitmap = value;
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

		internal void Cancel()
		{
			this.cancelled = true;
			// Render creates the renderer, so before that there is nothing to stop and only the
			// flag is set.
			if (this.renderer != null)
			{
				this.renderer.CancelRendering();
			}
		}

		/// <summary>
		/// Has the WaitCallback shape, so a worker can render the list held in RenderList.
		/// </summary>
		internal void RenderCurrentList(object state)
		{
			this.Render(this.renderList);
		}

		internal void Render(object state)
		{
			// A non-null state of another type throws InvalidCastException here, outside the try.
			PdfRenderList list = (PdfRenderList)state;
			TileInfo tile = this.tileBitmap.tile;
			this.renderer = new PdfTileRenderer(0, 1)
			{
				GraphicRenderer = this.graphicRenderer
			};
			try
			{
				// The background colour is set to -1 on every render and overrides whatever
				// Settings holds.
				this.settings.BackgroundColor = -1;
				// The bounding box is built from tileBounds as left, top, left plus width and top
				// plus height, and Pixels is passed as the output array.
				this.renderer.RenderTile(this.tileBitmap.tile.Key, this.tileBitmap.Pixels, new BoundingBox(tile.tileBounds[0], tile.tileBounds[1], tile.tileBounds[0] + tile.tileBounds[2], tile.tileBounds[1] + tile.tileBounds[3]), tile.pageRect, tile.rotation, tile.pixelLeft, tile.pixelTop, tile.pixelRight - tile.pixelLeft, tile.pixelBottom - tile.pixelTop, this.scale, this.scale, list, this.settings);
			}
			catch
			{
			}
			// completedCallback must be set before the job runs.
			this.syncContext.Post(this.completedCallback, this);
		}
	}
}
