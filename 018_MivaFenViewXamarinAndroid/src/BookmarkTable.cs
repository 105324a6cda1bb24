/*
 * Manages bitmaps for the tiles of one view. Tiles are looked up in a ProjectQueue cache by tile
 * id. A tile that is missing, or was drawn at another zoom, gets a DiskHelper that is queued on
 * the thread pool and recorded in pendingRenderers under the same id. When a renderer finishes,
 * BuildNetwork runs through the view's SynchronizationContext: it drops the pending entry and then
 * caches or disposes the bitmap. Once nothing is pending, it notifies the view and evicts cached
 * tiles of other zooms. The cancel methods only flag renderers, and entries leave pendingRenderers
 * in BuildNetwork or AttachSolution.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Android
{
	internal class BookmarkTable
	{
		private PdfCoreView view;
		private ProjectQueue tileCache;
		/// <summary>
		/// Holds at most one in-flight renderer per tile id. An entry stays until its completion
		/// callback runs or until it is replaced for a new zoom.
		/// </summary>
		private Dictionary<int, DiskHelper> pendingRenderers;
		private IGraphicRendererFactory rendererFactory;

		internal BookmarkTable(PdfCoreView view)
		{
			this.view = view;
			this.tileCache = new ProjectQueue();
			this.pendingRenderers = new Dictionary<int, DiskHelper>();
		}

		internal ProjectQueue PrintQueue
		{
			get
			{
				return tileCache;
			}
		}

		internal IGraphicRendererFactory DeletePlugin
		{
			get { return rendererFactory; }
			set { rendererFactory = value; }
		}

		/// <summary>
		/// Cancels renderers whose tile id is not among the visible tiles. They stay in the
		/// dictionary until their callback removes them, so this loop does not modify the
		/// dictionary while enumerating it.
		/// </summary>
		internal void CheckPartition(Dictionary<int, OptionsConverter> visibleTiles)
		{
			foreach (KeyValuePair<int, DiskHelper> pair in this.pendingRenderers)
			{
				if (!visibleTiles.ContainsKey(pair.Key))
				{
					pair.Value.TestDomain();
				}
			}
		}

		internal PartitionService EditDrive(OptionsConverter tile, double zoom)
		{
			return EditDrive(tile, zoom, true, true);
		}

		/// <summary>
		/// With ignoreZoom true, a cached bitmap of any zoom is returned so something can be drawn
		/// at once. It still counts as stale when its zoom differs from view.FormatCommand, which
		/// starts a fresh render. That render starts only if the document returns a non-null render
		/// list for the tile's page.
		/// </summary>
		internal PartitionService EditDrive(OptionsConverter tile, double zoom, bool startRendering, bool ignoreZoom)
		{
			PartitionService tileBitmap = this.tileCache.PrintQueue(tile.UpdateDirectory, zoom, ignoreZoom);

			if (startRendering)
			{
				if (tileBitmap == null || tileBitmap.timerDisposed != this.view.FormatCommand)
				{
					PdfRenderList renderList = this.view.Document.CheckPartition(this.view, tile.NavigatePane.parentKeywords.Page);

					if (renderList != null)
					{
						AttachSolution(tile, renderList);
					}
				}
			}

			return tileBitmap;
		}

		internal void AttachSolution(OptionsConverter tile, PdfRenderList renderList)
		{
			// The zoom level the new bitmap is tagged with. It is compared later against cached
			// tiles and in-flight renderers.
			double level = this.view.FormatCommand;

			PartitionService tileBitmap = this.tileCache.PrintQueue(tile.UpdateDirectory, level, true);

			// Example: a tile cached at 1.0 while the level is 2.0 passes this test and is
			// rendered again.
			if (tileBitmap == null || tileBitmap.timerDisposed != level)
			{
				if (pendingRenderers.ContainsKey(tile.UpdateDirectory))
				{
					DiskHelper c = pendingRenderers[tile.UpdateDirectory];

					// A pending renderer for the same tile at an older zoom is cancelled and
					// forgotten so a new one can start. One at the current zoom is left to finish,
					// so the work is not duplicated.
					if (c.NavigateMenu.timerDisposed != level)
					{
						c.TestDomain();
						pendingRenderers.Remove(tile.UpdateDirectory);
					}
				}

				if (!pendingRenderers.ContainsKey(tile.UpdateDirectory))
				{
					tileBitmap = new PartitionService(tile);
					// The pixel buffer is the tile's width times its height, so a 256×256 tile
					// gets 65536 ints.
					tileBitmap.AttachSolution = new int[(tile.nextManager - tile.parentKeywords) * (tile.childGenerator - tile.reasonDisposed)];
					tileBitmap.timerDisposed = level;
					// A non-null factory makes the bitmap swap its red and blue channels when it
					// is built.
					tileBitmap.CheckPartition(new object[] { rendererFactory });

					// Example: level 100 at 144 dpi passes 200 here, and DiskHelper divides that
					// by 100 into a scale of 2.0.
					DiskHelper renderer = new DiskHelper(tileBitmap, level * this.view.Dpi / 72, this.view.ExtractControl, this.view.EnablePath);

					if (rendererFactory != null)
					{
						renderer.DisableDomain = rendererFactory.CreateRenderer();
					}

					pendingRenderers[tile.UpdateDirectory] = renderer;

					// The callback is subscribed before the work item is queued, so it is in place
					// before the worker can post it.
					renderer.versionHandle += BuildNetwork;
					System.Threading.ThreadPool.QueueUserWorkItem(renderer.NavigatePane, renderList);
				}
			}
		}

		private void BuildNetwork(object state)
		{
			DiskHelper renderer = (DiskHelper)state;
			// Unsubscribes so that a later reuse of the renderer cannot call this handler twice.
			renderer.versionHandle -= BuildNetwork;

			DiskHelper current;
			// Removes the pending entry only if it is still this renderer. A newer renderer
			// started for the same tile after a zoom change must stay.
			if (pendingRenderers.TryGetValue(renderer.NavigateMenu.activeWindow.UpdateDirectory, out current) && object.ReferenceEquals(current, renderer))
			{
				pendingRenderers.Remove(renderer.NavigateMenu.activeWindow.UpdateDirectory);
			}

			// The bitmap of a cancelled renderer is disposed instead of cached.
			if (!renderer.timerDisposed)
			{
				tileCache.RegisterNetwork(renderer.NavigateMenu);
				this.view.DisableTreeNode(renderer.NavigateMenu);
			}
			else
			{
				renderer.NavigateMenu.EditDrive();
			}

			renderer.NavigateMenu = null;

			// When the last pending render completes, the view is told, and cache entries tagged
			// with other zooms are evicted.
			if (pendingRenderers.Count == 0)
			{
				this.view.AllocateDatabase();
				tileCache.EditDrive(this.view.FormatCommand);
			}
		}

		/// <summary>
		/// Cancels every pending renderer whose tile belongs to the given page index.
		/// </summary>
		internal void AllocateBuilder(int pageIndex)
		{
			foreach (KeyValuePair<int, DiskHelper> pair in pendingRenderers)
			{
				if (pair.Value.NavigateMenu.activeWindow.RegisterOptions == pageIndex)
				{
					pair.Value.TestDomain();
				}
			}
		}

		internal void NavigateMenu()
		{
			foreach (KeyValuePair<int, DiskHelper> pair in pendingRenderers)
			{
				pair.Value.TestDomain();
			}
		}

		internal void DisableDomain(OptionsConverter tile)
		{
			tileCache.DeletePlugin(tile);
		}

		internal void BatchBuildPlugin()
		{
			tileCache.CheckPartition();
		}
	}
}
