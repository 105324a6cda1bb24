/*
 * Schedules background renders of page tiles for one view and keeps the finished tile bitmaps in a
 * DialogConverter cache. A lookup returns any cached bitmap. When the bitmap is missing or was
 * made at another zoom, the lookup asks the view's document for the page's render list and, once
 * that list exists, queues a job on the thread pool. activeRenders holds at most one job per tile
 * key. When a job ends, OnTileRendered caches or releases its bitmap.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DeviceType
	{
		private PdfCoreView view;
		private DialogConverter cache;
		private Dictionary<int, ConfigEventArgs> activeRenders;
		private IGraphicRendererFactory rendererFactory;
		internal DeviceType(PdfCoreView view)
		{
			this.view = view;
			cache = new DialogConverter();
			activeRenders = new Dictionary<int, ConfigEventArgs>();
		}

		internal DialogConverter PrintDockingPane
		{
			get
			{
				return cache;
			}
		}

		internal IGraphicRendererFactory ChangeNode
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

		internal void PrintServer(Dictionary<int, DirectoryHelper> visibleTiles)
		{
			// Calls ToggleForm on each running job whose tile key is absent from visibleTiles.
			using (Dictionary<int, ConfigEventArgs>.Enumerator enumerator = activeRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, ConfigEventArgs> pair = enumerator.Current;
					if (!visibleTiles.ContainsKey(pair.Key))
					{
						pair.Value.ToggleForm();
					}
				}
			}
		}

		internal ClientManager ConnectActivity(DirectoryHelper tile, double zoom)
		{
			return ConnectActivity(tile, zoom, true, true);
		}

		internal ClientManager ConnectActivity(DirectoryHelper tile, double zoom, bool startRender, bool ignoreZoom)
		{
			// The two-argument overload passes ignoreZoom as true, so it returns a bitmap made at
			// any zoom and leaves that bitmap in the cache.
			ClientManager bitmap = cache.PrintDockingPane(tile.AllocateReference, zoom, ignoreZoom);
			if (startRender)
			{
				if (bitmap == null || bitmap.lockHeader != view.DeployActivity)
				{
					// A null render list means the page is not parsed yet, so no job starts on
					// this call.
					PdfRenderList pdfRenderList = view.Document.PrintServer(view, tile.AllocateResource.namesCount.Page);
					if (pdfRenderList != null)
					{
						ProcessLine(tile, pdfRenderList);
					}
				}
			}
			return bitmap;
		}

		internal void ProcessLine(DirectoryHelper tile, PdfRenderList renderList)
		{
			double zoom = view.DeployActivity;
			ClientManager bitmap = cache.PrintDockingPane(tile.AllocateReference, zoom, true);
			// A job already running at the current zoom is left alone; a job at another zoom is
			// toggled and removed so that a new job replaces it.
			if (bitmap == null || bitmap.lockHeader != zoom)
			{
				if (activeRenders.ContainsKey(tile.AllocateReference))
				{
					ConfigEventArgs job = activeRenders[tile.AllocateReference];
					if (job.DisconnectPlugin.lockHeader != zoom)
					{
						job.ToggleForm();
						bool removed = activeRenders.Remove(tile.AllocateReference);
					}
				}
				if (!activeRenders.ContainsKey(tile.AllocateReference))
				{
					object[] args = new object[]
					{
						rendererFactory
					};
                    bitmap = new ClientManager(tile);
                    // The pixel array covers the tile's full extent, margin included, and
                    // ClientManager crops it later.
                    bitmap.ProcessLine = new int[(tile.variableCount - tile.namesCount) * (tile.timerSet - tile.nextWindow)];
                    bitmap.lockHeader = zoom;
                    bitmap.PrintServer(args);
                    // The render scale turns zoom into device pixels at the view's Dpi; zoom 1 at
                    // 144 dpi gives 2.
                    ConfigEventArgs newJob = new ConfigEventArgs(bitmap, zoom * view.Dpi / 72.0, view.UpdateDisk, view.DisposeXmlFile);
					if (rendererFactory != null)
					{
						newJob.ListDatabase = rendererFactory.CreateRenderer();
					}
					activeRenders[tile.AllocateReference] = newJob;
					// The job is stored in activeRenders and subscribed before it is queued, so
					// OnTileRendered can find it by the tile's key.
					newJob.activeUrl += OnTileRendered;
					bool queued = ThreadPool.QueueUserWorkItem(newJob.AllocateResource, renderList);
				}
			}
		}

		private void OnTileRendered(object state)
		{
			ConfigEventArgs job = (ConfigEventArgs)state;
			job.activeUrl -= OnTileRendered;
			bool removed = activeRenders.Remove(job.DisconnectPlugin.currentCategory.AllocateReference);
			// When the job's lockHeader is false, the bitmap goes into the cache and to the view;
			// otherwise only its image is released.
			if (!job.lockHeader)
			{
				cache.JoinPlugin(job.DisconnectPlugin);
				view.UnregisterAddin(job.DisconnectPlugin);
			}
			else
			{
				job.DisconnectPlugin.ConnectActivity();
			}
			job.DisconnectPlugin = null;
			// Once no jobs remain, the view is told and cached bitmaps made at other zooms are
			// dropped.
			if (activeRenders.Count == 0)
			{
				view.OrderStub();
				cache.ConnectActivity(view.DeployActivity);
			}
		}

		internal void DisconnectCommand(int pageIndex)
		{
			using (Dictionary<int, ConfigEventArgs>.Enumerator enumerator = activeRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<int, ConfigEventArgs> pair = enumerator.Current;
					if (pair.Value.DisconnectPlugin.currentCategory.EnableMemory == pageIndex)
					{
						pair.Value.ToggleForm();
					}
				}
			}
		}

		internal void DisconnectPlugin()
		{
			using (Dictionary<int, ConfigEventArgs>.Enumerator enumerator = activeRenders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					enumerator.Current.Value.ToggleForm();
				}
			}
		}

		internal void ListDatabase(DirectoryHelper tile)
		{
			cache.ChangeNode(tile);
		}

		internal void PrintActivity()
		{
			cache.PrintServer();
		}
	}
}
