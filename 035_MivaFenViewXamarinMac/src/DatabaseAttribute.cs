/*
 * Schedules background rendering of PDF tiles and collects the finished images. SaveAddin returns
 * what the cache holds and, when that is missing or was rendered for other ticks, fetches the
 * page's render list and starts a worker through RegisterNetwork. Each worker runs on the thread
 * pool, is keyed by tile id in tileWorkers, and reports back through SearchRegistry on the owner's
 * synchronization context. Cancelling only flags a worker, and its map entry is normally removed
 * when its callback arrives.
 */
using CoreAnimation;
using CoreGraphics;

using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.Collections.Generic;
using System.Threading;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DatabaseAttribute
	{
		internal DatabaseAttribute(PdfCoreView owner)
		{
			this.owner = owner;
			InnerCache = new NodeStack();
			tileWorkers = new Dictionary<int, DatabaseScope>();
		}

		#region also internal

		internal NodeStack NavigateStub 
		{ 
			get 
			{ 
				return InnerCache; 
			}
		}

		internal IGraphicRendererFactory RebuildVector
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
		/// Cancels every worker whose tile id is absent from tiles; the entries stay in tileWorkers
		/// until each worker's callback removes them, so the loop never changes the dictionary it
		/// walks.
		/// </summary>
		internal void SaveDrive(Dictionary<int, OptionsSite> tiles)
		{
			foreach(KeyValuePair<int, DatabaseScope> data in tileWorkers)
			{
				//cancel processing due to tile will be removed.
				if(!tiles.ContainsKey(data.Key))
				{
                    data.Value.ResolveRegistry();
				}
			}
		}

		#endregion

		#region also private

		PdfCoreView owner;

		NodeStack InnerCache;

		Dictionary<int, DatabaseScope> tileWorkers;
        private IGraphicRendererFactory rendererFactory;

		#region methods

        internal ActivityInvoker SaveAddin(OptionsSite tileInfo, double ticks)
        {
            return SaveAddin(tileInfo, ticks, true, true);
        }

        /// <summary>
        /// Returns at once with the cached image, which may be null or rendered for older ticks; a
        /// fresh render, when started, arrives later through SearchRegistry.
        /// </summary>
        internal ActivityInvoker SaveAddin(OptionsSite tileInfo, double ticks, bool loadVisualPage, bool checkEncoding)
        {
            ActivityInvoker image = null;

            image = InnerCache.NavigateStub(tileInfo.SortDisk, ticks, checkEncoding);

            if (loadVisualPage)
            {
                if (image == null || image.lineMap != owner.LoadDialog)
                {
                    PdfRenderList renderers = owner.Document.SaveDrive(owner, tileInfo.SplitToolbar.syncObjectEnabled.Page);
                    if (renderers != null)
                    {
                        RegisterNetwork(tileInfo, renderers);
                    }
                }
            }

            return image;
        }

        internal void RegisterNetwork(OptionsSite tileInfo, PdfRenderList renderers)
        {
            double ticks = owner.LoadDialog;
            ActivityInvoker image = InnerCache.NavigateStub(tileInfo.SortDisk, ticks, true);

            if (image == null || image.lineMap != ticks)
            {
                if (tileWorkers.ContainsKey(tileInfo.SortDisk))
                {
                    DatabaseScope tileWorker = tileWorkers[tileInfo.SortDisk];
                    //imageWorker is worker for same tile but for another ticks
                    if (tileWorker.PublishCommand.lineMap != ticks)
                    {
                        //cancel rendering
                        tileWorker.ResolveRegistry();

                        // Removing the key at once lets a new worker start for these ticks; the
                        // cancelled worker's callback later finds a different entry and leaves it
                        // alone.
                        tileWorkers.Remove(tileInfo.SortDisk);
                    }
                }

                if (!tileWorkers.ContainsKey(tileInfo.SortDisk))
                {
                    // The renderer factory doubles as the alpha flag: when it is non-null,
                    // ActivityInvoker writes alpha last.
                    object[] options = { rendererFactory };
                    image = new ActivityInvoker(tileInfo);
                    image.RegisterNetwork = new int[(tileInfo.dataAvailable - tileInfo.syncObjectEnabled) * (tileInfo.idID - tileInfo.colorList)];
                    image.lineMap = ticks;
                    image.SaveDrive(options);

                    // Ticks are scaled by Dpi over 72 and DatabaseScope divides by 100, so ticks
                    // 100 at Dpi 144 gives 200 here and a factor of 2 there.
                    DatabaseScope tileWorker = new DatabaseScope(image, ticks * owner.Dpi / 72, owner.SearchView, owner.SaveServer);
                    if (rendererFactory != null)
                    {
                        tileWorker.RegisterDatabase = rendererFactory.CreateRenderer();
                    }
                    tileWorkers[tileInfo.SortDisk] = tileWorker;
                    tileWorker.uriAvailable += new SendOrPostCallback(SearchRegistry);

                    bool ignore = ThreadPool.QueueUserWorkItem(new WaitCallback(tileWorker.SplitToolbar), renderers);
                }
            }
        }

        private void SearchRegistry(object state)
        {
            DatabaseScope tileWorker = (DatabaseScope)state;
            tileWorker.uriAvailable -= new SendOrPostCallback(SearchRegistry);
            int tileId = tileWorker.PublishCommand.messageList.SortDisk;
            DatabaseScope current;
            // Removes the map entry only if it still refers to this worker, so a newer worker for
            // the same tile is kept.
            bool ignore = tileWorkers.TryGetValue(tileId, out current) && current == tileWorker && tileWorkers.Remove(tileId);

            if (!tileWorker.lineMap)
            {
                InnerCache.CheckResource(tileWorker.PublishCommand);
                owner.CloseOutline(tileWorker.PublishCommand);
            }
            else
            {
                //cancel rendering.
                tileWorker.PublishCommand.SaveAddin();
            }

            // kill image worker
            tileWorker.PublishCommand = null;

            // When the last worker finishes, the owner's SearchToolbox is called and the cache
            // gets the current ticks through SaveAddin.
            if (tileWorkers.Count == 0)
            {
                owner.SearchToolbox();
                InnerCache.SaveAddin(owner.LoadDialog);
            }
        }

        /// <summary>
        /// The argument is compared with each tile's page index, not its tile id, so all workers
        /// for that page are cancelled.
        /// </summary>
        internal void FindMenu(int tileId)
		{
			foreach(KeyValuePair<int, DatabaseScope> data in tileWorkers)
			{
				if(data.Value.PublishCommand.messageList.ClearPage == tileId)
				{
					//cancel processing due to tile will be removed.
                    data.Value.ResolveRegistry();
				}
			}
		}

        internal void PublishCommand()
        {
            foreach (KeyValuePair<int, DatabaseScope> data in tileWorkers)
            {
                data.Value.ResolveRegistry();
            }
        }

		internal void RegisterDatabase(OptionsSite tileInfo)
		{
			InnerCache.RebuildVector(tileInfo);
		}

		internal void FindLine()
		{
			InnerCache.SaveDrive();
		} 

		#endregion

		#endregion

	}
}
