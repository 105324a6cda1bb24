/*
 * Renders one tile's pixels from a page render list on a worker thread and posts completion to the
 * supplied synchronization context. Render is queued with the render list as state and builds a
 * PdfTileRenderer. It passes the renderer the tile's key, pixel buffer, page pixel bounds, page
 * and tile boxes, rotation, sub-rectangle and scale. Any exception is ignored, and Completed is
 * posted with the task as state whether or not rendering succeeded. Cancel flags the task and
 * interrupts the renderer once it exists.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using CoreGraphics;
using CoreAnimation;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileRenderTask
	{
		/// <summary>
		/// Created fresh per task and handed to the tile renderer on each render call.
		/// </summary>
		private Dictionary<object, object> resources;
		private Dictionary<object, object> sharedResources;
		private PdfTileRenderer tileRenderer;
		private Double scale;
		internal volatile bool Cancelled;

		private SynchronizationContext syncContext;
		private TileBitmap bitmap;
		internal SendOrPostCallback Completed;
		private IGraphicRenderer graphicRenderer;
		private PdfRenderList renderList;
		private PdfRendererSettings settings;

		internal TileRenderTask(TileBitmap bitmap, Double resolution, SynchronizationContext syncContext, Dictionary<Object, Object> sharedResources)
		{
			// Scale is resolution divided by 100; resolution 150 gives 1.5.
			this.scale = (resolution / 100.0);
			this.bitmap = bitmap;
			this.syncContext = syncContext;
			this.sharedResources = sharedResources;
			this.resources = new Dictionary<Object, Object>();
			this.settings = new PdfRendererSettings();
		}

		internal TileBitmap Bitmap
		{
			get { return this.bitmap; }
			set { this.bitmap = value; }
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

		internal PdfRendererSettings Settings
		{
			get { return this.settings; }
			set { this.settings = value; }
		}

		internal void Cancel()
		{
			this.Cancelled = true;
	
			// Before Render creates the renderer only the flag is set; Render still runs and posts
			// completion, and the manager then discards the bitmap because Cancelled is true.
			if (this.tileRenderer != null)
			{
				this.tileRenderer.CancelRendering();
			}
		}

		internal void Render(Object state)
		{
			PdfRenderList pdfRenderList = (PdfRenderList)state;
			Tile tile = this.bitmap.Tile;

			this.tileRenderer = new PdfTileRenderer(0, 1);
			this.tileRenderer.GraphicRenderer = this.graphicRenderer;
			
			try
			{
				// The page's pixel rectangle is passed as corners, origin PixelBounds[0],[1] plus
				// width and height, while the tile area is passed as Left, Top, width and height.
				this.tileRenderer.RenderTile(this.bitmap.Tile.Key, this.bitmap.Pixels, 

														new BoundingBox(tile.PixelBounds[0], tile.PixelBounds[1],
																		tile.PixelBounds[0] + tile.PixelBounds[2],
																		tile.PixelBounds[1] + tile.PixelBounds[3]),
																		tile.PageBox, tile.Rotation, tile.TileBox,

																		tile.Left, tile.Top, tile.Right - tile.Left, 
																		tile.Bottom - tile.Top, this.scale, 
																		pdfRenderList, this.resources, this.settings);

			}
			catch {

			}

			this.syncContext.Post(this.Completed, this);
		}

		/// <summary>
		/// Thread-pool entry point for a task whose RenderList was set beforehand; the state
		/// argument is ignored.
		/// </summary>
		internal void RenderFromList(object state)
		{
			this.Render(this.renderList);
		}
	}
}
