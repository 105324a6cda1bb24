/*
 * Schedules tile rendering on the thread pool and keeps finished tiles in a SelectionTable cache
 * keyed by tile key. Join looks a tile up. If it is missing or was rendered at another zoom than
 * view.SearchComponent, Join fetches the page's render list and calls ListMethod, which allocates
 * a pixel buffer, builds an XmlFileToken work item, records it in pendingTiles and queues it. When
 * the work item posts back, OnTileRendered removes it from pendingTiles and either caches and
 * shows the tile or frees it if it was cancelled. The remaining methods cancel pending work by
 * visibility, by page or all at once, or clear the cache.
 */
using System.Collections.Generic;
using System.Threading;
using System.Drawing.Imaging;
using System.Linq;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class DialogTable
	{
		private PdfCoreView view;
		private SelectionTable tileCache;
		private Dictionary<int, XmlFileToken> pendingTiles;
		private IGraphicRendererFactory rendererFactory;
		internal DialogTable(PdfCoreView view)
		{
			this.view = view;
			tileCache = new SelectionTable();
			pendingTiles = new Dictionary<int, XmlFileToken>();
		}

		internal SelectionTable SortDrive
		{
			get
			{
				return tileCache;
			}
		}

		internal IGraphicRendererFactory ListBitmap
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

		/// <summary>
		/// Cancels pending renders for tiles missing from the visible set; the cancelled items stay
		/// in pendingTiles until their completion callback removes them.
		/// </summary>
		internal void AttachLine(Dictionary<int, TeltanexConverter> visibleTiles)
		{
			foreach (var pair in pendingTiles)
			{
				if (!visibleTiles.ContainsKey(pair.Key))
				{
					pair.Value.BatchBuildContext();
				}
			}
		}

		internal ConnectionContext Join(TeltanexConverter tile, double zoom)
		{
			return Join(tile, zoom, true, true);
		}

		internal ConnectionContext Join(TeltanexConverter tile, double zoom, bool render, bool anyZoom)
		{
			// With anyZoom true the cache returns a tile at any zoom, so an older bitmap can be
			// shown while a fresh one renders; with anyZoom false a mismatched entry is released
			// and dropped.
			ConnectionContext context = tileCache.SortDrive(tile.BatchBuildDeployment, zoom, anyZoom);

			if (render)
			{
				if (context == null || context.childCategory != view.SearchComponent)
				{
					PdfRenderList renderList = view.Document.AttachLine(view, tile.CheckSolution.activePropStore.Page);
					if (renderList != null)
					{
						ListMethod(tile, renderList);
					}
				}
			}

			return context;
		}

		internal void ListMethod(TeltanexConverter tile, PdfRenderList renderList)
		{
			double zoom = view.SearchComponent;
			ConnectionContext context = tileCache.SortDrive(tile.BatchBuildDeployment, zoom, true);
			if (context == null || context.childCategory != zoom)
			{
				// A pending item for this key at another zoom is cancelled and removed, so a new
				// one can be queued; an item at the same zoom is left to finish, so one key is
				// never queued twice for one zoom.
				if (pendingTiles.ContainsKey(tile.BatchBuildDeployment))
				{
					XmlFileToken workItem = pendingTiles[tile.BatchBuildDeployment];
					if (workItem.ProcessTreeNode.childCategory != zoom)
					{
						workItem.BatchBuildContext();
						bool l = pendingTiles.Remove(tile.BatchBuildDeployment);
					}
				}

				if (!pendingTiles.ContainsKey(tile.BatchBuildDeployment))
				{
					object[] parameters = new object[] { rendererFactory };
					context = new ConnectionContext(tile);
					// Buffer size is width times height in ints; for example activePropStore 0,
					// logAvailable 512, currentOptions 0 and categoryID 300 give 512 * 300 =
					// 153,600 ints.
					context.ListMethod = new int[(tile.logAvailable - tile.activePropStore) * (tile.categoryID - tile.currentOptions)];
					context.childCategory = zoom;
					context.AttachLine(parameters);

					// Resolution is zoom times view DPI over 72; XmlFileToken divides it by 100,
					// so zoom 100 at 96 dpi gives 133.3 and a scale of 1.333.
					XmlFileToken workItem = new XmlFileToken(context, zoom * view.Dpi / 72d, view.LoadGroup, view.SortTeltanex);
					if (rendererFactory != null)
					{
						workItem.ExitAssembly = rendererFactory.CreateRenderer();
					}
					pendingTiles[tile.BatchBuildDeployment] = workItem;
					// The handler is attached before queueing so that the posted completion finds
					// it.
					workItem.userDataCache += OnTileRendered;
					bool ab = ThreadPool.QueueUserWorkItem(workItem.ReduceWindow, renderList);
				}
			}


		}

		private void OnTileRendered(object state)
		{
			XmlFileToken workItem = (XmlFileToken) state;
			workItem.userDataCache -= OnTileRendered;
			XmlFileToken current;
			// Removes the entry only while it still maps to this very work item, so a newer item
			// queued for the same key is kept.
			bool r = pendingTiles.TryGetValue(workItem.ProcessTreeNode.childCancel.BatchBuildDeployment, out current) && current == workItem && pendingTiles.Remove(workItem.ProcessTreeNode.childCancel.BatchBuildDeployment);

			// The work item's childCategory is its cancel flag: a finished render is cached and
			// shown, and a cancelled one has its bitmap and pinned buffer released.
			if (!workItem.childCategory)
			{
				tileCache.ExitDialog(workItem.ProcessTreeNode);
				view.PrintImage(workItem.ProcessTreeNode);
			}
			else
			{
				workItem.ProcessTreeNode.Join();
			}

			// Detaches the context, which now belongs to the cache or has been released.
			workItem.ProcessTreeNode = null;

			// Once nothing is pending, the view is told, and cached tiles at any zoom other than
			// the current one are released.
			if (pendingTiles.Count == 0)
			{
				view.ExtractEmulator();
				tileCache.Join(view.SearchComponent);
			}
		}

		/// <summary>
		/// Cancels every pending render whose tile belongs to the given page index.
		/// </summary>
		internal void EditConfig(int pageIndex)
		{
			foreach (var pair in pendingTiles)
			{
				if (pair.Value.ProcessTreeNode.childCancel.CheckAspect == pageIndex)
				{
					pair.Value.BatchBuildContext();
				}
			}
		}

		internal void ProcessTreeNode()
		{
			foreach (var pair in pendingTiles)
			{
				pair.Value.BatchBuildContext();
			}
		}

		internal void ExitAssembly(TeltanexConverter tile)
		{
			tileCache.ListBitmap(tile);
		}

		internal void DeleteQueue()
		{
			tileCache.AttachLine();
		}
	}
}
