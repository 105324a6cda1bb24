/*
 * Coordinates background tile rendering for a view. It looks bitmaps up in a TileBitmapCache,
 * keeps at most one TileRenderWorker per tile key in its table and queues new workers on the
 * thread pool. Completions come back through OnTileRendered, which caches or releases the result.
 * When the table empties, the view is notified and bitmaps at other zooms are purged. The view's
 * RemoveTextFile value serves as the current zoom throughout.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileRenderManager
	{
		private PdfCoreView view;
		private TileBitmapCache bitmapCache;
		private Dictionary<int, TileRenderWorker> workers;
		private IGraphicRendererFactory rendererFactory;

		internal TileBitmapCache BitmapCache
		{
			get
			{
				return bitmapCache;
			}
		}

		internal IGraphicRendererFactory RendererFactory
		{
			get
			{
				return rendererFactory;
			}
			set
			{
				rendererFactory = value;
			}
		}

		internal TileRenderManager(PdfCoreView view)
		{
			this.view = view;
			bitmapCache = new TileBitmapCache();
			workers = new Dictionary<int, TileRenderWorker>();
		}

		/// <summary>
		/// Cancels workers for tiles no longer visible; they stay in the table until their
		/// completion arrives or their tile is requested again.
		/// </summary>
		internal void CancelObsolete(Dictionary<int, RenderTile> visibleTiles)
		{
			foreach (KeyValuePair<int, TileRenderWorker> item in workers)
			{
				// Cancelling only sets flags, so the dictionary is not modified during this
				// enumeration.
				if (!visibleTiles.ContainsKey(item.Key))
				{
					item.Value.Cancel();
				}
			}
		}

		internal TileBitmap GetBitmap(RenderTile tile, double zoom)
		{
			// This overload starts rendering when needed and accepts a cached bitmap at any zoom,
			// so a stale tile can still be drawn while its replacement renders.
			return GetBitmap(tile, zoom, true, true);
		}

		internal TileBitmap GetBitmap(RenderTile tile, double zoom, bool startRendering, bool acceptAnyZoom)
		{
			TileBitmap bitmap = bitmapCache.Get(tile.Key, zoom, acceptAnyZoom);
			// Rendering is requested on a miss or when the cached bitmap's zoom differs from the
			// current zoom. If the document returns no render list, nothing starts and the cached
			// bitmap, possibly null, is returned.
			if (startRendering && (bitmap == null || bitmap.Zoom != view.RemoveTextFile))
			{
				PdfRenderList pdfRenderList = view.Document.ToggleBuilder(view, tile.Layout.VisualPage.Page);
				if (pdfRenderList != null)
				{
					StartRendering(tile, pdfRenderList);
				}
			}
			return bitmap;
		}

		internal void StartRendering(RenderTile tile, PdfRenderList renderList)
		{
			double zoom = view.RemoveTextFile;
			// Accepts any zoom so that a stale bitmap is found here and compared against the
			// current zoom below.
			TileBitmap bitmap = bitmapCache.Get(tile.Key, zoom, true);
			// A worker for another zoom is cancelled and replaced, as is one already cancelled;
			// one still running at this zoom is left running.
			if (bitmap == null || bitmap.Zoom != zoom)
			{
				if (workers.ContainsKey(tile.Key))
				{
					TileRenderWorker worker = workers[tile.Key];
					if (worker.Bitmap.Zoom != zoom || worker.Cancelled)
					{
						worker.Cancel();
						workers.Remove(tile.Key);
					}
				}
				if (!workers.ContainsKey(tile.Key))
				{
					object[] options = new object[1]
					{
						rendererFactory
					};
					bitmap = new TileBitmap(tile);
					// The pixel buffer covers the tile's whole pixel rectangle, Left to Right by
					// Top to Bottom.
					bitmap.Pixels = new int[(tile.Right - tile.Left) * (tile.Bottom - tile.Top)];
					bitmap.Zoom = zoom;
					bitmap.Configure(options);
					// The zoom is scaled by the view's resolution: zoom 100 at 144 dpi passes 200,
					// which the worker divides by 100 into a scale of 2.0.
					TileRenderWorker newWorker = new TileRenderWorker(bitmap, zoom * view.Dpi / 72.0, view.GenerateAction, view.BuildControl);
					if (rendererFactory != null)
					{
						newWorker.GraphicRenderer = rendererFactory.CreateRenderer();
					}
					workers[tile.Key] = newWorker;
					// Subscribing before queueing ensures Completed is set by the time the worker
					// posts it.
					newWorker.Completed += OnTileRendered;
					ThreadPool.QueueUserWorkItem(newWorker.Render, renderList);
				}
			}
		}

		private void OnTileRendered(object state)
		{
			TileRenderWorker worker = (TileRenderWorker)state;
			worker.Completed -= OnTileRendered;
			TileRenderWorker current;
			// The table entry is removed only if it still belongs to this worker, so a replacement
			// started for the same key is left alone.
			if (workers.TryGetValue(worker.Bitmap.Tile.Key, out current) && current == worker)
			{
				workers.Remove(worker.Bitmap.Tile.Key);
			}
			// Cancelled results are released instead of cached, and either way the worker drops
			// its bitmap reference.
			if (!worker.Cancelled)
			{
				bitmapCache.Add(worker.Bitmap);
				view.IncreaseWindow(worker.Bitmap);
			}
			else
			{
				worker.Bitmap.Release();
			}
			worker.Bitmap = null;
			// With no workers pending, the view's ExtractControl is called and bitmaps at zooms
			// other than the current one are purged.
			if (workers.Count == 0)
			{
				view.ExtractControl();
				bitmapCache.RemoveOtherZooms(view.RemoveTextFile);
			}
		}

		internal void CancelPage(int pageIndex)
		{
			foreach (KeyValuePair<int, TileRenderWorker> item in workers)
			{
				// Matches on the page index stored in each worker's tile.
				if (item.Value.Bitmap.Tile.PageIndex == pageIndex)
				{
					item.Value.Cancel();
				}
			}
		}

		internal void CancelAll()
		{
			// Cancelled workers stay in the table until their completions arrive.
			foreach (TileRenderWorker value in workers.Values)
			{
				value.Cancel();
			}
		}

		internal void RemoveBitmap(RenderTile tile)
		{
			bitmapCache.Remove(tile);
		}

		internal void ClearBitmaps()
		{
			bitmapCache.Clear();
		}
	}
}
