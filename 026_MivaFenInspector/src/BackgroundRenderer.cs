/*
 * Renders queued tile requests on one dedicated worker thread and hands the results back through
 * each request's SynchronizationContext. TileManager calls SelectMenuItem to enqueue a
 * RenderRequest with the latest view state and wake the worker. AddAssembly runs on the thread
 * started in the constructor: it dequeues requests, lets DisposeGroup reject some, draws with a
 * PdfTileRenderer, copies pixels into tiles and posts sessionEnabled or categorySet. Depending on
 * the dequeue result, it posts dataHeader and waits on the lock object until logHeader changes.
 * DisableAssistant sets the stop flag and wakes the worker, and the worker signals the supplied
 * event when it exits.
 */
namespace MivaFen.Inspector
{
  using System.Collections.Generic;
  using System.Collections.Concurrent;
  using System.Threading;
  
  internal class BackgroundRenderer
  {
    /// <summary>
    /// Lock and wait/pulse object shared by SelectMenuItem, DisableAssistant and the worker loop;
    /// the flag writes after construction all happen while it is held.
    /// </summary>
    private object lineAvailable;
    
    private TileManager managerInitialized;
    private System.Threading.Thread activeMessage;
    
    /// <summary>
    /// Concurrent queue: the caller's thread enqueues and the worker dequeues, and neither needs
    /// the monitor for this.
    /// </summary>
    private System.Collections.Concurrent.ConcurrentQueue<RenderRequest> lastPropStore;
    private ResourceList childVariable;
    
    /// <summary>
    /// Stop flag set by DisableAssistant. It is volatile because the worker checks it outside the
    /// lock, both after each iteration and after waking.
    /// </summary>
    private volatile bool messageCollection;
    /// <summary>
    /// The request the worker is processing right now; DisposeGroup reads its tiles from this
    /// field.
    /// </summary>
    private RenderRequest activeManager;
    private WindowDesigner addressAvailable;
    
    /// <summary>
    /// The worker creates this in AddAssembly. The PublishReference setter also writes its
    /// GraphicRenderer from the caller's thread once it exists.
    /// </summary>
    private PdfTileRenderer lockMap;
    
    /// <summary>
    /// Event supplied by DisableAssistant. The worker sets it as one of its last steps, so the
    /// thread that disposes can block until the loop has exited.
    /// </summary>
    private System.Threading.ManualResetEventSlim rootUri;
    
    /// <summary>
    /// These hold the DocumentId and Zoom of a looked-up tile from the most recently enqueued
    /// request, written in SelectMenuItem.
    /// </summary>
    private int currentName;
    private int categoryEnabled;
    /// <summary>
    /// View state from the most recent SelectMenuItem call. The worker copies it into a local
    /// before each DisposeGroup check, so a request queued earlier is judged against the newest
    /// state rather than the state at its own enqueue.
    /// </summary>
    private DiskScope.ViewState childAddress;
    /// <summary>
    /// Wake flag set under the lock by both producers and consumed by the worker after it waits.
    /// The worker waits in a loop on this flag rather than on the pulse alone, so a pulse sent
    /// before it starts waiting still takes effect.
    /// </summary>
    private bool logHeader;
    
    /// <summary>
    /// These are posted to the request's SynchronizationContext. sessionEnabled goes on one branch
    /// of the CopyLine.EditConfig check, and categorySet on the other branch and for rejections
    /// inside DisposeGroup. dataHeader is posted with null state before the worker waits.
    /// </summary>
    internal System.Threading.SendOrPostCallback sessionEnabled;
    internal System.Threading.SendOrPostCallback dataHeader;
    internal System.Threading.SendOrPostCallback categorySet;
    
    /// <summary>
    /// Busy flag, exposed through ProcessMenu: SelectMenuItem sets it under the lock when work
    /// arrives, and the worker sets it just before it waits.
    /// </summary>
    private bool nextWrapper;
    
    // Constructor 
    internal BackgroundRenderer(TileManager lineAvailable)
    {
      this.lineAvailable = new object();
      this.managerInitialized = lineAvailable;
      this.lastPropStore = new System.Collections.Concurrent.ConcurrentQueue<RenderRequest>();
      this.childVariable = new ResourceList();
      
      // The worker runs AddAssembly, and both IsBackground and the thread name come from lookups.
      this.activeMessage = new System.Threading.Thread(AddAssembly);
      this.activeMessage.IsBackground = PaneManagerContextEditor.SaveLine(7060)!=0;
      this.activeMessage.Name = IconConverterContextEditor.NavigateXmlFile(16009);
      
      this.logHeader = PaneManagerContextEditor.SaveLine(7064)!=0;
      
      this.lineAvailable = new object();
      // Start is the last step, so the queue, the lock object and the flags all exist before
      // AddAssembly touches them.
      this.activeMessage.Start();
    }
    
  // property PublishReference 
    internal WindowDesigner PublishReference
    {
      get { return addressAvailable; }
      set 
      { 
        this.addressAvailable = value;
        
        // lockMap is null until the worker has entered AddAssembly; in that case AddAssembly reads
        // addressAvailable itself after it creates the renderer.
        if (lockMap != null)
        {
          if (addressAvailable != null)
          {
            lockMap.GraphicRenderer = addressAvailable.OrderPartition();
          }
          else
          {
            lockMap.GraphicRenderer = null;
          }
        }
      }
    }
    
  // property ProcessMenu 
    internal bool ProcessMenu
    {
      get { return nextWrapper; }
    }

    /// <summary>
    /// The producer side, called from TileManager.GetTiles: it records the view state, enqueues the
    /// request, and then, under the lock, marks the renderer busy, sets the wake flag and pulses
    /// the worker.
    /// </summary>
    internal void SelectMenuItem(RenderRequest lineAvailable, DiskScope.ViewState managerInitialized)
    {
      childAddress = managerInitialized;
      
      this.currentName = lineAvailable.AttachNetwork[PaneManagerContextEditor.SaveLine(6852)].DocumentId;
      this.categoryEnabled = lineAvailable.AttachNetwork[PaneManagerContextEditor.SaveLine(6856)].Zoom;
      
      // The request is enqueued before the pulse, so a woken worker finds it on its next
      // TryDequeue.
      this.lastPropStore.Enqueue(lineAvailable);
      
      object disposeGroup = this.lineAvailable;
      // This flag is passed by ref to Monitor.Enter, which sets it to true once the lock is held;
      // the finally block calls Exit only in that case.
      bool saveToolbar = PaneManagerContextEditor.SaveLine(6860)!=0;
      
      try
      {
        System.Threading.Monitor.Enter(disposeGroup,ref saveToolbar);
        
        nextWrapper = PaneManagerContextEditor.SaveLine(6864)!=0;
        logHeader = PaneManagerContextEditor.SaveLine(6868)!=0;
        System.Threading.Monitor.Pulse(this.lineAvailable);
      }
      
  finally
      {
        if (saveToolbar)
        {
          System.Threading.Monitor.Exit(disposeGroup);
        }
      }
    }
    
    /// <summary>
    /// Shutdown request: it stores the event to signal on exit and sets the volatile stop flag
    /// before pulsing under the lock, so the worker sees the flag right after it wakes.
    /// </summary>
    internal void DisableAssistant(System.Threading.ManualResetEventSlim lineAvailable)
    {
      this.rootUri = lineAvailable;
      this.messageCollection = PaneManagerContextEditor.SaveLine(6872)!=0;
      
      object disposeGroup = this.lineAvailable;
      bool saveToolbar = PaneManagerContextEditor.SaveLine(6876)!=0;
      
      try
      {
        System.Threading.Monitor.Enter(disposeGroup,ref saveToolbar);
        
        logHeader = PaneManagerContextEditor.SaveLine(6880)!=0;
        System.Threading.Monitor.Pulse(this.lineAvailable);
      }
      
  finally
      {
        if (saveToolbar)
        {
          System.Threading.Monitor.Exit(disposeGroup);
        }
      }
    }
    
    /// <summary>
    /// Body of the worker thread. It loops until it sees the stop flag, then detaches the progress
    /// handler, sets rootUri to release the thread blocked in TileManager.Dispose, and drops the
    /// TileManager reference.
    /// </summary>
    internal void AddAssembly()
    {
      // The PdfTileRenderer is created on the worker thread itself, so it belongs to that thread.
      this.lockMap = new PdfTileRenderer(PaneManagerContextEditor.SaveLine(6884),PaneManagerContextEditor.SaveLine(6888));
      
      this.lockMap.progressCallback += CopyMethod;
      this.lockMap.RenderNodeProvider = new DialogOptions.BitmapService();
      
      // The designer is read once into a local, so a concurrent PublishReference set cannot change
      // it between the null check and the call.
      WindowDesigner publishReference = this.addressAvailable;
      if (publishReference != null)
      {
        this.lockMap.GraphicRenderer = publishReference.OrderPartition();
      }
      
      
      bool svReference = PaneManagerContextEditor.SaveLine(6892)!=0;
      
      // Context of the last processed request, used to post dataHeader. It is cleared under the
      // lock before waiting, so a later failed dequeue with no new work posts nothing.
      System.Threading.SynchronizationContext invokeActionBase = null;
      
      while (true)
      {
        // The assignment inside the condition keeps the dequeue result in svReference for the
        // check further down.
        if (svReference = lastPropStore.TryDequeue(out activeManager))
        {
          invokeActionBase = activeManager.EditSymbol;
          
          DiskScope.ViewState area = childAddress;
          
          // DisposeGroup may post categorySet on its own. When its result matches the looked-up
          // value, continue skips rendering, posting and Reset for this request.
          if ((DisposeGroup(activeManager,area) ? 1 : 0) == PaneManagerContextEditor.SaveLine(6896))
          {
            continue;
          }
          
          TiledViewItem selectedComponent = activeManager.AttachNetwork[PaneManagerContextEditor.SaveLine(6900)].Owner;
          
          // EditBuilder on the shared ResourceList is set for each request, choosing between two
          // looked-up values by the owner's FindPartition flag.
          childVariable.EditBuilder = (!selectedComponent.FindPartition ? PaneManagerContextEditor.SaveLine(6904) : PaneManagerContextEditor.SaveLine(6908));
          
          // Renders the owner's image rectangle, from (ImageOriginX, ImageOriginY) to the origin
          // plus Width and Height, into the request's pixel buffer. Two differences of bounds
          // entries act as the span; for example, entries 356 and 100 give 256. A failing render
          // is swallowed, so the request still reaches the post and Reset below.
          try
          {
            this.lockMap.RenderTile(PaneManagerContextEditor.SaveLine(6912),activeManager.HidePartition,new PartitionAttribute(selectedComponent.ImageOriginX,selectedComponent.ImageOriginY,
              selectedComponent.ImageOriginX + selectedComponent.Width,selectedComponent.ImageOriginY + selectedComponent.Height),selectedComponent.BuildBitmap,selectedComponent.CloneMenuItem,activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6916)],activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6920)],
              activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6924)] - activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6928)],activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6932)] - activeManager.JoinEmulator[PaneManagerContextEditor.SaveLine(6936)],activeManager.ProcessMenu,
              activeManager.SelectMenuItem,activeManager.ReplaceTextFile,childVariable);
          }
          catch
          {
          }
          
          // On one branch, the rendered pixels are copied into the tiles and sessionEnabled is
          // posted; on the other, categorySet is posted, and TileManager then returns the tiles to
          // its cache.
          if ((activeManager.CopyLine.EditConfig ? 1 : 0)==PaneManagerContextEditor.SaveLine(6940))
          {
            SaveAspect(activeManager.HidePartition,activeManager.AttachNetwork,activeManager.JoinEmulator,PaneManagerContextEditor.SaveLine(6944)!=0);
            
            invokeActionBase.Post(sessionEnabled,activeManager);
          }
          else
          {
            invokeActionBase.Post(categorySet,activeManager);
          }
          
          // Reset runs after every request that got past the DisposeGroup check, on either posting
          // branch.
          this.lockMap.Reset();
        }
        
        // This stop check runs after each iteration outside the lock, which relies on
        // messageCollection being volatile.
        if (this.messageCollection)
        {
          break;
        }
        
        if ((svReference ? 1 : 0)==PaneManagerContextEditor.SaveLine(6948))
        {
          if (invokeActionBase != null)
          {
            invokeActionBase.Post(dataHeader,null);
          }
          
          // Under the lock, the worker forgets the context, marks itself not busy, waits until a
          // producer changes logHeader, and resets that flag before leaving.
          object disposeGroup = this.lineAvailable;
          bool saveToolbar = PaneManagerContextEditor.SaveLine(6952)!=0;
          
          try
          {
            System.Threading.Monitor.Enter(disposeGroup,ref saveToolbar);
            
            invokeActionBase = null;
            
            nextWrapper = PaneManagerContextEditor.SaveLine(6956)!=0;
            
            while ((logHeader ? 1 : 0)==PaneManagerContextEditor.SaveLine(6960))
            {
              // Monitor.Wait releases the lock while blocked and reacquires it before returning;
              // the loop re-checks logHeader in case of a spurious wakeup.
              bool kaz = System.Threading.Monitor.Wait(this.lineAvailable);
            }
            
            logHeader = PaneManagerContextEditor.SaveLine(6964)!=0;
          }
          
      finally
          {
            if (saveToolbar)
            {
              System.Threading.Monitor.Exit(disposeGroup);
            }
          }
          
          // This check is repeated after waking, because the pulse from DisableAssistant also ends
          // the wait.
          if (this.messageCollection)
          {
            break;
          }
        }
      }
      
      this.lockMap.progressCallback -= CopyMethod;
      
      this.rootUri.Set();
      this.managerInitialized = null;
    }
    
    private void CopyMethod()
    {
      if ((this.messageCollection ? 1 : 0)==PaneManagerContextEditor.SaveLine(6972))
      {
      }
    }
    
    /// <summary>
    /// Decides whether a request is still worth drawing. It is dropped if the first tile's
    /// DocumentId or Zoom no longer matches the scope, or if no tile reports a change
    /// for the scope's size. The second parameter is used, but the tiles are read from the
    /// activeManager field.
    /// </summary>
    private bool DisposeGroup(RenderRequest lineAvailable, DiskScope.ViewState managerInitialized)
    {
      // Both early returns post categorySet through the request's own context before returning.
      if ((activeManager.AttachNetwork[PaneManagerContextEditor.SaveLine(6976)].DocumentId == managerInitialized.DocumentId ? 1 : 0)==PaneManagerContextEditor.SaveLine(6980))
      {
        lineAvailable.EditSymbol.Post(categorySet,activeManager);
        return PaneManagerContextEditor.SaveLine(6984)!=0;
      }
      
      if ((activeManager.AttachNetwork[PaneManagerContextEditor.SaveLine(6988)].Zoom == managerInitialized.Zoom ? 1 : 0)==PaneManagerContextEditor.SaveLine(6992))
      {
        lineAvailable.EditSymbol.Post(categorySet,activeManager);
        return PaneManagerContextEditor.SaveLine(6996)!=0;
      }
      
      bool changesMade = PaneManagerContextEditor.SaveLine(7000)!=0;
      
      // The loop's start and step come from lookups. It stops at the first tile that IsTileInView
      // accepts for the scope's client width and height.
      for (int i = PaneManagerContextEditor.SaveLine(7004); i < activeManager.AttachNetwork.Count; i += PaneManagerContextEditor.SaveLine(7012))
      {
        if (activeManager.AttachNetwork[i].Owner.IsTileInView(activeManager.AttachNetwork[i],managerInitialized.ClientSize.Width,managerInitialized.ClientSize.Height))
        {
          changesMade = PaneManagerContextEditor.SaveLine(7008)!=0;
          
          break;
        }
      }
      
      if (changesMade)
      {
        // Buffers are created at the scope's DPI, only for tiles whose HasBuffer matches the
        // looked-up value. The first CreateBuffer argument depends on the owner's FindPartition
        // flag.
        double count = managerInitialized.Dpi;
        
        for (int i = PaneManagerContextEditor.SaveLine(7016); i < activeManager.AttachNetwork.Count; i += PaneManagerContextEditor.SaveLine(7028))
        {
          if ((activeManager.AttachNetwork[i].HasBuffer ? 1 : 0)==PaneManagerContextEditor.SaveLine(7020))
          {
            activeManager.AttachNetwork[i].CreateBuffer((activeManager.AttachNetwork[i].Owner.FindPartition ? 1 : 0)==PaneManagerContextEditor.SaveLine(7024),count,activeManager.AttachNetwork[i].Owner.View.Logger);
          }
        }
      }
      else
      {
        // The no-change case posts the rejection here; the two early returns above post their
        // own.
        lineAvailable.EditSymbol.Post(categorySet,activeManager);
      }
      
      return changesMade;
    }
    
    /// <summary>
    /// Copies the rendered region from the shared pixel buffer into each tile that has a buffer.
    /// The offset is the tile position minus startX and startY, and the row stride is width; for
    /// example, with startX 100 and a tile at X 356, SelectIcon gets X offset 256. Every tile's
    /// CloneMenuItem is then set from lastPropStore.
    /// </summary>
    private void SaveAspect(int[] lineAvailable, System.Collections.Generic.List<ViewTile> managerInitialized, int[] activeMessage, bool lastPropStore)
    {
      int startX = activeMessage[PaneManagerContextEditor.SaveLine(7032)];
      int startY = activeMessage[PaneManagerContextEditor.SaveLine(7036)];
      // width and height are differences of bounds entries; for example, entries 612 and 100 give
      // a stride of 512.
      int width = activeMessage[PaneManagerContextEditor.SaveLine(7040)] - activeMessage[PaneManagerContextEditor.SaveLine(7044)];
      int height = activeMessage[PaneManagerContextEditor.SaveLine(7048)] - activeMessage[PaneManagerContextEditor.SaveLine(7052)];
      
      foreach (ViewTile item in managerInitialized)
      {
        int kci = item.X;
        int wvy = item.Y;
        
        if (item.HasBuffer)
        {
          item.SelectIcon(lineAvailable,kci - startX,wvy - startY,width);
        }
        
        item.CloneMenuItem = (lastPropStore ? 1 : 0)==PaneManagerContextEditor.SaveLine(7056);
      }
    }
  }
  
  /// <summary>
  /// Carries one render job built by TileManager.GetTiles: the posting context, the tiles, their
  /// bounds, two doubles, the project and layout objects, and the shared pixel buffer. Only
  /// ReduceDialog, DetachStore and PublishReference can be set after construction.
  /// </summary>
  internal class RenderRequest
  {
    private System.Threading.SynchronizationContext lineAvailable;
    
    
    private System.Collections.Generic.List<ViewTile> managerInitialized;
    
    /// <summary>
    /// Request id assigned by TileManager from its counter.
    /// </summary>
    private uint activeMessage;
    
    private int[] lastPropStore;
    
    private ProjectInvoker childVariable;
    private AddinLayout messageCollection;
    
    
    private int[] activeManager;
    
    /// <summary>
    /// The int passed to GetTiles, handed back to the owner's SelectMenu or RepaintTiles when the
    /// request returns.
    /// </summary>
    private int addressAvailable;
    
    private bool lockMap;
    
    private double rootUri;
    
    private double currentName;
    
    // Constructor 
    internal RenderRequest(System.Threading.SynchronizationContext lineAvailable, System.Collections.Generic.List<ViewTile> managerInitialized, int[] activeMessage,
      double lastPropStore, double childVariable, ProjectInvoker messageCollection, AddinLayout activeManager, int[] addressAvailable)
    {
      // Parameter names don't match the fields they fill: the first int[] (the bounds) becomes
      // JoinEmulator, the doubles become ProcessMenu and SelectMenuItem, and the last int[] (the
      // pixel buffer) becomes HidePartition.
      this.lineAvailable = lineAvailable;
      this.managerInitialized = managerInitialized;
      this.lastPropStore = activeMessage;
      
      this.rootUri = lastPropStore;
      this.currentName = childVariable;
      
      this.childVariable = messageCollection;
      this.messageCollection = activeManager;
      
      this.activeManager = addressAvailable;
    }
    
  // public properties 
  // property EditSymbol 
    internal System.Threading.SynchronizationContext EditSymbol
    {
      get { return lineAvailable; }
    }
    
  // property AttachNetwork 
    internal System.Collections.Generic.List<ViewTile> AttachNetwork
    {
      get { return managerInitialized; }
    }
    
  // property ReduceDialog 
    internal uint ReduceDialog
    {
      get { return activeMessage; }
      set { activeMessage = value; }
    }
    
  // property JoinEmulator 
    internal int[] JoinEmulator
    {
      get { return lastPropStore; }
    }
    
  // property CopyLine 
    internal ProjectInvoker CopyLine
    {
      get { return childVariable; }
    }
    
  // property ReplaceTextFile 
    internal AddinLayout ReplaceTextFile
    {
      get { return messageCollection; }
    }
    
  // property HidePartition 
    internal int[] HidePartition
    {
      get { return activeManager; }
    }
    
  // property DetachStore 
    internal int DetachStore
    {
      get { return addressAvailable; }
      set { addressAvailable = value; }
    }
    
  // property PublishReference 
    internal bool PublishReference
    {
      get { return lockMap; }
      set { lockMap = value; }
    }
    
  // property ProcessMenu 
    internal double ProcessMenu
    {
      get { return rootUri; }
    }
    
  // property SelectMenuItem 
    internal double SelectMenuItem
    {
      get { return currentName; }
    }
  }
}
