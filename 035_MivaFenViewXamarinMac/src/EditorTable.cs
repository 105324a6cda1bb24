/*
 * Schedules tile rendering for a view. Finished tile images live in a FunctionQueue cache and
 * running jobs in activeRenderers, both keyed by the tile key. DeleteView looks a tile up; when no
 * image exists at the view's current scale, it fetches the page render list and starts a
 * background FormStream through UncheckPartition. Each job posts back to UnregisterView, which
 * files or drops its image and, once no jobs remain, notifies the view and purges images of other
 * scales.
 */
using System.Collections.Generic;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;

namespace MivaFen.View.Xamarin.Mac
{
	internal class EditorTable
	{
		private PdfCoreView view;
		private FunctionQueue tileCache;
		private Dictionary<int, FormStream> activeRenderers;
		private IGraphicRendererFactory rendererFactory;

		internal EditorTable(PdfCoreView view)
		{
			this.view = view;

			tileCache = new FunctionQueue();
			activeRenderers = new Dictionary<int, FormStream>();
		}
		internal FunctionQueue ToggleServer
		{
			get
			{
				return tileCache;
			}
		}
		internal IGraphicRendererFactory QuoteDisk
		{
			get
			{
				return rendererFactory;
			}
			set
			{
				this.rendererFactory = value;
			}
		}
		internal void ShowDisk(Dictionary<int, QueueHelper> visibleTiles)
		{
			foreach (KeyValuePair<int, FormStream> item in activeRenderers)
			{
				// A job for a tile that is no longer visible is only cancelled here. It leaves
				// activeRenderers when its completion reaches UnregisterView.
				if (!visibleTiles.ContainsKey(item.Key))
				{
					item.Value.ViewTreeNode();
				}
			}
		}
		internal PageDictionary DeleteView(QueueHelper tile, double scale)
		{
			return DeleteView(tile, scale, true, true);
		}
		internal PageDictionary DeleteView(QueueHelper tile, double scale, bool renderTile, bool cacheLookup)
		{
			// cacheLookup is passed as the ignoreScale flag, so with true any cached image comes
			// back whatever its scale. The result may be null or at an old scale even when a
			// render starts.
			PageDictionary cnvsRect = tileCache.ToggleServer(tile.DisableNetwork, scale, cacheLookup);

			// when full rendering, lookup to check if render list is available
			if (renderTile)
			{
				if (cnvsRect == null || cnvsRect.dataList != view.ChangeFunction)
				{
					PdfRenderList renderList = view.Document.ShowDisk(view, tile.OpenDisk.childSession.Page);

					// A null render list starts nothing, and the caller gets only the cached
					// image.
					if (renderList != null)
					{
						UncheckPartition(tile, renderList);
					}
				}
			}
			return cnvsRect;
		}
		internal void UncheckPartition(QueueHelper tile, PdfRenderList renderList)
		{
			double tileRenderFunction = view.ChangeFunction;

			// when full rendering, lookup only to check for more recent images
			PageDictionary cnvsRect = tileCache.ToggleServer(tile.DisableNetwork, tileRenderFunction, true);

			if (cnvsRect == null || cnvsRect.dataList != tileRenderFunction)
			{
				// if tile exists, but is rendered for old scale, delete it first
				if (activeRenderers.ContainsKey(tile.DisableNetwork))
				{
					FormStream cf = activeRenderers[tile.DisableNetwork];
					if (cf.BatchBuildTemplate.dataList != tileRenderFunction)
					{
						cf.ViewTreeNode();
						activeRenderers.Remove(tile.DisableNetwork);
					}
				}

				// A job already running at this scale is left alone, so repeated requests for one
				// tile start only one job.
				if (!activeRenderers.ContainsKey(tile.DisableNetwork))
				{
					object[] cxtRect = new object[1] { rendererFactory };

					cnvsRect = new PageDictionary(tile);
					// One int per pixel of the tile's extent.
					cnvsRect.UncheckPartition = new int[(tile.colorEnabled - tile.childSession) * (tile.childData - tile.categoryEnabled)];
					cnvsRect.dataList = tileRenderFunction;
					cnvsRect.ShowDisk(cxtRect);

					// FormStream divides this value by 100. For example, ChangeFunction 100 at Dpi
					// 144 gives 200 here and a render scale of 2.
					var b = new FormStream(cnvsRect, tileRenderFunction * view.Dpi / 72d, view.RegisterGroup, view.FreeSelection);
					if (rendererFactory != null)
						b.SelectComponent = rendererFactory.CreateRenderer();
					activeRenderers[tile.DisableNetwork] = b;

					// The handler is attached before the job is queued, so the posted completion
					// reaches UnregisterView.
					b.valuesList += UnregisterView;
					ThreadPool.QueueUserWorkItem(new WaitCallback(b.OpenDisk), renderList);
				}
			}
		}
		private void UnregisterView(object state)
		{
			FormStream cfParam = (FormStream)state;
			cfParam.valuesList -= UnregisterView;

			int tileKey = cfParam.BatchBuildTemplate.messageToken.DisableNetwork;
			FormStream current;
			// A cancelled job may finish after a newer job has taken its key, so the entry is
			// removed only if it still points at this job.
			if (activeRenderers.TryGetValue(tileKey, out current) && ReferenceEquals(current, cfParam))
				activeRenderers.Remove(tileKey);

			// An uncancelled result goes into the cache, which disposes any older image for the
			// key, and the view is told. A cancelled result has its image disposed.
			if (!cfParam.dataList)
			{
				tileCache.DisposeAssistant(cfParam.BatchBuildTemplate);
				view.EnableSolution(cfParam.BatchBuildTemplate);
			}
			else
			{
				cfParam.BatchBuildTemplate.DeleteView();
			}

			cfParam.BatchBuildTemplate = null;

			// When the last job finishes, cached images at any scale other than the current one
			// are disposed.
			if (activeRenderers.Count == 0)
			{
				view.ExitView();
				tileCache.DeleteView(view.ChangeFunction);
			}
		}
		internal void ConnectRegistry(int pageIndex)
		{
			foreach (KeyValuePair<int, FormStream> item in activeRenderers)
			{
				if (item.Value.BatchBuildTemplate.messageToken.CleanOptions == pageIndex)
				{
					item.Value.ViewTreeNode();
				}
			}
		}
		internal void BatchBuildTemplate()
		{
			foreach (FormStream info in activeRenderers.Values)
			{
				info.ViewTreeNode();
			}
		}
		internal void SelectComponent(QueueHelper tile)
		{
			// Removes the cached entry without disposing its image.
			tileCache.QuoteDisk(tile);
		}
		internal void ExitDomain()
		{
			tileCache.ShowDisk();
		}
	}
}
