/*
 * Schedules tile rendering for a PdfCoreView on the thread pool and collects finished bitmaps in a
 * TileBitmapCache. GetBitmap returns whatever the cache holds and starts a render when the bitmap
 * is missing or at a zoom other than view.InsertToolbox; the render list for that comes from
 * view.Document.CheckNetwork. renderTasks holds at most one task per tile key. OnTileRendered runs
 * when a task posts back via view.JoinFunction: it removes the task, then caches or releases its
 * bitmap. Once no tasks remain, it calls view.ProcessIcon and drops bitmaps of other zooms.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

using CoreAnimation;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileRenderManager
	{
		private PdfCoreView view;
		private TileBitmapCache bitmapCache;
		private Dictionary<Int32, TileRenderTask> renderTasks;
		private IGraphicRendererFactory rendererFactory;

		internal TileRenderManager(PdfCoreView view)
		{
			this.view = view;
			this.bitmapCache = new TileBitmapCache();
			this.renderTasks = new Dictionary<Int32, TileRenderTask>();
		}

		internal TileBitmapCache BitmapCache
		{
			get { return this.bitmapCache; }
		}

		internal IGraphicRendererFactory RendererFactory
		{
			get { return this.rendererFactory; }
			set { this.rendererFactory = value; }
		}

		/// <summary>
		/// Visibility is judged by key alone, so visibleTiles must be keyed by Tile.Key.
		/// </summary>
		internal void CancelHiddenTiles(Dictionary<Int32, Tile> visibleTiles)
		{
			using (Dictionary<int, TileRenderTask>.Enumerator enumerator = this.renderTasks.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, TileRenderTask> current = enumerator.Current;
					if (!visibleTiles.ContainsKey(current.Key))
					{
						current.Value.Cancel();
					}
				}
			}	
		}

		/// <summary>
		/// Renders when needed and accepts a cached bitmap of any zoom, so a stale-zoom bitmap can
		/// be shown while its replacement renders.
		/// </summary>
		internal TileBitmap GetBitmap(Tile tile, Double zoom)
		{
			return this.GetBitmap(tile, zoom, true, true);
		}

		internal TileBitmap GetBitmap(Tile tile, Double zoom, Boolean renderIfMissing, Boolean acceptAnyZoom)
		{
			TileBitmap tileBitmap = this.bitmapCache.Get(tile.Key, zoom, acceptAnyZoom);
			
			if (renderIfMissing)
			{
				// A bitmap at another zoom is still returned, but a new render is requested; a
				// null render list from CheckNetwork skips rendering.
				if (tileBitmap == null || tileBitmap.Zoom != this.view.InsertToolbox)
				{
					PdfRenderList pdfRenderList = this.view.Document.CheckNetwork(this.view, tile.Page.VisualPage.Page);
				
					if (pdfRenderList != null)
					{
						this.RenderTile(tile, pdfRenderList);
					}
				}
			}

			return tileBitmap;
		}

		internal void RenderTile(Tile tile, PdfRenderList renderList)
		{
			// The zoom is read from the view here, not taken from the caller, so every new task
			// targets the view's current zoom.
			Double zoomLevel = this.view.InsertToolbox;
			TileBitmap tileBitmap = this.bitmapCache.Get(tile.Key, zoomLevel, true);
			if (tileBitmap == null || tileBitmap.Zoom != zoomLevel)
			{
				if (this.renderTasks.ContainsKey(tile.Key))
				{
					TileRenderTask pendingTask = this.renderTasks[tile.Key];
					// A pending, uncancelled task at the current zoom is kept, so repeated requests
					// do not queue duplicates.
					if (pendingTask.Bitmap.Zoom != zoomLevel || pendingTask.Cancelled)
					{
						pendingTask.Cancel();
						this.renderTasks.Remove(tile.Key);
					}
				}
				if (!this.renderTasks.ContainsKey(tile.Key))
				{
					Object[] options = new Object[]
					{
						this.rendererFactory
					};
					
					tileBitmap = new TileBitmap(tile);
					// One int per pixel of the whole Left, Top, Right, Bottom rectangle, border
					// included, which TileBitmap.Image later trims.
					tileBitmap.Pixels = new Int32[(tile.Right - tile.Left) * (tile.Bottom - tile.Top)];
					
					tileBitmap.Zoom = zoomLevel;
					tileBitmap.Initialize(options);
					
					// Resolution is zoom times the view's Dpi over 72; example: zoom 100 at Dpi
					// 144 gives 200, and the task's scale becomes 200/100 = 2.0.
					TileRenderTask renderTask = new TileRenderTask(tileBitmap, zoomLevel * this.view.Dpi / 72.0, this.view.JoinFunction, this.view.ShowQueue);

					if (this.rendererFactory != null)
					{
						// Each task gets its own renderer instance from the factory, separate from
						// the one the bitmap's layout choice depends on.
						renderTask.GraphicRenderer = rendererFactory.CreateRenderer();
					}

					// The task is registered and its handler attached before queuing, so the
					// worker's Post carries the handler and the completion lookup by key can find
					// this task.
					this.renderTasks[tile.Key] = renderTask;
					renderTask.Completed += new SendOrPostCallback(OnTileRendered);
					ThreadPool.QueueUserWorkItem(new WaitCallback(renderTask.Render), renderList);
				}
			}
		}

		/// <summary>
		/// Runs on the view's synchronization context; the task is removed from the table, cancelled
		/// or not, unless a newer task has replaced it there.
		/// </summary>
		private void OnTileRendered(object state)
		{
			TileRenderTask renderTask = (TileRenderTask)state;
			renderTask.Completed -= new SendOrPostCallback(OnTileRendered);
			TileRenderTask current;
			if (this.renderTasks.TryGetValue(renderTask.Bitmap.Tile.Key, out current) && current == renderTask)
			{
				this.renderTasks.Remove(renderTask.Bitmap.Tile.Key);
			}
			// A cancelled task's bitmap is discarded even if rendering finished, so cancelled
			// results never reach the cache or the view.
			if (!renderTask.Cancelled)
			{
				this.bitmapCache.Add(renderTask.Bitmap);

				this.view.NavigateToolbar(renderTask.Bitmap);
			}
			else
			{
				renderTask.Bitmap.ReleaseImage();
			}

			renderTask.Bitmap = null;
			
			// Once the last pending task finishes, the stale-zoom bitmaps kept for display during
			// rendering are purged.
			if (this.renderTasks.Count == 0)
			{
				this.view.ProcessIcon();
				this.bitmapCache.RemoveOtherZooms(this.view.InsertToolbox);
			}
		}

		/// <summary>
		/// Only flags the tasks; they leave the table when their completion arrives or their tile
		/// is requested again.
		/// </summary>
		internal void CancelPage(Int32 pageIndex)
		{
			using (Dictionary<int, TileRenderTask>.Enumerator enumerator = this.renderTasks.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, TileRenderTask> current = enumerator.Current;
					if (current.Value.Bitmap.Tile.PageIndex == pageIndex)
					{
						current.Value.Cancel();
					}
				}
			}
		}

		/// <summary>
		/// Flags every pending task without emptying the table.
		/// </summary>
		internal void CancelAll()
		{
			using (Dictionary<int, TileRenderTask>.Enumerator enumerator = this.renderTasks.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, TileRenderTask> current = enumerator.Current;
					current.Value.Cancel();
				}
			}	
		}

		/// <summary>
		/// Goes through TileBitmapCache.Remove, which leaves the bitmap's image undisposed;
		/// ClearBitmaps disposes every cached image.
		/// </summary>
		internal void RemoveBitmap(Tile tile)
		{
			this.bitmapCache.Remove(tile);
		}

		internal void ClearBitmaps()
		{
			this.bitmapCache.Clear();
		}
	}
}
