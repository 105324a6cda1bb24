/*
 * Coordinates background rendering of page tiles for a PdfCoreView. Finished tile images
 * (SolutionScope) are cached in a TextFileQueue keyed by each tile's DisposeLine, and work in
 * flight (TemplateTree) is tracked per key in renderTasks. A request checks the cache first; on a
 * miss or a zoom mismatch it gets the page's render list from the view's document and queues a
 * TemplateTree on the thread pool. The task posts back to OnTileRendered, which caches the result
 * and passes it to the view. When no tasks remain, OnTileRendered tells the view and purges cached
 * tiles made at other zooms. The worker never touches renderTasks; it only posts back.
 */
using Android.Graphics;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using System.Threading;
namespace MivaFen.View.Xamarin.Android
{
    class OutlineDesigner
    {
        PdfCoreView view;
        TextFileQueue cache;
        Dictionary<int, TemplateTree> renderTasks;
        MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;
        internal OutlineDesigner(PdfCoreView view)
        {
            this.view = view;
            cache = new TextFileQueue();
            renderTasks = new Dictionary<int, TemplateTree>();
        }
        internal TextFileQueue ConnectToolbox { get { return cache; } }
        internal MivaFen.Rendering.Core.IGraphicRendererFactory SearchDeployment { get { return rendererFactory; } set { rendererFactory = value; } }
        /// <summary>
        /// Cancels each running task whose tile key is missing from visibleTiles. Cancelled tasks
        /// stay in renderTasks until their completion callback removes them.
        /// </summary>
        internal void CleanMenuItem(Dictionary<int, ResourceEditor> visibleTiles)
        {
            foreach (KeyValuePair<int, TemplateTree> task in renderTasks)
            {
                if (!visibleTiles.ContainsKey(task.Key))
                {
                    task.Value.InsertIcon();
                }
            }
        }
        /// <summary>
        /// Starts rendering when needed and accepts a cached tile at any zoom.
        /// </summary>
        internal SolutionScope InsertNetwork(ResourceEditor tile, double zoom)
        {
            return InsertNetwork(tile, zoom, true, true);
        }
        /// <summary>
        /// Returns whatever the cache holds for the tile, which may be null or, with ignoreZoom
        /// set, a tile from another zoom. With ignoreZoom false, a cached tile at a different zoom
        /// is disposed and null comes back. When startRendering is set and the result is missing or
        /// not at the view's BatchBuildTextFile zoom, a fresh render is queued. The returned value
        /// does not wait for that render.
        /// </summary>
        internal SolutionScope InsertNetwork(ResourceEditor tile, double zoom, bool startRendering, bool ignoreZoom)
        {
            SolutionScope scope = this.cache.ConnectToolbox(tile.DisposeLine, zoom, ignoreZoom);
            if (startRendering)
            {
                if (scope == null || scope.addressInstance != this.view.BatchBuildTextFile)
                {
                    // When the document returns no render list, no render is started.
                    PdfRenderList renderList = this.view.Document.CleanMenuItem(this.view, tile.GenerateEmulator.reasonAvailable.Page);
                    if (renderList != null)
                    {
                        RemoveToolbox(tile, renderList);
                    }
                }
            }
            return scope;
        }
        /// <summary>
        /// Renders at the view's current BatchBuildTextFile zoom and keeps at most one task per
        /// tile key. A running task at another zoom is cancelled and replaced, while a running task
        /// at the same zoom is left to finish.
        /// </summary>
        internal void RemoveToolbox(ResourceEditor tile, PdfRenderList renderList)
        {
            double zoom = this.view.BatchBuildTextFile;
            SolutionScope scope = this.cache.ConnectToolbox(tile.DisposeLine, zoom, true);
            if (scope == null || scope.addressInstance != zoom)
            {
                if (this.renderTasks.ContainsKey(tile.DisposeLine))
                {
                    TemplateTree runningTask = this.renderTasks[tile.DisposeLine];
                    if (runningTask.ProcessContext.addressInstance != zoom)
                    {
                        runningTask.InsertIcon();
                        this.renderTasks.Remove(tile.DisposeLine);
                    }
                }
                if (!this.renderTasks.ContainsKey(tile.DisposeLine))
                {
                    object[] options = new object[] { rendererFactory };
                    scope = new SolutionScope(tile);
                    // The pixel buffer holds width times height ints from the tile bounds; bounds
                    // of 0 to 256 on both axes give 65536.
                    scope.RemoveToolbox = new int[(tile.parentVersion - tile.reasonAvailable) * (tile.categoryPosition - tile.queryMap)];
                    scope.addressInstance = zoom;
                    // A non-null renderer factory in the first slot turns on red/blue swapping
                    // when the bitmap is built.
                    scope.CleanMenuItem(options);
                    // Resolution is zoom * Dpi / 72, and TemplateTree divides it by 100 again.
                    // Zoom 100 at 144 dpi gives 200, so the scale is 2.
                    TemplateTree task = new TemplateTree(scope, zoom * this.view.Dpi / 72, this.view.ResolveStream, this.view.LoadPlugin);
                    if (rendererFactory != null)
                    {
                        task.DisableDeployment = rendererFactory.CreateRenderer();
                    }
                    this.renderTasks[tile.DisposeLine] = task;
                    // The handler must be attached before the work item is queued, because the
                    // worker posts whatever delegate outputInstance holds when it finishes.
                    task.outputInstance += OnTileRendered;
                    ThreadPool.QueueUserWorkItem(task.IncreasePackage, renderList);
                }
            }
        }
        /// <summary>
        /// Detaches itself, then removes the task from renderTasks only if it is still the one
        /// registered for that key, since a replacement may have taken the slot. An uncancelled
        /// result is cached and handed to the view; a cancelled one has its bitmap disposed.
        /// </summary>
        void OnTileRendered(object state)
        {
            TemplateTree task = (TemplateTree)state;
            task.outputInstance -= OnTileRendered;
            TemplateTree currentTask;
            if (renderTasks.TryGetValue(task.ProcessContext.captionToken.DisposeLine, out currentTask) && currentTask == task)
                renderTasks.Remove(task.ProcessContext.captionToken.DisposeLine);
            if (!task.addressInstance)
            {
                cache.SaveGroup(task.ProcessContext);
                this.view.NavigateXmlFile(task.ProcessContext);
            }
            else
            {
                task.ProcessContext.InsertNetwork();
            }
            task.ProcessContext = null;
            // After the last outstanding task finishes, the view is notified and cached tiles at
            // any zoom other than the view's current one are disposed.
            if (renderTasks.Count == 0)
            {
                this.view.TogglePlugin();
                cache.InsertNetwork(this.view.BatchBuildTextFile);
            }
        }
        /// <summary>
        /// Cancels each running task whose tile's CheckAddin equals pageIndex.
        /// </summary>
        internal void ProcessContext(int pageIndex)
        {
            foreach (KeyValuePair<int, TemplateTree> task in renderTasks)
            {
                if (task.Value.ProcessContext.captionToken.CheckAddin == pageIndex)
                {
                    task.Value.InsertIcon();
                }
            }
        }
        /// <summary>
        /// Cancels every running task; entries leave renderTasks as their callbacks arrive.
        /// </summary>
        internal void DisableDeployment()
        {
            foreach (KeyValuePair<int, TemplateTree> task in renderTasks)
            {
                task.Value.InsertIcon();
            }
        }
        /// <summary>
        /// Forgets the cached tile without disposing its bitmap.
        /// </summary>
        internal void ReplaceResource(ResourceEditor tile) { cache.SearchDeployment(tile); }
        /// <summary>
        /// Disposes and drops every cached tile.
        /// </summary>
        internal void InsertIcon() { cache.CleanMenuItem(); }
    }
}
