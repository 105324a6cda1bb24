/*
 * Coordinates background tile rendering for a view. It owns a PageType tile cache and a map of
 * running MenuSet tasks keyed by tile sort id. OrderBuilder returns a cached tile and, if there is
 * none or its zoom differs from the view's, fetches the page's render list and calls
 * DeleteProcess. DeleteProcess cancels a task at another zoom for the same id and queues a new one
 * on the thread pool. ToggleNode handles each task's callback, then notifies the view and purges
 * tiles at other zooms once no task remains.
 */
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
	/// Provides background image tile rendering methods.
	/// </summary>
	internal class PathAttribute
	{
		PdfCoreView m_pdfView;
		PageType m_tileCache;
		/// <summary>
		/// At most one task per sort id; entries are added in DeleteProcess and removed in
		/// DeleteProcess or ToggleNode.
		/// </summary>
		Dictionary<int, MenuSet> m_tileRenderTasks;

		IGraphicRendererFactory m_renderFactory;

		internal PathAttribute(PdfCoreView pdfView)
		{
			m_pdfView = pdfView;
			m_tileCache = new PageType();
			m_tileRenderTasks = new Dictionary<int, MenuSet>();
		}

		/// <summary>
		/// Gets TileCache.
		/// </summary>
		internal PageType RebuildRegistry
		{
			get
			{
				return m_tileCache;
			}
		}

		/// <summary>
		/// Gets and sets the graphic renderer factory.
		/// </summary>
		internal IGraphicRendererFactory RemoveEditor
		{
			get
			{
				return m_renderFactory;
			}
			set
			{
				m_renderFactory = value;
			}
		}

		/// <summary>
		/// Cancel all render tasks for tiles that is not visible anymore.
		/// </summary>
		/// <param name="tileArgs">Visible tiles.</param>
		internal void ReplaceDockingPane(Dictionary<int, ActivatorOptions> tileArgs)
		{
			using(Dictionary<int, MenuSet>.Enumerator enumerator = m_tileRenderTasks.GetEnumerator())
			{
				while(enumerator.MoveNext())
				{
					KeyValuePair<int, MenuSet> current = enumerator.Current;
					// Tasks for tiles no longer visible are canceled but stay in the map until
					// their callback arrives.
					if(!tileArgs.ContainsKey(current.Key))
					{
						current.Value.SortToolbar();
					}
				}
			}
		}

		internal TextFileEventArgs OrderBuilder(ActivatorOptions options, double zoom)
		{
			// By default rendering starts and any zoom is accepted, so a caller can show a tile at
			// the old zoom while a fresh one renders.
			return OrderBuilder(options, zoom, true, true);
		}

		internal TextFileEventArgs OrderBuilder(ActivatorOptions options, double zoom, bool startRendering, bool ignoreZoom)
		{
			// With ignoreZoom false, PageType disposes and drops a tile at another zoom, so null
			// comes back.
			TextFileEventArgs imageTile = m_tileCache.RebuildRegistry(options.PublishVector, zoom, ignoreZoom);
			if(startRendering)
			{
				// nextOptions holds the zoom the tile was rendered at; RebuildPath is the view's
				// current zoom.
				if(imageTile == null || imageTile.nextOptions != m_pdfView.RebuildPath)
				{
					PdfRenderList renderList = m_pdfView.Document.ReplaceDockingPane(m_pdfView, options.ListTemplate.nextVariable.Page);
					// With no render list nothing is queued, and the cached tile, possibly at an
					// old zoom, is still returned.
					if(renderList != null)
					{
						DeleteProcess(options, renderList);
					}
				}
			}
			return imageTile;
		}

		internal void DeleteProcess(ActivatorOptions options, PdfRenderList renderList)
		{
			double zoom = m_pdfView.RebuildPath;
			// ignoreZoom is true so this lookup never evicts the cached tile.
			TextFileEventArgs imageTile = m_tileCache.RebuildRegistry(options.PublishVector, zoom, true);
			if(imageTile == null || imageTile.nextOptions != zoom)
			{
				if(m_tileRenderTasks.ContainsKey(options.PublishVector))
				{
					MenuSet imageRenderer = m_tileRenderTasks[options.PublishVector];
					// A running task at the current zoom is kept; only one at another zoom is
					// canceled and removed so a new one can start.
					if(imageRenderer.DeleteOptions.nextOptions != zoom)
					{
						imageRenderer.SortToolbar();
						bool flag = m_tileRenderTasks.Remove(options.PublishVector);
					}
				}

				if(!m_tileRenderTasks.ContainsKey(options.PublishVector))
				{
					object[] tagObject = new object[]{ m_renderFactory };
					imageTile = new TextFileEventArgs(options);
					// One int per pixel: a tile 100 wide and 50 high gets 5000 entries.
					imageTile.DeleteProcess = new int[(options.lineToken - options.nextVariable)*(options.parentOutput - options.captionID)];
					imageTile.nextOptions = zoom;
					// The tile is marked as containing transparency exactly when a renderer
					// factory is set.
					imageTile.ReplaceDockingPane(tagObject);

					// Zoom 100 on a 144 dpi view gives 200, which MenuSet turns into a scale of
					// 2.0.
					MenuSet imageRenderer = new MenuSet(imageTile, zoom*m_pdfView.Dpi/72, m_pdfView.IncreaseDomain, m_pdfView.ClearOptions);
					if(m_renderFactory != null)
						imageRenderer.LoadDevice = m_renderFactory.CreateRenderer();

					m_tileRenderTasks[options.PublishVector] = imageRenderer;
					// The callback is attached before queueing so it is in place when the worker
					// posts.
					imageRenderer.rootMessage += new SendOrPostCallback(ToggleNode);
					bool flag = ThreadPool.QueueUserWorkItem(new WaitCallback(imageRenderer.ListTemplate), renderList);
				}
			}
		}

		void ToggleNode(object owner)
		{
			MenuSet imageRenderer = (MenuSet)owner;
			imageRenderer.rootMessage -= new SendOrPostCallback(ToggleNode);
			int taskKey = imageRenderer.DeleteOptions.addressDisposed.PublishVector;
			MenuSet registered;
			// The map entry is removed only if it is this exact renderer, so a replacement
			// registered after a cancel is not lost.
			bool flag = m_tileRenderTasks.TryGetValue(taskKey, out registered) && ReferenceEquals(registered, imageRenderer) && m_tileRenderTasks.Remove(taskKey);
			// Finished tiles are cached and passed to the view; canceled ones have their image
			// disposed instead.
			if(!imageRenderer.nextOptions)
			{
				m_tileCache.PrintBookmark(imageRenderer.DeleteOptions);
				m_pdfView.FreeClient(imageRenderer.DeleteOptions);
			}
			else
			{
				imageRenderer.DeleteOptions.OrderBuilder();
			}

			imageRenderer.DeleteOptions = null;
			// When the last task completes, the view is notified and tiles at zooms other than the
			// current one are evicted.
			if(m_tileRenderTasks.Count == 0)
			{
				m_pdfView.ListEmulator();
				m_tileCache.OrderBuilder(m_pdfView.RebuildPath);
			}
		}

		/// <summary>
		/// Cancel all render tasks for tiles of specified page.
		/// </summary>
		/// <param name="index">Page index.</param>
		internal void QuoteBookmark(int index)
		{
			// SortToolbar does not touch this dictionary, so iterating while canceling is allowed.
			using(Dictionary<int, MenuSet>.Enumerator enumerator = m_tileRenderTasks.GetEnumerator())
			{
				while(enumerator.MoveNext())
				{
					KeyValuePair<int, MenuSet> current = enumerator.Current;
					// ListTeltanex is the tile's page index.
					if (current.Value.DeleteOptions.addressDisposed.ListTeltanex == index)
					{
						current.Value.SortToolbar();
					}					
				}
			}		
		}

		internal void EditDomain()
		{
			using(Dictionary<int, MenuSet>.Enumerator enumerator = m_tileRenderTasks.GetEnumerator())
			{
				while(enumerator.MoveNext())
				{
					KeyValuePair<int, MenuSet> current = enumerator.Current;
					// Every task is canceled; each one leaves the map when its callback reaches
					// ToggleNode.
					current.Value.SortToolbar();
				}
			}
		}

		internal void DeleteOptions(ActivatorOptions options)
		{
			m_tileCache.RemoveEditor(options);
		}

		internal void LoadDevice()
		{
			m_tileCache.ReplaceDockingPane();
		}
	}
}
