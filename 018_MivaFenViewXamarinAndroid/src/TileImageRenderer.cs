/*
 * Serves tile images from a TileImageCollection and queues an IconSerializer job on the thread
 * pool for each tile key that is missing at view.SplitIcon. Jobs are tracked in pendingJobs.
 * OnTileRendered, subscribed through lastQuery, drops the finished job and then caches or releases
 * its image. Once no job remains, it calls view.CopyEmulator and purges cached tiles at other
 * zooms. The Cancel methods call IncreaseTreeNode but leave jobs in pendingJobs.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android 
{
	internal class TileImageRenderer
	{
		private PdfCoreView view;

		private TileImageCollection cache;

		private Dictionary<int, IconSerializer> pendingJobs;

		private IGraphicRendererFactory rendererFactory;

		internal TileImageRenderer(PdfCoreView view)
		{
			this.view = view;
			cache = new TileImageCollection();
			pendingJobs = new Dictionary<int, IconSerializer>();
		}

		internal TileImageCollection Cache
		{
			get
			{
				return cache;
			}
		}

		internal IGraphicRendererFactory GraphicRendererFactory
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

		internal void CancelHiddenTiles(Dictionary<int, TileImageInfo> visibleTiles)
		{
			using (Dictionary<int, IconSerializer>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, IconSerializer> current = enumerator.Current;
					if (!visibleTiles.ContainsKey(current.Key))
					{
						current.Value.IncreaseTreeNode();
					}
				}
			}
		}

		internal TileImage GetTileImage(TileImageInfo tile, double zoom)
		{
			return GetTileImage(tile, zoom, true, true);
		}

		/// <summary>
		/// The return value is the cache lookup; a render started here does not change it. With
		/// anyZoom true, the caller may therefore get an image at an older zoom, and rendering
		/// starts only if the document yields a non-null render list.
		/// </summary>
		internal TileImage GetTileImage(TileImageInfo tile, double zoom, bool render, bool anyZoom)
		{
			TileImage tileImage = this.cache.Get(tile.Key, zoom, anyZoom);
			if (render && (tileImage == null || tileImage.Zoom != this.view.SplitIcon))
			{
				PdfRenderList pdfRenderList = this.view.Document.ExitAspect(this.view, tile.PageLayout.VisualPage.Page);
				if ((object)pdfRenderList != null)
				{
					RenderTile(tile, pdfRenderList);
				}
			}
			return tileImage;
		}

		internal void RenderTile(TileImageInfo tile, PdfRenderList renderList)
		{
			double zoom = this.view.SplitIcon;
			TileImage tileImage = this.cache.Get(tile.Key, zoom, true);
			// A pending job at a stale zoom gets IncreaseTreeNode and is forgotten so that a job
			// for the current zoom can be queued. A job already at this zoom is left to finish.
			if (tileImage == null || tileImage.Zoom != zoom)
			{
				if (this.pendingJobs.ContainsKey(tile.Key))
				{
					IconSerializer value = this.pendingJobs[tile.Key];
					if (value.SplitToolbar.Zoom != zoom)
					{
						value.IncreaseTreeNode();
						this.pendingJobs.Remove(tile.Key);
					}
				}
				if (!this.pendingJobs.ContainsKey(tile.Key))
				{
					object[] options = new object[1]
					{
						rendererFactory
					};
					tileImage = new TileImage(tile);
					// The pixel buffer is sized from the tile's pixel rectangle. options[0] is the
					// renderer factory, so TileImage's red-blue swap is on exactly when a factory
					// is set.
					tileImage.Pixels = new int[(tile.Right - tile.Left) * (tile.Bottom - tile.Top)];
					tileImage.Zoom = zoom;
					tileImage.Configure(options);
					// The scale is zoom times Dpi over 72; for example, zoom 1.5 at 144 dpi gives
					// 3.0.
					IconSerializer value = new IconSerializer(tileImage, zoom * (double)this.view.Dpi / 72.0, this.view.ClonePlugin, this.view.NavigateResource);
					if ((object)rendererFactory != null)
					{
						value.OrderPartition = rendererFactory.CreateRenderer();
					}
					this.pendingJobs[tile.Key] = value;
					value.lastQuery += OnTileRendered;
					ThreadPool.QueueUserWorkItem(value.ReduceActivity, renderList);
				}
			}
		}

		private void OnTileRendered(object state)
		{
			IconSerializer iconSerializer = (IconSerializer)state;
			iconSerializer.lastQuery -= OnTileRendered;
			IconSerializer currentJob;
			// The entry is removed only while it still refers to this job, because RenderTile may
			// already have replaced it with a job at a newer zoom.
			if (pendingJobs.TryGetValue(iconSerializer.SplitToolbar.Info.Key, out currentJob) && (object)currentJob == iconSerializer)
			{
				pendingJobs.Remove(iconSerializer.SplitToolbar.Info.Key);
			}
			if (!iconSerializer.propStoreInitialized)
			{
				cache.Add(iconSerializer.SplitToolbar);
				this.view.ExtractAspect(iconSerializer.SplitToolbar);
			}
			else
			{
				iconSerializer.SplitToolbar.Release();
			}
			iconSerializer.SplitToolbar = null;
			if (pendingJobs.Count == 0)
			{
				this.view.CopyEmulator();
				cache.RemoveOtherZooms(this.view.SplitIcon);
			}
		}

		internal void CancelPage(int pageIndex)
		{
			using (Dictionary<int, IconSerializer>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, IconSerializer> current = enumerator.Current;
					if (current.Value.SplitToolbar.Info.PageIndex == pageIndex)
					{
						current.Value.IncreaseTreeNode();
					}
				}
			}
		}

		internal void CancelAll()
		{
			using (Dictionary<int, IconSerializer>.Enumerator enumerator = pendingJobs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.IncreaseTreeNode();
				}
			}
		}

		internal void RemoveFromCache(TileImageInfo tile)
		{
			cache.Remove(tile);
		}

		internal void ClearCache()
		{
			cache.Clear();
		}
	}
}
