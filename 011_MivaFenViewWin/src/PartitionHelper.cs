/*
 * Coordinates tile rendering for a view: it checks the tile cache, tracks one background job per
 * tile key and moves finished tiles into the cache. RebuildTextFile looks up a tile and, when it
 * is missing or at another zoom, fetches the page's render list and calls LoadVector. LoadVector
 * pins a new pixel buffer, creates a MemoryManager and queues it on the thread pool.
 * OnTileRendered, posted back through the view's synchronization context, retires the job and
 * caches or releases its tile. When no jobs remain, it notifies the view and purges cache entries
 * at other zooms.
 */
using System.Collections.Generic;

using System.Threading;
using MivaFen.Rendering.Core;

using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
#pragma warning disable 1591
    using MemRenderingTree = Dictionary<int, MemoryManager>;

	class PartitionHelper
	{
        internal PartitionHelper(PdfCoreView page)
		{
            this.view = page;

			this.cache = new AspectTree();
			this.jobs = new MemRenderingTree();
		}

        private PdfCoreView view;

        private AspectTree cache;
		internal AspectTree NavigateDatabase { get { return this.cache; } }

        private MemRenderingTree jobs;

        private IGraphicRendererFactory rendererFactory;
        internal IGraphicRendererFactory SelectLine
        {
            get { return this.rendererFactory; }
            set { this.rendererFactory = value; }
        }

		/// <summary>
		/// Cancels jobs whose key is not in allEses; each cancelled job removes itself later in
		/// OnTileRendered.
		/// </summary>
		internal void DetachProject(System.Collections.Generic.Dictionary<int, ComponentSerializer> allEses)
		{
			for (MemRenderingTree.Enumerator enumerator = jobs.GetEnumerator(); enumerator.MoveNext(); )
			{
				KeyValuePair<int, MemoryManager> keyValue = enumerator.Current;

				if (!allEses.ContainsKey(keyValue.Key))
                {
                    MemoryManager mgr = keyValue.Value;
					mgr.OrderPartition();
                }
			}
		}

		internal ComponentStack RebuildTextFile(ComponentSerializer esTyle, double yJoin)
		{
			return this.RebuildTextFile(esTyle, yJoin, true, true);
		}

		/// <summary>
		/// With onlyHashedCount false this is a plain cache lookup. Otherwise it still returns
		/// whatever the cache gave, which with matchingFormats true may be a tile at another zoom,
		/// and it also queues a render at the view's current zoom.
		/// </summary>
		internal ComponentStack RebuildTextFile(ComponentSerializer esTyle, double yJoin, bool onlyHashedCount, bool matchingFormats)
		{
			ComponentStack cmp = this.cache.NavigateDatabase(esTyle.JoinDialog, yJoin, matchingFormats);

			if (onlyHashedCount)
			{
				if (cmp == null || cmp.firstPath != this.view.JoinOptions)
				{
					// A null render list from the document means no job is queued.
					PdfRenderList rends = this.view.Document.DetachProject(this.view, esTyle.SelectView.syncObject.Page);

					if (rends != null)
						LoadVector(esTyle, rends);
				}
			}
			return cmp;
		}

		internal void LoadVector(ComponentSerializer es, PdfRenderList eses)
		{
			double y = this.view.JoinOptions;
			// The lookup uses matchingFormats true, so a tile at any zoom is found without being
			// evicted; only an exact zoom match skips rendering.
			ComponentStack cmp = this.cache.NavigateDatabase(es.JoinDialog, y, true);
			if (cmp == null || cmp.firstPath != y)
			{
				if (this.jobs.ContainsKey(es.JoinDialog))
				{
                    MemoryManager mgr = this.jobs[es.JoinDialog];
                    // A running job for another zoom is cancelled and dropped from the map, and
                    // its later completion releases its tile because its cancel flag is set.
                    if (mgr.SplitStore.firstPath != y)
                    {
                        mgr.OrderPartition();
                        bool success = this.jobs.Remove(es.JoinDialog);
                    }
				}

				if (!this.jobs.ContainsKey(es.JoinDialog))
				{
					object[] destinationArray = new object[] { this.rendererFactory };
					cmp = new ComponentStack(es);
					// One int per pixel: width times height taken from the serializer's bounds.
					cmp.LoadVector = new int[((es.syncObjectCollection - es.syncObject) * (es.valuesCollection - es.valuesInitialized))];
					cmp.firstPath = y;
					cmp.DetachProject(destinationArray);

                    // Converts the view zoom from 72-unit points to device pixels; MemoryManager
                    // then divides by 100.
                    MemoryManager mgr = new MemoryManager(cmp, y * this.view.Dpi / 72, this.view.SortDomain, this.view.AddComponent);
                    if (this.rendererFactory != null)
                        mgr.AllocateImage = this.rendererFactory.CreateRenderer();

					this.jobs[es.JoinDialog] = mgr;
					// Subscribed before queuing, so the handler is in place when the worker posts
					// completion.
					mgr.captionID += OnTileRendered;

                    bool success = System.Threading.ThreadPool.QueueUserWorkItem(mgr.SelectView, eses);
				}
			}
		}

		private void OnTileRendered(object state)
		{
            MemoryManager mgr = (MemoryManager)state;

            mgr.captionID -= OnTileRendered;

			MemoryManager current;
			// Removed only if the map still holds this manager, so a cancelled job does not remove
			// the job that replaced it.
			if (this.jobs.TryGetValue(mgr.SplitStore.valuesEnabled.JoinDialog, out current) && current == mgr)
				this.jobs.Remove(mgr.SplitStore.valuesEnabled.JoinDialog);

            // An uncancelled tile goes into the cache and to the view; a cancelled one has its
            // bitmap disposed and its pin freed.
            if (!mgr.firstPath)
			{
                this.cache.HideSolution(mgr.SplitStore);
                this.view.IncreaseSolution(mgr.SplitStore);
            }
            else
                mgr.SplitStore.RebuildTextFile();
            mgr.SplitStore = null;
            // Once no jobs remain, the view is notified and cached tiles from other zooms are
            // released.
            if (this.jobs.Count == 0)
            {
                this.view.ViewPane();
                this.cache.RebuildTextFile(this.view.JoinOptions);
            }

        }

		/// <summary>
		/// Cancels every running job for page pageNo; the jobs remove themselves when they
		/// complete.
		/// </summary>
		internal void SortCondition(int pageNo)
		{
			for (MemRenderingTree.Enumerator enumerator = this.jobs.GetEnumerator(); enumerator.MoveNext(); )
			{
				KeyValuePair<int, MemoryManager> keyValue = enumerator.Current;
				if (keyValue.Value.SplitStore.valuesEnabled.DeployMemory == pageNo)
                {
                    MemoryManager mgr = keyValue.Value;
					mgr.OrderPartition();
                }
			}
		}

		internal void SplitStore()
		{
            for (MemRenderingTree.Enumerator enumerator = this.jobs.GetEnumerator(); enumerator.MoveNext(); )
            {
                KeyValuePair<int, MemoryManager> keyValue = enumerator.Current;
                keyValue.Value.OrderPartition();
            }
		}

		/// <summary>
		/// Drops the tile from the cache without releasing its bitmap.
		/// </summary>
		internal void AllocateImage(ComponentSerializer pageJob)
		{

			this.cache.SelectLine(pageJob);
		}

		internal void SplitDomain()
		{
			this.cache.DetachProject();
		}
	}
#pragma warning restore 1591
}
