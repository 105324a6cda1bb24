/*
 * SolutionSite is a FunctionTable that either fills a default attribute store and configures two
 * EditStub entries, or adopts a supplied store. ReplaceServer reads and writes DisconnectMenuItem
 * on a fixed EditStub entry read as ActivatorTree. AllocatePane falls back to ReplaceServer
 * whenever the base value is the empty string.
 */
namespace MivaFen.Inspector {
  public class SolutionSite : FunctionTable {
    /// <summary>
    /// Follows the same order as DriveScope's public constructor: defaults first, then
    /// SearchAction, then AttachAspect, then the two EditStub entries. It uses a different
    /// wrapperHandle value, adds entries under nextFilter and containerPosition, and has no
    /// namesAvailable list.
    /// </summary>
    public SolutionSite(string firstContainer)
      : base(firstContainer) {
      BuildDialog(firstContainer);
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1638111);
      GenerateResource[SolutionEventArgs.wrapperHandle] = SolutionEventArgs.lastPath;
      GenerateResource[SolutionEventArgs.nextFilter] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1638115));
      GenerateResource[SolutionEventArgs.childContainer] = SolutionEventArgs.uriLength;
      GenerateResource[SolutionEventArgs.pathID] = SolutionEventArgs.userDataCache;
      GenerateResource[SolutionEventArgs.containerPosition] = SolutionEventArgs.lockHeader;
      double[] timerValues = new double[PaneScopeAspectDesigner.HideSolution(1638123)];
      timerValues[PaneScopeAspectDesigner.HideSolution(1638127)] = PaneScopeAspectDesigner.ReduceAspect(1638131);
      timerValues[PaneScopeAspectDesigner.HideSolution(1638139)] = PaneScopeAspectDesigner.ReduceAspect(1638143);
      GenerateResource[SolutionEventArgs.timerHandle] = new QueueOptions(timerValues);
      GenerateResource[SolutionEventArgs.uri] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1638151));
      GenerateResource[SolutionEventArgs.versionInitialized] = new ControlConverter(firstContainer);
      QueueType eventQueues = new QueueType();
      eventQueues[SolutionEventArgs.messageDisposed] = SolutionEventArgs.messageDisposed;
      eventQueues[SolutionEventArgs.queryToken] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1638159));
      GenerateResource[SolutionEventArgs.activeOutput] = eventQueues;
      SearchAction = LineCollection.SplitBookmark(GenerateResource);
      AttachAspect(PaneScopeAspectDesigner.HideSolution(1638167) != 0);
      EditStub[PaneScopeAspectDesigner.HideSolution(1638171)].FormatDisk = new ProcessStream((DeviceInvoker)PaneScopeAspectDesigner.HideSolution(1638175), PaneScopeAspectDesigner.ReduceAspect(1638179));
      EditStub[PaneScopeAspectDesigner.HideSolution(1638187)].DeployDockingPane = new OptionsOptions((byte)PaneScopeAspectDesigner.HideSolution(1638191), (byte)PaneScopeAspectDesigner.HideSolution(1638195), (byte)PaneScopeAspectDesigner.HideSolution(1638199));
    }
    /// <summary>
    /// Adopts the supplied store with no BuildDialog call and no defaults. timer and SearchAction
    /// are set only when userDataDisposed is true.
    /// </summary>
    internal SolutionSite(string firstContainer, QueueType activeAddress, bool userDataDisposed, bool currentNode)
      : base(firstContainer) {
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1638203);
      GenerateResource = activeAddress;
      if (userDataDisposed) {
        timer = firstContainer;
        SearchAction = LineCollection.SplitBookmark(GenerateResource);
      }
      AttachAspect(currentNode);
    }
    /// <summary>
    /// Getter and setter take the entry index from separate HideSolution constants.
    /// </summary>
    public string ReplaceServer {
      get { return (EditStub[PaneScopeAspectDesigner.HideSolution(1638103)] as ActivatorTree).DisconnectMenuItem; }
      set { (EditStub[PaneScopeAspectDesigner.HideSolution(1638107)] as ActivatorTree).DisconnectMenuItem = value; }
    }
    /// <summary>
    /// Only an exact empty string triggers the fallback, and a null base value is returned as it
    /// is. Setting writes only the base value, so ReplaceServer keeps its text.
    /// </summary>
    public override string AllocatePane {
      get {
        string activator = base.AllocatePane;
        if (activator == "") {
          activator = ReplaceServer;
        }
        return activator;
      }
      set { base.AllocatePane = value; }
    }
  }
}
