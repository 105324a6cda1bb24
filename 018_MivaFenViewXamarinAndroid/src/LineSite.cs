/*
 * Schedules tile renders for a view and hands finished bitmaps to a tile cache. Each request
 * checks the cache against the view's current zoom, CleanProcess; a stale or missing tile gets an
 * EmulatorStream and a TeltanexService queued on the thread pool, registered under the tile key so
 * one task runs per tile. When a task posts its completion back, UpdateMethod unregisters it,
 * caches or disposes its bitmap, and once no tasks remain notifies the view and the cache. The
 * cancel methods only flag tasks; entries leave the registry through UpdateMethod.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class LineSite {
        #region private fields
        private PdfCoreView view;
        private MenuItemTree tileCache;
        private System.Collections.Generic.Dictionary<int, TeltanexService> renderTasks;
        private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;
        #endregion

        internal LineSite(PdfCoreView view) {
            this.view = view;
            tileCache = new MenuItemTree();
            renderTasks = new System.Collections.Generic.Dictionary<int, TeltanexService>();
        }

        internal MenuItemTree EditToolbox {
            get {
                return tileCache;
            }
        }
        internal MivaFen.Rendering.Core.IGraphicRendererFactory DeleteOptions {
            get {
                return rendererFactory;
            }
            set {
                rendererFactory = value;
            }
        }
        /// <summary>
        /// Cancels each running task whose tile key is not in the visible set; enumerating while
        /// cancelling works because ClearSelection does not touch renderTasks.
        /// </summary>
        internal void DisableBitmap(System.Collections.Generic.Dictionary<int, ConfigInvoker> visibleTiles) {
            using (System.Collections.Generic.Dictionary<int, TeltanexService>.Enumerator enumerator = renderTasks.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<int, TeltanexService> pair = enumerator.Current;
                    if (!visibleTiles.ContainsKey(pair.Key)) {
                        pair.Value.ClearSelection();
                    }
                }
            }
        }
        internal EmulatorStream AllocateTemplate(ConfigInvoker tile, double zoom) {
            return AllocateTemplate(tile, zoom, true, true);
        }
        /// <summary>
        /// Returns the cached bitmap at once, possibly stale or null; when rendering is wanted and
        /// it is missing or was drawn at another zoom than the view's current one, a fresh render
        /// starts and its result arrives later through UpdateMethod. Without a render list from the
        /// document nothing is queued.
        /// </summary>
        internal EmulatorStream AllocateTemplate(ConfigInvoker tile, double zoom, bool startRendering, bool markUsed) {
            EmulatorStream tileBitmap = tileCache.EditToolbox(tile.EnableBuilder, zoom, markUsed);
            if (startRendering) {
                if (tileBitmap == null || tileBitmap.namesPosition != view.CleanProcess) {
                    MivaFen.Rendering.PdfRenderList renderList = view.Document.DisableBitmap(view, tile.RebuildActivator.fontSet.Page);
                    if (renderList != null) {
                        RemoveAssistant(tile, renderList);
                    }
                }
            }
            return tileBitmap;
        }
        internal void RemoveAssistant(ConfigInvoker tile, MivaFen.Rendering.PdfRenderList renderList) {
            double zoom = view.CleanProcess;
            EmulatorStream tileBitmap = tileCache.EditToolbox(tile.EnableBuilder, zoom, true);
            // A task already running at the current zoom is left alone, so repeated requests for
            // one tile queue only one render.
            if (tileBitmap == null || tileBitmap.namesPosition != zoom) {
                if (renderTasks.ContainsKey(tile.EnableBuilder)) {
                    TeltanexService runningTask = renderTasks[tile.EnableBuilder];
                    // A task at an old zoom is cancelled and dropped at once, so a new task can
                    // take its key; its late completion leaves the new task's entry in place.
                    if (runningTask.BuildPlugin.namesPosition != zoom) {
                        runningTask.ClearSelection();
                        bool removed = renderTasks.Remove(tile.EnableBuilder);
                    }
                }
                if (!renderTasks.ContainsKey(tile.EnableBuilder)) {
                    object[] options = new object[] { rendererFactory };
                    tileBitmap = new EmulatorStream(tile);
                    // The length is the tile's pixel width times height, which EmulatorStream
                    // relies on when it builds the bitmap.
                    tileBitmap.RemoveAssistant = new int[(tile.managerID - tile.fontSet) * (tile.keywordsList - tile.variableInitialized)];
                    tileBitmap.namesPosition = zoom;
                    tileBitmap.DisableBitmap(options);
                    // The dpi handed on is zoom times the view's Dpi over 72; zoom 1.5 at Dpi 96
                    // gives 2.
                    TeltanexService task = new TeltanexService(tileBitmap, zoom * view.Dpi / 72, view.LoadActivity, view.ConnectPage);
                    if (rendererFactory != null) {
                        task.RemoveCommand = rendererFactory.CreateRenderer();
                    }
                    renderTasks[tile.EnableBuilder] = task;
                    task.nextPropStore += UpdateMethod;
                    bool queued = System.Threading.ThreadPool.QueueUserWorkItem(task.RebuildActivator, (object)renderList);
                }
            }
        }
        private void UpdateMethod(object state) {
            TeltanexService task = (TeltanexService)state;
            task.nextPropStore -= UpdateMethod;
            TeltanexService registered;
            int key = task.BuildPlugin.userDataHandle.EnableBuilder;
            bool removed = renderTasks.TryGetValue(key, out registered) && object.ReferenceEquals(registered, task) && renderTasks.Remove(key);
            // task.namesPosition is its cancel flag: a finished render goes into the cache and to
            // the view, a cancelled one only has its bitmap disposed.
            if (!(task.namesPosition)) {
                tileCache.RebuildConfig(task.BuildPlugin);
                view.PublishFile(task.BuildPlugin);
            } else {
                task.BuildPlugin.AllocateTemplate();
            }
            // The bitmap reference is dropped only after the registry entry is gone, so every task
            // still in renderTasks keeps a bitmap for OpenMenuItem to read.
            task.BuildPlugin = null;
            // The view and cache are notified once, after the last outstanding task, rather than
            // per tile.
            if (renderTasks.Count == 0) {
                view.NavigateDatabase();
                tileCache.AllocateTemplate(view.CleanProcess);
            }
        }
        internal void OpenMenuItem(int pageIndex) {
            using (System.Collections.Generic.Dictionary<int, TeltanexService>.Enumerator enumerator = renderTasks.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<int, TeltanexService> pair = enumerator.Current;
                    if (pair.Value.BuildPlugin.userDataHandle.QuoteMemory == pageIndex) {
                        pair.Value.ClearSelection();
                    }
                }
            }
        }
        internal void ChangeFunction() {
            using (System.Collections.Generic.Dictionary<int, TeltanexService>.Enumerator enumerator = renderTasks.GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<int, TeltanexService> pair = enumerator.Current;
                    pair.Value.ClearSelection();
                }
            }
        }
        internal void BuildPlugin(ConfigInvoker tile) {
            tileCache.DeleteOptions(tile);
        }
        internal void RemoveCommand() {
            tileCache.DisableBitmap();
        }
    }
}
