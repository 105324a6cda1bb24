/*
 * Schedules background rendering of page tiles for a PdfCoreView. GroupSet first asks its
 * ConfigFactory cache for a tile. On a miss or a zoom change, it builds a ResourceStack with a
 * pixel buffer, wraps it in an AddinSite and queues AddinSite.SaveNetwork on the thread pool with
 * the page's render list. The finished AddinSite posts itself through the view's
 * SynchronizationContext to GroupSet.DisposeResource, which caches or discards the result.
 * Cancellation sets a flag that this completion step checks.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class GroupSet
    {
      
        private PdfCoreView view;
        private ConfigFactory renderCache;
    	/// <summary>
    	/// Holds at most one task per tile id. Entries leave only through ProcessTemplate on a zoom
    	/// change or through DisposeResource.
    	/// </summary>
    	private Dictionary<int, AddinSite> renderTasks;
        private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;
        
        internal GroupSet(PdfCoreView view)
        {
            this.view = view ;
            this.renderCache = new ConfigFactory();
            this.renderTasks= new Dictionary<int,AddinSite>();
        }

        internal ConfigFactory QuoteDomain
        {
            get
            {
                return this.renderCache;
            }
        }
        internal MivaFen.Rendering.Core.IGraphicRendererFactory SearchImage 
        {
            get
            {
                return this.rendererFactory;
            }
            set
            {
                this.rendererFactory = value;
            }
        }
        /// <summary>
        /// Only cancels tasks here. The tasks stay in the dictionary until their completion
        /// arrives, so the enumeration is undisturbed.
        /// </summary>
        internal void ToggleDockingPane(Dictionary<int, BuilderTable> visibleTiles)
        { 
        	
            foreach (KeyValuePair<int, AddinSite> pair in this.renderTasks)
            {
            
                if(visibleTiles.ContainsKey(pair.Key)==false)
                {
                    pair.Value.DeployNetwork();
                } 
            }
            
        }
        internal ResourceStack CleanNode(BuilderTable tile, double zoom)
        {            
            return this.CleanNode(tile, zoom, true, true);
        }
        /// <summary>
        /// When anyZoom is set, this returns a cached image even at another zoom, so the view can
        /// draw something meanwhile. In that case, or on a miss, a render at the view's zoom is
        /// requested if startRendering is true. The lookup result is returned, not the queued
        /// render.
        /// </summary>
        internal ResourceStack CleanNode(BuilderTable tile, double zoom, bool startRendering, bool anyZoom)
        {
            ResourceStack renderInfo = this.renderCache.QuoteDomain(tile.SaveNetwork, zoom, anyZoom);

            if (startRendering)
            {
                if (renderInfo == null || renderInfo.activeUrl != this.view.BuildServer)
                {
                    var renderList = this.view.Document.ToggleDockingPane(this.view, tile.DeployNetwork.nextLog.Page); // get new render list if it doesn't exists for the current page
                    if (renderList != null)
                    {
                        this.ProcessTemplate(tile, renderList);
                    }
                }
            }

            return renderInfo;
        }
        internal void ProcessTemplate(BuilderTable tile, MivaFen.Rendering.PdfRenderList renderList)
        {

            // Renders at the view's current zoom, whatever zoom the caller looked up.
            double zoom = this.view.BuildServer;

            ResourceStack renderInfo = this.renderCache.QuoteDomain(tile.SaveNetwork, zoom, true);
            if (renderInfo == null || renderInfo.activeUrl != zoom)
            {
                // A running task at another zoom is cancelled and forgotten, so the check below
                // queues a fresh one. A task already at this zoom is kept.
                if (this.renderTasks.ContainsKey(tile.SaveNetwork))
                {
                    AddinSite currentRenderTask = this.renderTasks[tile.SaveNetwork];
                    if (currentRenderTask.SelectBookmark.activeUrl != zoom)
                    {
                        currentRenderTask.DeployNetwork();
                        bool removed = this.renderTasks.Remove(tile.SaveNetwork);
                    }
                }

                if (this.renderTasks.ContainsKey(tile.SaveNetwork) == false)
                {
                    object[] renderUserDataInfo = (new object[] { this.rendererFactory});
                    
                    renderInfo = new ResourceStack(tile);
                    // One int per tile pixel: for example, 256 columns by 256 rows gives 65,536
                    // ints.
                    renderInfo.ProcessTemplate = new int[(tile.keywordsAvailable - tile.nextLog) * (tile.containerList - tile.currentVersion)];
                    renderInfo.activeUrl = zoom;
                    renderInfo.ToggleDockingPane(renderUserDataInfo);

                    // Passes zoom * Dpi / 72, which AddinSite divides by 100. For example, zoom
                    // 100 at 144 dpi gives 200, which becomes a scale of 2.0.
                    AddinSite newRenderTask = new AddinSite(renderInfo, zoom * this.view.Dpi / 72, this.view.RebuildControl, this.view.SelectOutline);

                    if (this.rendererFactory != null)
                    {
                        newRenderTask.LoadGroup = this.rendererFactory.CreateRenderer();
                    }

                    this.renderTasks[tile.SaveNetwork] = newRenderTask;
                    // The handler is attached before queuing, so the completion posted by the
                    // worker never finds it unset.
                    newRenderTask.previousUri += new SendOrPostCallback(this.DisposeResource);
                    bool queued = ThreadPool.QueueUserWorkItem(new WaitCallback(newRenderTask.SaveNetwork), renderList); 
                }
            }
        }
        /// <summary>
        /// The task is removed only if its tile still maps to this same instance, so a replacement
        /// queued after a zoom change survives. An uncancelled result is cached and handed to the
        /// view, while a cancelled one has its image released. Once no tasks remain, the view is
        /// notified and cached tiles at other zooms are purged.
        /// </summary>
        private void DisposeResource(object state)
        {
            AddinSite renderTask = (AddinSite)state;

            renderTask.previousUri -= new SendOrPostCallback(this.DisposeResource);          
            AddinSite mappedTask;
            bool removed = this.renderTasks.TryGetValue(renderTask.SelectBookmark.urlID.SaveNetwork, out mappedTask) && mappedTask == renderTask && this.renderTasks.Remove(renderTask.SelectBookmark.urlID.SaveNetwork);

            if (renderTask.activeUrl == false)
            {               
                this.renderCache.TestCommand(renderTask.SelectBookmark); // save render info to the cache.
                this.view.RebuildCondition(renderTask.SelectBookmark);
            }
            else
            {               
                renderTask.SelectBookmark.CleanNode();
            }

            // After this, the result belongs to the cache or has been released, and the finished
            // task no longer holds it.
            renderTask.SelectBookmark = null;

            
            if (renderTasks.Count == 0)
            {
                this.view.RegisterQueue();
                this.renderCache.CleanNode(this.view.BuildServer);
            }
        }
        internal void CloneVector(int pageIndex)
        {        
        
            foreach (KeyValuePair<int, AddinSite> pair in this.renderTasks)
            {
                if (pair.Value.SelectBookmark.urlID.RegisterControl == pageIndex)
                {
                    pair.Value.DeployNetwork();
                }
            }
        }
        internal void SelectBookmark()
        {        
        	
            foreach (KeyValuePair<int, AddinSite> pair in this.renderTasks)
            {
                pair.Value.DeployNetwork();
            }
        }
        internal void LoadGroup(BuilderTable tile)
        {     
            this.renderCache.SearchImage(tile);
        }
        internal void FreeComponent()
        {    
            this.renderCache.ToggleDockingPane();
        }
    }
    
    /// <summary>
    /// Represents one tile render job. activeUrl is the cancel flag; it is volatile because
    /// DeployNetwork writes it while completion reads it on another thread.
    /// </summary>
    internal class AddinSite
    {
        private Dictionary<object, object> properties;
    	private Dictionary<object, object> viewProperties;
        private MivaFen.Rendering.PdfTileRenderer tileRenderer;
        private double scale;
        internal volatile bool activeUrl;
        private SynchronizationContext synchronizationContext;
        private ResourceStack renderInfo;
        internal SendOrPostCallback previousUri;
        private MivaFen.Rendering.Core.IGraphicRenderer graphicRenderer;
        private MivaFen.Rendering.PdfRenderList renderList;
        private MivaFen.Rendering.PdfRendererSettings rendererSettings;

        internal AddinSite(ResourceStack renderInfo, double scale, SynchronizationContext synchronizationContext, Dictionary<object, object> viewProperties)
        {
            // The incoming value is a percentage, so 200 becomes 2.0.
            this.scale = scale / 100;
            this.renderInfo = renderInfo;
            this.synchronizationContext = synchronizationContext;
            this.viewProperties = viewProperties;
            this.properties = new Dictionary<object, object>();
            this.rendererSettings = new MivaFen.Rendering.PdfRendererSettings();
        }
        internal ResourceStack SelectBookmark
        {
            get
            {
                return this.renderInfo;
            }
            set
            {
                this.renderInfo = value;
            }
        }
        internal MivaFen.Rendering.Core.IGraphicRenderer LoadGroup
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }
        internal MivaFen.Rendering.PdfRenderList FreeComponent
        {
            get
            {
                return this.renderList;
            }
            set
            {
                this.renderList = value;
            }
        }
        internal MivaFen.Rendering.PdfRendererSettings SortBookmark
        {
            get
            {
                return this.rendererSettings;
            }
            set
            {
                this.rendererSettings = value;
            }
        }

        /// <summary>
        /// If the cancel arrives before SaveNetwork creates its tile renderer, rendering still
        /// runs, and the flag makes GroupSet discard the result.
        /// </summary>
        internal void DeployNetwork()
        {
            this.activeUrl = true;

            if (tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }
        internal void SaveNetwork(object state)
        {
            MivaFen.Rendering.PdfRenderList renderList = (MivaFen.Rendering.PdfRenderList)state;
      
            var renderMap = this.renderInfo.urlID;

            DateTime dtStart = DateTime.Now;
            this.tileRenderer = new MivaFen.Rendering.PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;

            // A swallowed exception still lets the completion below be posted, so the task always
            // leaves GroupSet's dictionary.
            try
            {  
            	this.rendererSettings.BackgroundColor = -1;
                // The clip box treats currentQuery as x, y, width and height, giving (x, y, x +
                // width, y + height). The pixels are written into the ResourceStack's int buffer.
                this.tileRenderer.RenderTile(this.renderInfo.urlID.SaveNetwork, this.renderInfo.ProcessTemplate, new MivaFen.Rendering.Core.BoundingBox(renderMap.currentQuery[0], renderMap.currentQuery[1], renderMap.currentQuery[0] + renderMap.currentQuery[2], renderMap.currentQuery[1] + renderMap.currentQuery[3]), renderMap.previousOptions, renderMap.windowLength, renderMap.nextLog, renderMap.currentVersion, renderMap.keywordsAvailable - renderMap.nextLog, renderMap.containerList - renderMap.currentVersion, this.scale, this.scale, renderList, this.rendererSettings);
            }
            catch
            {
            }

            DateTime dtEnd = DateTime.Now;
            TimeSpan timespan = dtEnd.Subtract(dtStart);
            this.synchronizationContext.Post(this.previousUri, this);
        }
        /// <summary>
        /// Does the same work as SaveNetwork, but uses the render list stored in FreeComponent
        /// instead of the state argument.
        /// </summary>
        internal void RegisterControl(object state)
        {        
            this.SaveNetwork(this.renderList);
        }

    }
}
