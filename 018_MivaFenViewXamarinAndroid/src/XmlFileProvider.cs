/*
 * Renders one tile's pixels on a worker thread and reports through a synchronization context.
 * ClearMenuItem, queued with a render list as state, builds a tile renderer and fills the
 * QueueAttribute pixel array for the tile's bounds. It then posts callback with this instance
 * whether rendering finished, failed or was cancelled. CloseEditor sets cancelled and stops the
 * renderer if one exists, and the receiver reads cancelled to decide whether to keep the bitmap.
 * AddAspect reruns the render with the stored FreeXmlFile list.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	class XmlFileProvider
	{
		private Dictionary<object, object> imageMap;

		private Dictionary<object, object> annotationFilters;

		private PdfTileRenderer renderer;

		private double dpi;

		/// <summary>
		/// Volatile because CloseEditor writes it on one thread while the callback receiver reads
		/// it on another.
		/// </summary>
		internal volatile bool cancelled;

		private SynchronizationContext context;

		private QueueAttribute token;

		internal SendOrPostCallback callback;

		private IGraphicRenderer graphicRenderer;

		private PdfRenderList renderList;

		private PdfRendererSettings settings;

		internal XmlFileProvider(QueueAttribute token, double dpi, SynchronizationContext context, Dictionary<object, object> annotationFilters)
		{
			// Example: 200 is stored as 2.0 and used as both the horizontal and the vertical
			// scale.
			this.dpi = dpi / 100.0;

			this.token = token;
			this.context = context;

			this.annotationFilters = annotationFilters;
			this.imageMap = new Dictionary<object, object>();
			this.settings = new PdfRendererSettings();
		}

		internal QueueAttribute FormatAssembly
		{
			get
			{
				return this.token;
			}
			set
			{
				this.token = value;
			}
		}

		internal IGraphicRenderer ReduceTreeNode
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

		internal PdfRenderList FreeXmlFile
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

		internal PdfRendererSettings DeleteEditor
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

		internal void CloseEditor()
		{
			this.cancelled = true;

			// Before ClearMenuItem creates the renderer, only the flag is set. The render still
			// runs, but the receiver treats its result as cancelled.
			if (this.renderer != null)
			{
				this.renderer.CancelRendering();
			}
		}

		internal void ClearMenuItem(object state)
		{
			var renderList = (PdfRenderList)state;

			var tile = this.token.token;

			var start = DateTime.Now;

			this.renderer = new PdfTileRenderer(0, 1);

			this.renderer.GraphicRenderer = this.graphicRenderer;

			try
			{
				this.settings.BackgroundColor = -1;

				// The bounding box spans clipData x and y plus width and height. Output covers the
				// tile's pixel bounds within it.
				this.renderer.RenderTile(this.token.token.AddAspect, this.token.ShowBgraPixels, new BoundingBox(tile.clipData[0], tile.clipData[1], tile.clipData[0] + tile.clipData[2], tile.clipData[1] + tile.clipData[3]),
					tile.clipArea, tile.rotation, tile.fromPixelX, tile.fromPixelY, tile.toPixelX - tile.fromPixelX, tile.toPixelY - tile.fromPixelY, this.dpi, this.dpi, renderList, this.settings);
			}
			catch
			{

			}

			var renderTime = DateTime.Now - start;

			// Posts in every case, so the receiver also runs after an exception.
			this.context.Post(this.callback, this);
		}

		internal void AddAspect(object state)
		{
			this.ClearMenuItem(this.renderList);
		}
	}
}
