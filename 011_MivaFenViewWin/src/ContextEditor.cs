/*
 * Runs background rendering of page tiles for a PdfCoreView and caches the finished tiles.
 * Finished ViewTokens are cached in a FunctionProvider keyed by the tile key. One ViewSerializer
 * per tile key is tracked while its render runs. ViewImage returns the cached token and, when it
 * is missing or was made at another zoom than viewer.ChangeReference, fetches the page's render
 * list and calls CleanActivator, which queues a renderer on the thread pool. The renderer posts
 * back into ReduceProcess, which forgets the renderer, caches or discards its token and, once no
 * renderers remain, drops cached tokens made at other zooms.
 */
using System.Collections.Generic;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class ContextEditor
	{
		internal ContextEditor(PdfCoreView viewer)
		{
			this.viewer = viewer;
			this.tokenCache = new FunctionProvider();

			this.renderers = new Dictionary<int, ViewSerializer>();
		}


		internal FunctionProvider SearchAspect
		{
			get { return tokenCache; }
		}


		internal IGraphicRendererFactory HideSymbol
		{
			get { return rendererFactory; }
			set { rendererFactory = value; }
		}


		internal void DetachProcess(Dictionary<int, TreeNodeInvoker> visibleTiles)
		{
			// Only signals cancellation to renderers whose tile key is not in visibleTiles; their
			// entries leave the dictionary later, in ReduceProcess, when each render posts its
			// completion.
			using (Dictionary<int, ViewSerializer>.Enumerator enumerator = renderers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					var item = enumerator.Current;

					if (!visibleTiles.ContainsKey(item.Key))
					{
						item.Value.ResolveNode();
					}
				}
			}
		}


		internal ViewToken ViewImage(TreeNodeInvoker tile, double zoom)
		{
			return ViewImage(tile, zoom, true, true);
		}


		internal ViewToken ViewImage(TreeNodeInvoker tile, double zoom, bool render, bool anyZoom)
		{
			// With anyZoom true a token of any zoom is returned, so an older image can stay on
			// screen while a new one renders; with false a token at another zoom is evicted and
			// null comes back.
			var viewToken = this.tokenCache.SearchAspect(tile.SelectProject, zoom, anyZoom);

			if (render)
			{
				// A new render is needed when nothing is cached or the cached token was made at a
				// different zoom than the viewer's current one.
				if (viewToken == null || viewToken.previousFilter != this.viewer.ChangeReference)
				{
					// The render list is fetched per page; a null list means no render is started
					// and the possibly stale token is still returned.
					var pdfRenderList = this.viewer.Document.DetachProcess(this.viewer, tile.ExitProject.reason.Page);

					if (pdfRenderList != null)
						CleanActivator(tile, pdfRenderList);
				}
			}

			return viewToken;
		}


		internal void CleanActivator(TreeNodeInvoker tile, PdfRenderList renderList)
		{
			var changeZoom = this.viewer.ChangeReference;
			// anyZoom is true here so this lookup never evicts; the zoom test below decides
			// whether to render.
			var viewToken = this.tokenCache.SearchAspect(tile.SelectProject, changeZoom, true);

			if (viewToken == null || viewToken.previousFilter != changeZoom)
			{
				if (renderers.ContainsKey(tile.SelectProject))
				{
					var tileRenderer = renderers[tile.SelectProject];

					// A renderer already running at the current zoom is left alone so the same
					// tile is not queued twice; one at an old zoom is cancelled and forgotten so a
					// new one can take its key.
					if (tileRenderer.UncheckPane.previousFilter != changeZoom)
					{
						tileRenderer.ResolveNode();
						renderers.Remove(tile.SelectProject);
					}
				}

				if (!renderers.ContainsKey(tile.SelectProject))
				{
					object[] renderTileParams = new object[] { rendererFactory };

					viewToken = new ViewToken(tile);
					// One int per cell of the area, (childOutput − reason) × (windowDisposed −
					// categoryLength); for 512 by 300 that is 153600 ints. The same two
					// differences are passed to RenderTile.
					viewToken.CleanActivator = new int[(tile.childOutput - tile.reason) * (tile.windowDisposed - tile.categoryLength)];
					viewToken.previousFilter = changeZoom;
					viewToken.DetachProcess(renderTileParams);

					// The zoom is converted with Dpi/72 and ViewSerializer divides by 100: zoom
					// 100 at 96 dpi gives 133.33, so a scale of about 1.333.
					var tileRenderer = new ViewSerializer(viewToken, changeZoom * this.viewer.Dpi / 72D, this.viewer.IncreaseCommand, this.viewer.ChangeDevice);

					if (rendererFactory != null)
						tileRenderer.AddIcon = rendererFactory.CreateRenderer();

					renderers[tile.SelectProject] = tileRenderer;
					// Subscribing before queuing ensures the completion post cannot arrive before
					// the handler is attached.
					tileRenderer.rootReason += ReduceProcess;
					System.Threading.ThreadPool.QueueUserWorkItem(tileRenderer.ExitProject, renderList);
				}
			}
		}


		/// <summary>
		/// Completion handler, posted by ViewSerializer.ExitProject through the viewer's
		/// synchronization context with the renderer itself as state.
		/// </summary>
		private void ReduceProcess(object state)
		{
			var tileRenderer = (ViewSerializer)state;
			tileRenderer.rootReason -= ReduceProcess;
			ViewSerializer storedRenderer;
			// The entry is removed only if it is still this renderer, because CleanActivator may
			// already have replaced a cancelled renderer with a newer one under the same key.
			if (renderers.TryGetValue(tileRenderer.UncheckPane.lastFilter.SelectProject, out storedRenderer) && storedRenderer == tileRenderer)
				renderers.Remove(tileRenderer.UncheckPane.lastFilter.SelectProject);

			// previousFilter is the renderer's cancel flag: a finished render is cached and handed
			// to the viewer, a cancelled one goes to ViewImage, as FunctionProvider does with
			// every token it drops.
			if (tileRenderer.previousFilter == false)
			{
				tokenCache.SplitRegistry(tileRenderer.UncheckPane);
				this.viewer.DeployDrive(tileRenderer.UncheckPane);
			}
			else
				tileRenderer.UncheckPane.ViewImage();

			tileRenderer.UncheckPane = null;

			// After the last running render completes, the viewer is notified and cached tokens
			// made at other zooms are dropped.
			if (renderers.Count == 0)
			{
				this.viewer.FormatToolbar();
				this.tokenCache.ViewImage(this.viewer.ChangeReference);
			}
		}


		/// <summary>
		/// Cancels every running renderer whose tile lies on the given page index; the dictionary
		/// itself is not changed here.
		/// </summary>
		internal void UncheckFunction(int pageIndex)
		{
			foreach (var tileRendererItem in renderers)
			{
				if (tileRendererItem.Value.UncheckPane.lastFilter.BuildPackage == pageIndex)
				{
					tileRendererItem.Value.ResolveNode();
				}
			}
		}


		/// <summary>
		/// Cancels all running renderers; each removes itself in ReduceProcess when it completes.
		/// </summary>
		internal void UncheckPane()
		{
			using (Dictionary<int, ViewSerializer>.Enumerator enumerator = renderers.GetEnumerator())
			{
				while (enumerator.MoveNext())
					enumerator.Current.Value.ResolveNode();
			}
		}


		/// <summary>
		/// Drops the cached token for the tile without calling ViewImage on it.
		/// </summary>
		internal void AddIcon(TreeNodeInvoker tile)
		{
			tokenCache.HideSymbol(tile);
		}


		internal void CloseDirectory()
		{
			tokenCache.DetachProcess();
		}

		private PdfCoreView viewer;

		/// <summary>
		/// Cache of finished tiles, keyed by TreeNodeInvoker.SelectProject.
		/// </summary>
		private FunctionProvider tokenCache;

		/// <summary>
		/// Renders in flight, keyed like the cache; a key is present from CleanActivator until
		/// ReduceProcess.
		/// </summary>
		private Dictionary<int, ViewSerializer> renderers;

		private IGraphicRendererFactory rendererFactory;
	}
}
