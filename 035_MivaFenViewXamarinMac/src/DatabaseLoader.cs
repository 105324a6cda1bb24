/*
 * Coordinates tile rendering for a view. It looks tiles up in a zoom-aware cache and starts a
 * background render task for a tile key when the cached data is missing or was made for another
 * zoom. It also cancels tasks for tiles that are no longer needed. Each task runs on the thread
 * pool and posts back through the view's synchronization context to RemoveActivity, which drops
 * the task from the table and then either stores or releases its result. When no tasks remain,
 * RemoveActivity notifies the view and evicts cache entries made at other zoom levels.
 */
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Xamarin.Mac
{
    class DatabaseLoader
    {
        private PdfCoreView view;
        private MemoryContext cache;
        /// <summary>
        /// Running render tasks, at most one per tile key. RemoveActivity, which runs on the view's
        /// context, takes entries out when a task posts back.
        /// </summary>
        private Dictionary<int, WindowService> tasks;
		Rendering.Core.IGraphicRendererFactory rendererFactory;

        internal DatabaseLoader(PdfCoreView view)
        {
			this.view = view;
            cache = new MemoryContext();
            tasks = new Dictionary<int, WindowService>();
        }

        internal MemoryContext RemoveLine
        {
            get
            {
                return cache;
            }
        }

		internal Rendering.Core.IGraphicRendererFactory UnregisterLine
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
        /// Only cancels. Each cancelled task posts back to RemoveActivity, which removes the entry
        /// later, so the table is not changed during this loop.
        /// </summary>
        internal void BatchBuildOutline(Dictionary<int, AspectManager> visibleTiles)
        {
            foreach (KeyValuePair<int, WindowService> valuePair in tasks)
            {
                 if(!visibleTiles.ContainsKey(valuePair.Key))	// no intersection
                {
                    valuePair.Value.ExtractAssistant();
                }
            }
        }
		
        internal PluginSettings IncreasePartition(AspectManager tile, double zoom)
        {
			return IncreasePartition(tile, zoom, true, true);
		}
		
		/// <summary>
		/// Returns whatever the cache holds; with force true, an entry made at another zoom is
		/// still returned. When render is set and that data is missing or stale, it fetches the
		/// page's render list and schedules a new tile render, so the caller may get a stale tile
		/// while a fresh one is being drawn.
		/// </summary>
		internal PluginSettings IncreasePartition(AspectManager tile, double zoom, bool render, bool force)
		{
            PluginSettings DrawData = cache.RemoveLine(tile.RebuildIcon, zoom, force);

            if (render)
            {
            	if ((DrawData == null) || (DrawData.colorHandle != view.SelectView))
				{
					// A null render list means nothing can be drawn yet, so no task is started.
					Rendering.PdfRenderList renderList = view.Document.BatchBuildOutline(view, tile.CleanFile.namesAvailable.Page);
				
					if (renderList != null)
					{
						UnregisterOptions(tile, renderList);
					}
				}
			}

			return DrawData;
        }
		
		internal void UnregisterOptions(AspectManager tile, Rendering.PdfRenderList renderList)
        {
			double zoom = view.SelectView;

            // A forced lookup, so an entry made at an older zoom is kept here rather than
            // released.
            PluginSettings drawData = cache.RemoveLine(tile.RebuildIcon, zoom, true);

            if ((drawData == null) || (drawData.colorHandle != zoom))	// not cached for the current zoom
            {
                if (tasks.ContainsKey(tile.RebuildIcon))	// a task is already running for this tile
                {
                    WindowService wi = tasks[tile.RebuildIcon];

                    // A running task made for another zoom is cancelled and dropped so a task for
                    // the current zoom can start. A task already at the same zoom is left to
                    // finish and no duplicate is queued.
                    if (wi.AddForm.colorHandle != zoom)
                    {
                        wi.ExtractAssistant();
                        tasks.Remove(tile.RebuildIcon);
					}
                }

                if (!tasks.ContainsKey(tile.RebuildIcon))   // no task in execution for current tile
                {
                    object[] arr = new object[] { rendererFactory };

                    drawData = new PluginSettings(tile);
                    // Pixel buffer with one int per pixel of the tile's width times height, taken
                    // from its pixel bounds.
                    drawData.UnregisterOptions = new int[(tile.propStoreToken - tile.namesAvailable) * (tile.optionsPosition - tile.nodeLength)];
                    drawData.colorHandle = zoom;
                    drawData.BatchBuildOutline(arr);

                    // Resolution is zoom times the view's Dpi over 72. For example, zoom 1.5 at 96
                    // dpi gives 200, which WindowService divides by 100 into scale 2.0.
                    WindowService wi = new WindowService(drawData, zoom * view.Dpi / 72, view.FreeSelection, view.DisposeClient);

					if (rendererFactory != null)
					{
						wi.TestLine = rendererFactory.CreateRenderer();
					}

                    tasks[tile.RebuildIcon] = wi;

                    // The handler is attached before queueing, so the completion post cannot
                    // arrive before it is in place.
                    wi.firstLock += RemoveActivity;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(wi.RebuildTreeNode), renderList);
				}
            }
        }
		
        /// <summary>
        /// Runs on the context the task posted to. The ReferenceEquals check removes the table
        /// entry only if the entry still belongs to this task, so a newer task for the same tile is
        /// not dropped.
        /// </summary>
        private void RemoveActivity(object state)
        {
            WindowService wi = (WindowService)state;

            wi.firstLock -= RemoveActivity;
            WindowService current;
            bool xx = tasks.TryGetValue(wi.AddForm.activeWrapper.RebuildIcon, out current)
                && ReferenceEquals(current, wi)
                && tasks.Remove(wi.AddForm.activeWrapper.RebuildIcon);

            // A task that was not cancelled hands its data to the cache and the view. A cancelled
            // task has IncreasePartition called on its data, the same call the cache makes on
            // entries it drops.
            if (!wi.colorHandle)
            {
                cache.ProcessTeltanex(wi.AddForm);
                view.UncheckMenu(wi.AddForm);	// store the rendered tile in the cache
            }
            else
            {
                wi.AddForm.IncreasePartition();
            }

            wi.AddForm = null;

            if (tasks.Count == 0)   // last task in list
            {
                view.JoinStore();

                cache.IncreasePartition(view.SelectView);
            }
        }

        /// <summary>
        /// Cancels every running task whose tile belongs to the given page index. Their entries are
        /// removed when each task posts back.
        /// </summary>
        internal void CloseDockingPane(int pageIndex)
        {
            foreach (var valuePair in tasks)
            {
                if (valuePair.Value.AddForm.activeWrapper.ShowReference == pageIndex)
                {
                    valuePair.Value.ExtractAssistant();
                }
            }
        }

        /// <summary>
        /// Cancels every running task; each entry leaves the table when its task posts back.
        /// </summary>
        internal void AddForm()
        {
            foreach (var valuePair in tasks)
            {
                valuePair.Value.ExtractAssistant();
            }
        }

        internal void TestLine(AspectManager tile)
        {
            cache.UnregisterLine(tile);
        }

        internal void RebuildDatabase()
        {
            cache.BatchBuildOutline();
        }
    }
}
