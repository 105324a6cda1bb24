/*
 * Base event-data class that stores the ContextInvoker given to its internal constructor and
 * exposes it read-only through DisableAssistant.
 */
namespace MivaFen.Inspector
{
  using System;
  
  public class ActivatorDesigner:System.EventArgs
  {
    protected ContextInvoker activeManager;
    
    // Constructor 
    internal ActivatorDesigner(ContextInvoker lineAvailable)
    {
      this.activeManager = lineAvailable;
    }
    
  // public properties 
  // property DisableAssistant 
    public ContextInvoker DisableAssistant
    {
      get { return activeManager; }
    }
  }
}
