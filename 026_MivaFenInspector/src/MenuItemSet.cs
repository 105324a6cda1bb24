namespace MivaFen.Inspector
{
  using System;
  using System.Collections.Generic;
  
  internal partial class MenuItemSet:System.IDisposable
  {
    private bool lineAvailable;
    private int managerInitialized;
    private System.Collections.Generic.Dictionary<long,QueueSet> activeMessage;
    
    // Constructor 
    internal MenuItemSet()
    {
      this.managerInitialized = PaneManagerContextEditor.SaveLine(6844);
      this.activeMessage = new System.Collections.Generic.Dictionary<long,QueueSet>();
      this.lineAvailable = PaneManagerContextEditor.SaveLine(6848)!=0;
    }
    
    /// <summary>
    /// Cache entry: the tile plus the tick count of its last access.
    /// </summary>
    private class QueueSet
    {
      internal ViewTile lineAvailable;
      internal long managerInitialized;
      
      internal QueueSet(ViewTile lineAvailable)
      {
        this.lineAvailable = lineAvailable;
      }
      
      public override string ToString()
      {
        return lineAvailable.ToString();
      }
    }
    
  // property ReplaceComponent 
    internal int ReplaceComponent
    {
      get { return managerInitialized; }
      set { managerInitialized = value; }
    }
    
  // property AttachDrive 
    internal int AttachDrive
    {
      get { return activeMessage.Count; }
    }

    internal void ToggleDatabase(System.Collections.Generic.List<ViewTile> lineAvailable)
    {
      foreach (ViewTile item in lineAvailable)
      {
        EditConfig(item);
      }
    }
    
    /// <summary>
    /// Looks up a tile in the cache. A hit with a matching CopyMethod is taken out of the cache and
    /// returned as is. Otherwise the incoming tile is used while the cache is below capacity; once
    /// full, an entry of the same size is recycled by loading the new tile into it.
    /// </summary>
    internal ViewTile RemoveProcess(ViewTile lineAvailable)
    {
      ViewTile rij = null;
      
      bool iia = PaneManagerContextEditor.SaveLine(6808)!=0;
      
      if (activeMessage.ContainsKey(lineAvailable.Key))
      {
        QueueSet jbe = activeMessage[lineAvailable.Key];
        
        // The access time is updated even when the entry ends up rejected.
        jbe.managerInitialized = DateTime.Now.Ticks;
        
        rij = activeMessage[lineAvailable.Key].lineAvailable;
        
        // A cached tile is valid only while its CopyMethod still matches the request's.
        iia = rij.Version == lineAvailable.Version;
      }
      
      if (iia)
      {
        activeMessage.Remove(lineAvailable.Key);
      }
      else
      {
        rij = null;
        
        if (activeMessage.Count < managerInitialized)
        {
          rij = lineAvailable;
        }
        else
        {
          foreach (System.Collections.Generic.KeyValuePair<long,QueueSet> item in activeMessage)
          {
            // Recycling needs a tile with equal DetachVector and BuildBitmap, so its pixel storage
            // can hold the new content.
            if ((byte)(item.Value.lineAvailable.Width != lineAvailable.Width ? PaneManagerContextEditor.SaveLine(6812) : item.Value.lineAvailable.Height == lineAvailable.Height ? 1 : 0)!=0)
            {
              rij = item.Value.lineAvailable;
              
              break;
            }
          }
          
          if (rij == null)
          {
            rij = lineAvailable;
          }
          else
          {
            activeMessage.Remove(rij.Key);
            
            rij.CopyFrom(lineAvailable);
            rij.SaveDevice((lineAvailable.Owner.FindPartition ? 1 : 0)==PaneManagerContextEditor.SaveLine(6816));
          }
        }
        
        // Any tile not taken straight from the cache gets both of these flags reset.
        rij.CloneMenuItem = PaneManagerContextEditor.SaveLine(6820)!=0;
        rij.ViewVector = PaneManagerContextEditor.SaveLine(6824)!=0;
      }
      return rij;
    }
    
    /// <summary>
    /// Changes a flag on every cached tile whose ExitToolbar equals the given value; the entries
    /// themselves stay in the cache.
    /// </summary>
    internal void DisposeMethod(int lineAvailable)
    {
      foreach (System.Collections.Generic.KeyValuePair<long,QueueSet> item in activeMessage)
      {
        System.Collections.Generic.KeyValuePair<long,QueueSet> button = item;
        
        if (button.Value.lineAvailable.ExitToolbar == lineAvailable)
        {
          button.Value.lineAvailable.CloneMenuItem = PaneManagerContextEditor.SaveLine(6828)!=0;
        }
      }
    }
    
    /// <summary>
    /// Disposes every cached tile and then empties the cache.
    /// </summary>
    internal void ExitAssistant()
    {
      foreach (System.Collections.Generic.KeyValuePair<long,QueueSet> item in activeMessage)
      {
        item.Value.lineAvailable.Dispose();
      }
      
      activeMessage.Clear();
    }

    /// <summary>
    /// Guarded by a flag so the cache is released at most once; the parameter is not read.
    /// </summary>
    protected virtual void RebuildAddin(bool lineAvailable)
    {
      if ((this.lineAvailable ? 1 : 0)==PaneManagerContextEditor.SaveLine(6832))
      {
        ExitAssistant();
        
        this.lineAvailable = PaneManagerContextEditor.SaveLine(6836)!=0;
      }
    }

    public void Dispose()
    {
      RebuildAddin(PaneManagerContextEditor.SaveLine(6840)!=0);
      
      GC.SuppressFinalize(this);
    }
  }
}
