/*
 * Turns requested view tiles into cache-backed tiles and schedules the ones that need drawing on a
 * BackgroundRenderer. GetTiles acquires each tile from the TileCache and collects those picked by
 * RequestedTiles.RebuildAddin into one request with a shared bounding box and pixel buffer. It
 * hands that request to the renderer together with a snapshot of the view state. The renderer
 * posts back on the view's SynchronizationContext: completed requests repaint their tiles through
 * the owner, dropped ones go to the owner's SelectMenu and back to the cache, and the idle notice
 * is forwarded to the view. Dispose blocks until the worker thread exits, then frees the cache.
 */
namespace MivaFen.Inspector
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Concurrent;
  using System.Threading;
  
  internal class TileManager:System.IDisposable
  {
    /// <summary>
    /// Source of request ids: each request takes the current value, and the counter then advances
    /// by a looked-up step.
    /// </summary>
    private uint requestCounter;
    private DiskScope view;
    private BackgroundRenderer renderer;
    /// <summary>
    /// Shared pixel buffer passed to every request; GetBuffer replaces it only when it is missing
    /// or too small, so requests already queued can hold the same array.
    /// </summary>
    private int[] lastPropStore;
    
    private TileCache cache;
    
    // Constructor 
    internal TileManager(DiskScope lineAvailable)
    {
      // Attributes initialization
      this.view = lineAvailable;
      this.cache = new TileCache();
      
      // The renderer starts its worker thread in its constructor, so these handlers are attached
      // after that thread is already running; requests only arrive through GetTiles, after
      // construction.
      this.renderer = new BackgroundRenderer(this);
      // These handlers run on the view's SynchronizationContext, because each request carries
      // view.SyncContext and the renderer posts there.
      this.renderer.sessionEnabled += OnRenderCompleted;
      this.renderer.categorySet += OnRenderDropped;
      this.renderer.dataHeader += OnQueueEmpty;
      
      this.requestCounter = (uint)PaneManagerContextEditor.SaveLine(6784);
    }
    
  // property AttachDrive 
    internal DiskScope View
    {
      get { return view; }
    }
    
  // property ToggleDatabase 
    internal TileCache Cache
    {
      get { return cache; }
    }
    
  // property EditConfig 
    internal WindowDesigner EditConfig
    {
      get { return renderer.PublishReference; }
      set { renderer.PublishReference = value; }
    }
    
  // property RemoveProcess 
    internal bool RemoveProcess
    {
      get { return renderer.ProcessMenu; }
    }

    /// <summary>
    /// Returns a new dictionary with one cache tile for each input entry. Any render request is
    /// queued to the worker, and its tiles are completed later in OnRenderCompleted or released in
    /// OnRenderDropped.
    /// </summary>
    internal System.Collections.Generic.Dictionary<long,ViewTile> GetTiles(System.Collections.Generic.Dictionary<long,ViewTile> lineAvailable, RequestedTiles managerInitialized, int activeMessage, double lastPropStore, double childVariable)
    {
      System.Collections.Generic.Dictionary<long,ViewTile> rij = new System.Collections.Generic.Dictionary<long,ViewTile>();
      
      System.Collections.Generic.List<ViewTile> navigateXmlFile = new System.Collections.Generic.List<ViewTile>();
      
      foreach (System.Collections.Generic.KeyValuePair<long,ViewTile> item in lineAvailable)
      {
        ViewTile newPage = this.cache.Acquire(item.Value);
        
        if ((newPage.CloneMenuItem ? 1 : 0)==PaneManagerContextEditor.SaveLine(6664))
        {
          // This branch keeps the caller's key, while the else branch keys by the tile's own
          // Key; the two can differ when the cache recycled a tile.
          rij.Add(item.Key,newPage);
        }
        else
        {
          // Picked tiles have their old resource cleared and are registered with RequestedTiles
          // before they join the request list.
          if ((managerInitialized.RebuildAddin(item.Value) ? 1 : 0)==PaneManagerContextEditor.SaveLine(6668))
          {
            navigateXmlFile.Add(newPage);
            newPage.ClearResource();
            managerInitialized.SaveLine(newPage);
          }
          
          // Dictionary.Add throws on a duplicate key, so two inputs resolving to the same
          // Key would fail here.
          rij.Add(newPage.Key,newPage);
        }
      }
      
      // A request is built only when the number of picked tiles exceeds the looked-up threshold;
      // otherwise the counter and the buffer stay unchanged.
      if (navigateXmlFile.Count > PaneManagerContextEditor.SaveLine(6672))
      {
        // The owner of a looked-up tile decides how the project and layout are found: a ViewerPage
        // uses its document page, and any other owner is cast to PageElement.
        ViewerPage attachManager = navigateXmlFile[PaneManagerContextEditor.SaveLine(6676)].Owner as ViewerPage;
        
        if (attachManager != null)
        {
          attachManager.SavePage();
        }
        
        int[] extractStub = GetBounds(navigateXmlFile);
        
        ProjectInvoker addInService = null;
        AddinLayout buildBitmap = null;
        
        if (attachManager != null)
        {
          addInService = this.view.EnableProject.PublishReference(this.view,attachManager.DocumentPage.RemoveProcess);
          buildBitmap = addInService.ReplaceComponent;
        }
        else
        {
          // This cast is not null-checked, so a first tile whose AddAssembly is neither a
          // ViewerPage nor a PageElement throws here.
          PageElement addinData = navigateXmlFile[PaneManagerContextEditor.SaveLine(6680)].Owner as PageElement;
          
          PaneInvoker proc = addinData.ResolveXmlFile.TestOutline.RemoveProcess;
          SymbolStack proj = addinData.ResolveXmlFile.OpenQueue;
          
          // Position of the element's SymbolStack within the page's CloseSolution list, used below
          // to choose the layout.
          int idx = proc.CloseSolution.IndexOf(proj);
          
          // When ExitImage is set, the project is built from the SymbolStack instead of the page,
          // and the flag is then overwritten with a looked-up value.
          if (addinData.ResolveXmlFile.ExitImage)
          {
            addInService = this.view.EnableProject.ProcessMenu(this.view,proj);
            
            addinData.ResolveXmlFile.ExitImage = PaneManagerContextEditor.SaveLine(6684)!=0;
          }
          else
          {
            addInService = this.view.EnableProject.PublishReference(this.view,proc);
          }
          
          // The layout index is a looked-up multiplier times idx, plus activeMessage; for a
          // multiplier of 2, idx 3 and activeMessage 1 give entry 7.
          buildBitmap = addInService.AttachDrive[PaneManagerContextEditor.SaveLine(6688)*idx + activeMessage];
        }
        
        // The shared pixel buffer is reused across requests and only grows, through
        // GetBuffer.
        this.lastPropStore = GetBuffer(extractStub);
        
        RenderRequest disposeAssistant = new RenderRequest(this.view.SyncContext,navigateXmlFile,extractStub,lastPropStore,childVariable,addInService,buildBitmap,this.lastPropStore);
        
        disposeAssistant.DetachStore = activeMessage;
        
        uint requestId = this.requestCounter;
        this.requestCounter =  (uint)(this.requestCounter + PaneManagerContextEditor.SaveLine(6692));
        disposeAssistant.ReduceDialog = requestId;
        
        // The state snapshot passed here replaces the renderer's earlier one, so requests still in
        // the queue are checked against this newest document id, zoom, DPI and size.
        this.renderer.SelectMenuItem(disposeAssistant, new DiskScope.ViewState(this.view.DocumentId,this.view.CloneMemory,this.view.ScreenDpi,this.view.ViewSize));
      }
      
      return rij;
    }
    
    /// <summary>
    /// Runs for requests that were rejected or took the other branch of the EditConfig check: the
    /// owner of a looked-up tile gets the tile list and DetachStore, then every tile goes back to
    /// the cache.
    /// </summary>
    private void OnRenderDropped(object lineAvailable)
    {
      RenderRequest newState = (RenderRequest)lineAvailable;
      
      newState.AttachNetwork[PaneManagerContextEditor.SaveLine(6696)].Owner.SelectMenu(newState.AttachNetwork,newState.DetachStore);
      cache.ReturnAll(newState.AttachNetwork);
    }
    
    /// <summary>
    /// Sets CloneMenuItem and ViewVector on every tile from lookups, then asks the owner of a
    /// looked-up tile to repaint the whole list with the request's DetachStore.
    /// </summary>
    private void OnRenderCompleted(object lineAvailable)
    {
      RenderRequest newState = (RenderRequest)lineAvailable;
      
      foreach (ViewTile item in newState.AttachNetwork)
      {
        item.CloneMenuItem = PaneManagerContextEditor.SaveLine(6700)!=0;
        item.ViewVector = PaneManagerContextEditor.SaveLine(6704)!=0;
      }
      
      newState.AttachNetwork[PaneManagerContextEditor.SaveLine(6708)].Owner.RepaintTiles(newState.AttachNetwork,PaneManagerContextEditor.SaveLine(6712)!=0,newState.DetachStore);
    }
    
    private void OnQueueEmpty(object lineAvailable)
    {
      view.OnRenderQueueEmpty();
    }
    
    /// <summary>
    /// Operates on the cache only; requests already queued on the renderer keep their tile objects.
    /// </summary>
    internal void ReduceDialog(int lineAvailable)
    {
      cache.Invalidate(lineAvailable);
    }
    
    internal void JoinEmulator()
    {
      cache.Clear();
    }
    
    /// <summary>
    /// Bounding box of the tiles: starting from four looked-up seeds, it keeps the minimum X and Y
    /// and the maximum right and bottom edges. For example, 256x256 tiles at (0,0) and (256,0) give
    /// 0, 0, 512 and 256, unless a seed is already beyond those values.
    /// </summary>
    private int[] GetBounds(System.Collections.Generic.List<ViewTile> lineAvailable)
    {
      int handleArea = PaneManagerContextEditor.SaveLine(6716);
      int count = PaneManagerContextEditor.SaveLine(6720);
      int @event = PaneManagerContextEditor.SaveLine(6724);
      int recState = PaneManagerContextEditor.SaveLine(6728);
      
      foreach (ViewTile item in lineAvailable)
      {
        if (item.X < handleArea)
        {
          handleArea = item.X;
        }
        
        if (item.Y < count)
        {
          count = item.Y;
        }
        
        if (item.X + item.Width > @event)
        {
          @event = item.X + item.Width;
        }
        
        if (item.Y + item.Height > recState)
        {
          recState = item.Y + item.Height;
        }
      }
      
      int[] rij = new int[PaneManagerContextEditor.SaveLine(6732)];
      
      rij[PaneManagerContextEditor.SaveLine(6736)] = handleArea;
      rij[PaneManagerContextEditor.SaveLine(6740)] = count;
      rij[PaneManagerContextEditor.SaveLine(6744)] = @event;
      rij[PaneManagerContextEditor.SaveLine(6748)] = recState;
      
      return rij;
    }
    
    /// <summary>
    /// The buffer is reallocated, with each dimension padded by a looked-up amount, when there is
    /// none or its length is below width*height. For example, a 512 by 256 box needs at least
    /// 131072 ints.
    /// </summary>
    internal int[] GetBuffer(int[] lineAvailable)
    {
      int width = lineAvailable[PaneManagerContextEditor.SaveLine(6752)] - lineAvailable[PaneManagerContextEditor.SaveLine(6756)];
      int height = lineAvailable[PaneManagerContextEditor.SaveLine(6760)] - lineAvailable[PaneManagerContextEditor.SaveLine(6764)];
      
      if ((byte)(lastPropStore == null ? PaneManagerContextEditor.SaveLine(6768) : lastPropStore.Length<width * height
        ? 1 : 0)!=0)
      {
        lastPropStore = new int[(width + PaneManagerContextEditor.SaveLine(6772)) * (height + PaneManagerContextEditor.SaveLine(6776))];
      }
      
      return lastPropStore;
    }
    
    /// <summary>
    /// Blocks the calling thread until the worker has left its loop: the renderer receives the
    /// event, and the worker sets it on exit. Only after that are the handlers detached and the
    /// cache disposed.
    /// </summary>
    public void Dispose()
    {
      System.Threading.ManualResetEventSlim rte = new System.Threading.ManualResetEventSlim(PaneManagerContextEditor.SaveLine(6780)!=0);
      renderer.DisableAssistant(rte);
      rte.Wait();
      rte.Dispose();
      
      this.renderer.sessionEnabled -= OnRenderCompleted;
      this.renderer.categorySet -= OnRenderDropped;
      this.renderer = null;
      
      this.cache.Dispose();
    }
  }
}
