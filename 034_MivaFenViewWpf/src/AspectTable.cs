/*
 * Manages background rendering of page tiles for a PdfCoreView. It uses a MenuItemService cache of
 * finished tile streams and a dictionary of running TemplateResolver tasks keyed by each tile's
 * FreeContext. BuildToolbar returns whatever the cache holds, and when that is missing or was made
 * at another zoom it fetches the page's render list and hands it to IncreaseConfig, which queues a
 * task on the thread pool. The LoadSolution handler unregisters a finished task and either caches
 * its stream and passes it to the view or calls the stream's IncreaseConfig. SelectOptions,
 * FormatDrive and ChangeDomain disable tasks by visibility, by page or all at once.
 */
namespace MivaFen.View.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;

	internal class AspectTable
	{
		#region [.fields.]

		private PdfCoreView view;
		private MenuItemService cache;
		private Dictionary<int, TemplateResolver> tasks;
		private IGraphicRendererFactory rendererFactory;

		#endregion

		#region [.ctor().]

		internal AspectTable(PdfCoreView view)
		{
			this.view = view;
			cache = new MenuItemService();
			tasks = new Dictionary<int, TemplateResolver>();
		}

		#endregion

		#region [.properties.]

		internal MenuItemService ChangeOutline
		{
			get
			{
				return cache;
			}
		}

		internal IGraphicRendererFactory QuoteXmlFile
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

		#endregion

		#region [.methods.]

		internal void SelectOptions(Dictionary<int, DeviceInfo> visibleTiles)
		{
			foreach(KeyValuePair<int, TemplateResolver> pair in tasks)
			{
				// Tasks are only disabled here; they leave the dictionary in LoadSolution.
				if(visibleTiles.ContainsKey(pair.Key) == false)
				{
					pair.Value.DisablePage();
				}
			}
		}

		internal MemoryStream BuildToolbar(DeviceInfo tile, double zoom)
		{
			return BuildToolbar(tile, zoom, true, true);
		}

		internal MemoryStream BuildToolbar(DeviceInfo tile, double zoom, bool render, bool option)
		{
			MemoryStream memoryStream = cache.ChangeOutline(tile.FreeContext, zoom, option);

			if(render == true)
			{
				// A null stream, or one made at another zoom, triggers a re-render, but that same
				// stream is still returned.
				if(memoryStream == null || memoryStream.variableLength != view.DeployBookmark)
				{
					PdfRenderList renderList = view.Document.SelectOptions(view, tile.ExitResource.sessionEnabled.Page);

					if(renderList != null)
					{
						IncreaseConfig(tile, renderList);
					}
				}
			}

			return memoryStream;
		}

		internal void IncreaseConfig(DeviceInfo tile, PdfRenderList renderList)
		{
			double zoom = view.DeployBookmark;
			MemoryStream memoryStream = cache.ChangeOutline(tile.FreeContext, zoom, true);

			if(memoryStream == null || memoryStream.variableLength != zoom)
			{
				if(tasks.ContainsKey(tile.FreeContext) == true)
				{
					TemplateResolver simpleRendererTask = tasks[tile.FreeContext];

					// A running task at the current zoom is kept, so the tile isn't rendered
					// twice; one at another zoom is disabled and dropped.
					if(simpleRendererTask.ChangeDomain.variableLength != zoom)
					{
						simpleRendererTask.DisablePage();
						tasks.Remove(tile.FreeContext);
					}
				}

				if(tasks.ContainsKey(tile.FreeContext) == false)
				{
					Object[] objects = new Object[] {rendererFactory};
					memoryStream = new MemoryStream(tile);
					// The buffer length is the product of the extents lineID − sessionEnabled and
					// rootUri − logCollection, so 512 × 300 gives 153,600 ints.
					memoryStream.LoadSolution = new int[(tile.lineID - tile.sessionEnabled) * (tile.rootUri - tile.logCollection)];
					memoryStream.variableLength = zoom;
					memoryStream.BuildToolbar(objects);

					// The scale is zoom times Dpi over 72 points per inch, so zoom 1.0 at 96 dpi
					// gives about 1.333.
					TemplateResolver simpleRendererTask = new TemplateResolver(memoryStream, zoom * view.Dpi / 72, view.LoadDatabase, view.LoadResource);

					if(rendererFactory != null)
					{
						simpleRendererTask.FindSymbol = rendererFactory.CreateRenderer();
					}

					tasks[tile.FreeContext] = simpleRendererTask;
					// The completion handler is attached before the work item is queued.
					simpleRendererTask.firstUrl += (LoadSolution);
					ThreadPool.QueueUserWorkItem(simpleRendererTask.ExitResource, renderList);
				}
			}
		}

		private void LoadSolution(object state)
		{
			TemplateResolver simpleRendererTask = (TemplateResolver)state;
			simpleRendererTask.firstUrl -= (LoadSolution);
			TemplateResolver registeredTask;
			// Only the task still registered under the key is removed, since a newer task at
			// another zoom may have replaced it.
			if(tasks.TryGetValue(simpleRendererTask.ChangeDomain.nextFilter.FreeContext, out registeredTask) && ReferenceEquals(registeredTask, simpleRendererTask))
			{
				tasks.Remove(simpleRendererTask.ChangeDomain.nextFilter.FreeContext);
			}

			if(simpleRendererTask.variableLength == false)
			{
				cache.CleanFunction(simpleRendererTask.ChangeDomain);
				view.LoadVector(simpleRendererTask.ChangeDomain);
			}
			else
			{
				simpleRendererTask.ChangeDomain.IncreaseConfig();
			}

			simpleRendererTask.ChangeDomain = null;

			// Once the last task has finished, the view's queue is cleared and the cache is
			// updated for the current zoom.
			if(tasks.Count == 0)
			{
				view.ClearQueue();
				cache.BuildToolbar(view.DeployBookmark);
			}
		}

		internal void FormatDrive(int pageIndex)
		{
			foreach(KeyValuePair<int, TemplateResolver> pair in tasks)
			{
				if(pair.Value.ChangeDomain.nextFilter.ReduceBookmark == pageIndex)
				{
					pair.Value.DisablePage();
				}
			}
		}

		internal void ChangeDomain()
		{
			foreach(KeyValuePair<int, TemplateResolver> pair in tasks)
			{
				pair.Value.DisablePage();
			}
		}

		internal void FindSymbol(DeviceInfo tile)
		{
			cache.QuoteXmlFile(tile);
		}

		internal void ChangeTreeNode()
		{
			cache.SelectOptions();
		}

		#endregion
	}
}
