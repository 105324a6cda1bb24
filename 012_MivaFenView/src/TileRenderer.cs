/*
 * Renders one tile's pixels on a worker thread and posts itself back to the UI synchronization
 * context when done. The constructor stores the scale divided by 100. RenderTile fills the tile's
 * bitmap through a PdfTileRenderer from the page render list. CancelRendering flags the job and
 * stops the inner renderer if it has started.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View
{
	internal class TileRenderer
	{   	
		private Dictionary<object, object> threadLocalStorage;
		private Dictionary<object, object> renderingCache;

		private PdfTileRenderer tileRenderer;
		private double scale;
		/// <summary>
		/// Volatile because it is set from the calling thread while the worker and the completion
		/// handler read it.
		/// </summary>
		internal volatile bool Cancelled;

		private SynchronizationContext uiSyncCtx;

		private TileData tile;
		internal SendOrPostCallback TileRenderingCompleted;

		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings rendererSettings;

		internal TileRenderer(TileData tile, double scale, SynchronizationContext uiSyncCtx, Dictionary<object, object> renderingCache)
		{
			this.scale = scale / 100.0;
			this.tile = tile;

			this.uiSyncCtx = uiSyncCtx;
			this.renderingCache = renderingCache;

			this.threadLocalStorage = new Dictionary<object, object>();
			this.rendererSettings = new PdfRendererSettings();
		}

		internal TileData Tile
		{
			get
			{
				return this.tile;
			}
			set
			{
				this.tile = value;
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

		internal PdfRendererSettings RendererSettings
		{
			get
			{
				return this.rendererSettings;
			}
			set
			{
				this.rendererSettings = value;
			}
		}

		internal void CancelRendering()
		{
			this.Cancelled = true;

			// Before RenderTile has created the inner renderer, only the flag is set, and the
			// completion handler then treats the tile as cancelled.
			if (this.tileRenderer != null)
			{
				this.tileRenderer.CancelRendering(); 
			}
		}

		internal void RenderTile(object context)
		{
			PdfRenderList renderList = (PdfRenderList)context;
			TileDefinition tileDefinition = this.tile.Definition;

			this.tileRenderer = new PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = this.graphicRenderer;
			try
			{
				// Page image bounds are passed as a box from the offset to the offset plus the
				// size. Any exception is swallowed, so the completion callback is always posted.
				this.rendererSettings.BackgroundColor = -1;
				this.tileRenderer.RenderTile(
						this.tile.Definition.ID, 
						tile.Bitmap, 
						new BoundingBox(
						tileDefinition.PageImageBounds[0], 
						tileDefinition.PageImageBounds[1], 
						tileDefinition.PageImageBounds[0] + tileDefinition.PageImageBounds[2], 
						tileDefinition.PageImageBounds[1] + tileDefinition.PageImageBounds[3]), 
					tileDefinition.PageBox, 
					tileDefinition.PageRotation, 
					tileDefinition.X1, 
					tileDefinition.Y1, 
					tileDefinition.X2 - tileDefinition.X1, 
					tileDefinition.Y2 - tileDefinition.Y1, 
					this.scale, this.scale, renderList, 
					this.rendererSettings);
			}
			catch
			{
			}

			this.uiSyncCtx.Post(this.TileRenderingCompleted, this);
		}

		internal void RenderTileFromList(object context)
		{
			// Renders from the RenderList property, which must be set before this runs.
			this.RenderTile(this.renderList);
		}
	}
}
