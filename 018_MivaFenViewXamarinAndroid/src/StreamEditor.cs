/*
 * Schedules tile rendering for a view and collects the results. GetTile reads the tile cache, and
 * when rendering is requested and the tile is missing or was rendered at a zoom other than the
 * view's InsertMenuItem value, it fetches the page's render list and calls RenderTile. RenderTile
 * keeps at most one pending job per tile key, replaces a job whose zoom no longer matches, and
 * queues the new job on the thread pool. OnTileRendered runs through the posted callback: it
 * removes the job, caches and hands over finished tiles, and releases cancelled ones. When no job
 * remains, it purges tiles cached at other zooms.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class StreamEditor
	{
		private PdfCoreView view;

		private DiskEventArgs tileCache;

		private Dictionary<int, BookmarkAttribute> pendingJobs;

		private IGraphicRendererFactory rendererFactory;

		internal DiskEventArgs TileCache => tileCache;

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

		internal StreamEditor(PdfCoreView view)
		{
			this.view = view;
			tileCache = new DiskEventArgs();
			pendingJobs = new Dictionary<int, BookmarkAttribute>();
		}

		internal void CancelHiddenJobs(Dictionary<int, DiskManager> visibleTiles)
		{
			// This only cancels jobs; each entry stays in pendingJobs until its completion
			// callback removes it.
			foreach (KeyValuePair<int, BookmarkAttribute> item in pendingJobs)
			{
				if (visibleTiles.ContainsKey(item.Key))
				{
					continue;
				}
				item.Value.Cancel();
			}
		}

		internal ImageDesigner GetTile(DiskManager tileInfo, double zoom)
		{
			// Accepts a cached tile at any zoom, so the caller may get an older-zoom tile while a
			// fresh one is queued.
			return GetTile(tileInfo, zoom, render: true, ignoreZoom: true);
		}

		internal ImageDesigner GetTile(DiskManager tileInfo, double zoom, bool render, bool ignoreZoom)
		{
			ImageDesigner result = tileCache.Get(tileInfo.Key, zoom, ignoreZoom);
			// The cached result is returned even when a new render is queued, so it can be drawn
			// in the meantime. A null render list queues nothing.
			if (render && (result == null || result.zoom != view.InsertMenuItem))
			{
				PdfRenderList pdfRenderList = view.Document.DisconnectBookmark(view, tileInfo.Layout.visualPage.Page);
				if (pdfRenderList != null)
				{
					RenderTile(tileInfo, pdfRenderList);
				}
			}
			return result;
		}

		internal void RenderTile(DiskManager tileInfo, PdfRenderList renderList)
		{
			double zoom = view.InsertMenuItem;
			ImageDesigner imageDesigner = tileCache.Get(tileInfo.Key, zoom, ignoreZoom: true);
			if (imageDesigner != null && imageDesigner.zoom == zoom)
			{
				return;
			}
			// A pending job at an older zoom is cancelled and dropped so that a job at the current
			// zoom can take its place. A job already at the current zoom is left to finish.
			if (pendingJobs.ContainsKey(tileInfo.Key))
			{
				BookmarkAttribute job = pendingJobs[tileInfo.Key];
				if (job.Tile.zoom != zoom)
				{
					job.Cancel();
					pendingJobs.Remove(tileInfo.Key);
				}
			}
			if (pendingJobs.ContainsKey(tileInfo.Key))
			{
				return;
			}
			object[] options = new object[1] { rendererFactory };
			imageDesigner = new ImageDesigner(tileInfo);
			// Allocates one int per pixel of the tile rectangle; for example, a 512 by 512 tile
			// gives 262144 entries.
			imageDesigner.Pixels = new int[(tileInfo.right - tileInfo.left) * (tileInfo.bottom - tileInfo.top)];
			imageDesigner.zoom = zoom;
			imageDesigner.Initialize(options);
			BookmarkAttribute newJob = new BookmarkAttribute(imageDesigner, zoom * (double)view.Dpi / 72.0, view.HideOutline, view.CloseOutline);
			if (rendererFactory != null)
			{
				newJob.GraphicRenderer = rendererFactory.CreateRenderer();
			}
			pendingJobs[tileInfo.Key] = newJob;
			// The callback is attached before the job is queued, so the posted completion always
			// has a handler to call.
			newJob.completed += OnTileRendered;
			ThreadPool.QueueUserWorkItem(newJob.Render, renderList);
		}

		private void OnTileRendered(object state)
		{
			BookmarkAttribute job = (BookmarkAttribute)state;
			job.completed -= OnTileRendered;
			// The entry is removed only if it is still this job, because RenderTile may have
			// stored a newer job under the same key.
			if (pendingJobs.TryGetValue(job.Tile.tileInfo.Key, out BookmarkAttribute current) && ReferenceEquals(current, job))
			{
				pendingJobs.Remove(job.Tile.tileInfo.Key);
			}
			if (!job.cancelled)
			{
				tileCache.Add(job.Tile);
				view.LoadDialog(job.Tile);
			}
			else
			{
				job.Tile.Release();
			}
			// Clearing Tile detaches the job from the tile, which the cache now owns or which has
			// been released.
			job.Tile = null;
			// Once the last pending job finishes, tiles rendered at other zooms are dropped from
			// the cache.
			if (pendingJobs.Count == 0)
			{
				view.DeleteStub();
				tileCache.RemoveOtherZooms(view.InsertMenuItem);
			}
		}

		internal void CancelPageJobs(int pageIndex)
		{
			foreach (KeyValuePair<int, BookmarkAttribute> item in pendingJobs)
			{
				// Cancelled jobs stay in the table until their callbacks run.
				if (item.Value.Tile.tileInfo.PageIndex == pageIndex)
				{
					item.Value.Cancel();
				}
			}
		}

		internal void CancelAll()
		{
			foreach (KeyValuePair<int, BookmarkAttribute> item in pendingJobs)
			{
				item.Value.Cancel();
			}
		}

		internal void RemoveTile(DiskManager tileInfo)
		{
			tileCache.Remove(tileInfo);
		}

		internal void ClearTiles()
		{
			tileCache.Clear();
		}
	}
}
