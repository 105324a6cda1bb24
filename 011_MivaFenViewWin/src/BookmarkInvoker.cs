/*
 * Schedules background rendering of page tiles and collects the results. ViewAssistant returns the
 * cached model; if that model is missing or was made at another scale, OpenDialog queues one
 * DiskLayout job per tile key on the thread pool. OnTileRendered is posted back through the view's
 * synchronization context. It removes each job from pendingTiles and caches the job's model unless
 * the job was cancelled. The cancel methods only set a flag.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.View.Win {
	class BookmarkInvoker {
		PdfCoreView view;
		MemorySerializer cache;
		Dictionary<int, DiskLayout> pendingTiles;
		IGraphicRendererFactory rendererFactory;
		internal BookmarkInvoker(PdfCoreView view) {
			this.view = view;
			cache = new MemorySerializer();
			pendingTiles = new Dictionary<int, DiskLayout>();
		}
		internal MemorySerializer AddSolution {
			get { return cache; }
		}
		internal IGraphicRendererFactory UncheckAddin {
			get { return rendererFactory; }
			set { rendererFactory = value; }
		}
		/// <summary>
		/// Flags jobs for tiles that are no longer visible. OnTileRendered removes them later,
		/// because removing entries during enumeration would throw.
		/// </summary>
		internal void ExtractFile(Dictionary<int, MenuSerializer> visibleTiles) {
			foreach(var el in pendingTiles)
				if(!visibleTiles.ContainsKey(el.Key)) el.Value.ToggleVector();
		}
		internal DomainStack ViewAssistant(MenuSerializer tile, double zoom) { return ViewAssistant(tile, zoom, true, true); }
		internal DomainStack ViewAssistant(MenuSerializer tile, double zoom, bool startRendering, bool lookupFlag) {
			var model = this.cache.AddSolution(tile.TestTeltanex, zoom, lookupFlag);
			if(startRendering) if(model == null || model.syncObjectCount != this.view.UncheckDevice) {
					var lst = this.view.Document.ExtractFile(this.view, tile.ProcessConnection.pathHandle.Page);
					if(lst != null) OpenDialog(tile, lst);
				}
			return model;
		}
		internal void OpenDialog(MenuSerializer tile, PdfRenderList renderList) {
			var scl = this.view.UncheckDevice;
			var model = this.cache.AddSolution(tile.TestTeltanex, scl, true);
			// A job still running at a stale scale is cancelled and dropped, while one at the
			// current scale is left to finish.
			if(model == null || model.syncObjectCount != scl) {
				if(pendingTiles.ContainsKey(tile.TestTeltanex)) { var bh = pendingTiles[tile.TestTeltanex];
					if(bh.DeployAspect.syncObjectCount != scl) { bh.ToggleVector(); pendingTiles.Remove(tile.TestTeltanex); }
				}
				if(!pendingTiles.ContainsKey(tile.TestTeltanex)) {
					object[] args = new object[] { this.rendererFactory };
					model = new DomainStack(tile);
					// The buffer holds one int per cell of the tile's extent, so 256 by 256 gives
					// 65,536.
					model.OpenDialog = new int[(tile.lastData - tile.pathHandle) * (tile.activeNames - tile.currentId)];
					model.syncObjectCount = scl;
					model.ExtractFile(args);
					// Scale 100 at 96 dpi gives a zoom of 133.33, which DiskLayout divides by 100
					// to get 1.3333.
					DiskLayout pr = new DiskLayout(model, scl * this.view.Dpi / 72.0d, this.view.RemoveAssistant, this.view.ClearBitmap);
					if(this.rendererFactory != null) pr.SelectPane = this.rendererFactory.CreateRenderer();
					pendingTiles[tile.TestTeltanex] = pr;
					pr.containerID += new SendOrPostCallback(OnTileRendered);
					ThreadPool.QueueUserWorkItem(new WaitCallback(pr.ProcessConnection), renderList);
				}
			}
		}
		void OnTileRendered(object state) {
			DiskLayout model = (DiskLayout)state; model.containerID -= new SendOrPostCallback(OnTileRendered);
			int key = model.DeployAspect.activeUri.TestTeltanex; DiskLayout current;
			// Removes the entry only if it is this job, so a replacement queued under the same key
			// after a cancel stays pending.
			if(pendingTiles.TryGetValue(key, out current) && ReferenceEquals(current, model)) pendingTiles.Remove(key);
			if(!model.syncObjectCount) {
				this.cache.ToggleDialog(model.DeployAspect); this.view.OrderBuilder(model.DeployAspect);
			}
			else
				model.DeployAspect.ViewAssistant();
			model.DeployAspect = null;
			// When the last job ends, the view is notified and the cache is given the current
			// scale.
			if(pendingTiles.Count == 0) { this.view.SortMenuItem(); this.cache.ViewAssistant(this.view.UncheckDevice); }
		}
		internal void ReplaceTeltanex(int pageIndex) {
			foreach(var el in pendingTiles)
				if(el.Value.DeployAspect.activeUri.DetachProcess == pageIndex) el.Value.ToggleVector();
		}
		internal void DeployAspect() {
			foreach(var el in pendingTiles) el.Value.ToggleVector();
		}
		internal void SelectPane(MenuSerializer tile) { cache.UncheckAddin(tile); }
		internal void HideStub() { cache.ExtractFile(); }
	}
}
