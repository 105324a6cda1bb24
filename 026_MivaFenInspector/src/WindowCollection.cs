namespace MivaFen.Inspector
{
  using System;
  
  /// <summary>
  /// Base for the viewer's event arguments; the protected constructor means only subclasses are
  /// created.
  /// </summary>
  public class WindowCollection:System.EventArgs
  {
    protected WindowCollection()
    {
    }
  }
  
  /// <summary>
  /// Event data carrying a TeltanexEventArgs, a rectangle and a NetworkScope, all fixed at
  /// construction.
  /// </summary>
  public class ComponentSerializer:MivaFen.Inspector.WindowCollection
  {
    private TeltanexEventArgs lineAvailable;
    private System.Drawing.Rectangle managerInitialized;
    private NetworkScope activeMessage;
    
    // Constructor 
    internal ComponentSerializer(TeltanexEventArgs lineAvailable, System.Drawing.Rectangle managerInitialized, NetworkScope activeMessage)
    {
      this.managerInitialized = managerInitialized;
      this.lineAvailable = lineAvailable;
      this.activeMessage = activeMessage;
    }
    
  // public properties 
  // property ToggleDatabase 
    public TeltanexEventArgs ToggleDatabase
    {
      get { return lineAvailable; }
    }
    
  // property EditConfig 
    public System.Drawing.Rectangle EditConfig
    {
      get { return managerInitialized; }
    }
    
  // property RemoveProcess 
    public NetworkScope RemoveProcess
    {
      get { return activeMessage; }
    }
  }
  
  /// <summary>
  /// Event data with a TeltanexEventArgs, a ProjectQueue and a string; the constructor takes the
  /// string last but stores it alongside the others.
  /// </summary>
  public class TreeNodeFactory:MivaFen.Inspector.WindowCollection
  {
    private TeltanexEventArgs lastPropStore;
    private string childVariable;
    private ProjectQueue messageCollection;
    
    // Constructor 
    internal TreeNodeFactory(TeltanexEventArgs lineAvailable, ProjectQueue managerInitialized, string activeMessage)
    {
      this.lastPropStore = lineAvailable;
      this.childVariable = activeMessage;
      this.messageCollection = managerInitialized;
    }
    
  // public properties 
  // property DisposeMethod 
    public TeltanexEventArgs DisposeMethod
    {
      get { return lastPropStore; }
    }
    
  // property ExitAssistant 
    public string ExitAssistant
    {
      get { return childVariable; }
    }
    
  // property EditSymbol 
    public ProjectQueue EditSymbol
    {
      get { return messageCollection; }
    }
  }
}
