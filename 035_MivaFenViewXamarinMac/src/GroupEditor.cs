/*
 * Renders one raster tile on a thread-pool thread and hands the result back to the UI thread. The
 * caller creates it with the tile raster, sets the graphic renderer and a completion callback,
 * then queues ResolveImage. When rendering ends, the callback is posted through the
 * synchronization context with this instance as state. RegisterActivator may be called from the
 * owning thread to cancel. The completion handler reads _isDisposed to decide whether to keep or
 * release the raster.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreGraphics;
using CoreImage;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Tile rendering class. Renders tile on separate thread.
	/// </summary>
	internal class GroupEditor
	{
		Dictionary<object, object> _properties;
		Dictionary<object, object> _environmentVariables;
		PdfTileRenderer _renderer;
		IGraphicRenderer _graphicRenderer;
		double _minZoom;
		/// <summary>
		/// Volatile because it is set on the UI thread and read again after the worker finishes.
		/// </summary>
		internal volatile bool _isDisposed;
		SynchronizationContext _syncContext;
		SolutionSettings _tileRaster;
		PdfRenderList _pageRenderList;
		PdfRendererSettings _settings;
		internal SendOrPostCallback timerCache;

		/// <summary>
		/// Creates new instance of TileRenderer class.
		/// </summary>
		internal GroupEditor(SolutionSettings tileRaster, double displayScale, SynchronizationContext syncContext, Dictionary<object, object> environmentVariables)
		{
			// The caller passes scale * dpi / 72, so scale 100 at 72 dpi gives 1.0 here, used as
			// the zoom for both axes.
			this._minZoom = displayScale / 100;
			this._tileRaster = tileRaster;
			this._syncContext = syncContext;
			this._environmentVariables = environmentVariables;
			this._properties = new Dictionary<object, object>();
			
			this._settings = new PdfRendererSettings(); // reuse settings instance
		}

		/// <summary>
		/// TileRaster proxy.
		/// </summary>
		internal SolutionSettings DisableMethod
		{
			get { return this._tileRaster; }
			set { this._tileRaster = value; }
		}

		/// <summary>
		/// Sets rendering service.
		/// </summary>
		internal IGraphicRenderer UnregisterStub
		{
			get { return this._graphicRenderer; }
			set { this._graphicRenderer = value; }
		}

		/// <summary>
		/// TileRenderingService proxy.
		/// </summary>
		internal PdfRenderList RegisterToolbar
		{
			get { return this._pageRenderList; }
			set { this._pageRenderList = value; }
		}

		/// <summary>
		/// TileRenderingSettings proxy.
		/// </summary>
		internal PdfRendererSettings DisposeMenu
		{
			get { return this._settings; }
			set { this._settings = value; }
		}

		/// <summary>
		/// Cancels tile rendering.
		/// </summary>
		internal void RegisterActivator()
		{
			this._isDisposed = true;
			// If the worker has not yet created _renderer only the flag is set; the tile still
			// renders, but the completion handler discards it.
			if (this._renderer != null) this._renderer.CancelRendering();
		}

		/// <summary>
		/// Thread pool thread entry point.
		/// </summary>
		internal void ResolveImage(object state)
		{
			var renderList = (PdfRenderList)state;

			var rect = this._tileRaster.tileRenderArea;

			var t1 = System.DateTime.Now;
			this._renderer = new PdfTileRenderer(0, 1);
			this._renderer.GraphicRenderer = this._graphicRenderer;

			try
			{
				this._settings.BackgroundColor = -1; // white
				// Fills OpenVector in place; its size is (renderWidth - renderLeft) by
				// (renderHeight - renderTop) pixels, matching the array the caller allocated.
				this._renderer.RenderTile(this._tileRaster.tileRenderArea.UpdateCommand, this._tileRaster.OpenVector,
					new BoundingBox(rect.pageRenderArea[0], rect.pageRenderArea[1], rect.pageRenderArea[0] + rect.pageRenderArea[2], rect.pageRenderArea[1] + rect.pageRenderArea[3]), rect.renderAreaRectangle,
					rect.imageTileRenderOffset, rect.renderLeft, rect.renderTop, rect.renderWidth - rect.renderLeft, rect.renderHeight - rect.renderTop, this._minZoom, this._minZoom,
					renderList, this._settings);
			}
			catch
			{

			}

			var duration = System.DateTime.Now.Subtract(t1);
			// Posted even after a failure or cancellation, since any exception is caught above, so
			// the owner always gets to drop its bookkeeping entry.
			this._syncContext.Post(timerCache, this);
		}

		/// <summary>
		/// Sync version - for dispose
		/// <param name="state"></param>
		/// </summary>
		internal void UpdateCommand(object state)
		{
			// Runs on the calling thread with the list previously set through RegisterToolbar, and
			// still posts the completion callback.
			this.ResolveImage(this._pageRenderList);
		}
	}
}
