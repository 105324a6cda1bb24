/*
 * Three event-data classes derive from ActivatorDesigner, and each passes its ContextInvoker to
 * the base constructor. ActionService and SolutionToken each hold one read-write flag, seeded in
 * the constructor by comparing a SaveLine lookup with zero. DriveHelper is read-only: it exposes a
 * point, two ActionList values and a MouseButtons value, all fixed at construction.
 */
namespace MivaFen.Inspector
{
  public class ActionService:MivaFen.Inspector.ActivatorDesigner
  {
    private bool lineAvailable;
    
    // Constructor 
    public ActionService(ContextInvoker lineAvailable):base(lineAvailable)
    {
      // The flag is true whenever SaveLine returns a nonzero value, and callers can overwrite it
      // later through ReplaceTextFile.
      this.lineAvailable = PaneManagerContextEditor.SaveLine(7068)!=0;
    }
    
  // public properties 
  // property ReplaceTextFile 
    public bool ReplaceTextFile
    {
      get { return lineAvailable; }
      set { lineAvailable = value; }
    }
  }
  
  /// <summary>
  /// All four values are set once in the internal constructor and exposed only through getters, so
  /// only code in this assembly can create one and nothing can change it afterwards.
  /// </summary>
  public class DriveHelper:MivaFen.Inspector.ActivatorDesigner
  {
    private System.Drawing.Point managerInitialized;
    private ActionList activeMessage;
    private ActionList lastPropStore;
    private System.Windows.Forms.MouseButtons childVariable;
    
    // Constructor 
    internal DriveHelper(ContextInvoker lineAvailable, System.Drawing.Point managerInitialized, ActionList activeMessage, ActionList lastPropStore, System.Windows.Forms.MouseButtons childVariable):base(lineAvailable)
    {
      this.managerInitialized = managerInitialized;
      this.activeMessage = activeMessage;
      this.lastPropStore = lastPropStore;
      this.childVariable = childVariable;
    }
    
  // public properties 
  // property HidePartition 
    public System.Drawing.Point HidePartition
    {
      get { return managerInitialized; }
    }
    
  // property DetachStore 
    public ActionList DetachStore
    {
      get { return activeMessage; }
    }
    
  // property PublishReference 
    public ActionList PublishReference
    {
      get { return lastPropStore; }
    }
    
  // property ProcessMenu 
    public System.Windows.Forms.MouseButtons ProcessMenu
    {
      get { return childVariable; }
    }
  }
  
  public class SolutionToken:MivaFen.Inspector.ActivatorDesigner
  {
    private bool messageCollection;
    
    // Constructor 
    public SolutionToken(ContextInvoker lineAvailable):base(lineAvailable)
    {
      // This follows the same rule as ActionService: a nonzero SaveLine result means true, and
      // SelectMenuItem can replace the value later.
      messageCollection = PaneManagerContextEditor.SaveLine(7072)!=0;
    }
    
  // public properties 
  // property SelectMenuItem 
    public bool SelectMenuItem
    {
      get { return messageCollection; }
      set { messageCollection = value; }
    }
  }
}
