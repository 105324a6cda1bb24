/*
 * MenuToken is a FunctionTable whose EditStub entries are read as MemoryAttribute, each with a
 * flag (ExitStub) and a text (OrderAction). Writes from Allocate, the ChangeVector setter,
 * SearchConnection and FreeCommand all end up in InsertProject or in the flag of one entry.
 * FindQueue, ClearDomain and ChangeVector read those flags back by scanning EditStub in order, so
 * the first flagged entry wins. SearchConnection and FreeCommand hold CleanPage at a fixed value
 * while they assign ChangeVector, then put the old value back. StreamTable is a mutable holder for
 * two strings, a string array and a StoreInvoker.
 */
using System;
namespace MivaFen.Inspector {
  public class MenuToken : FunctionTable {
    /// <summary>
    /// Builds a fresh attribute store: GenerateResource is filled with default entries keyed by
    /// SolutionEventArgs members, one of them a ControlConverter built from the constructor
    /// argument. SearchAction is derived from GenerateResource last, so it reflects every entry set
    /// above it.
    /// </summary>
    public MenuToken(string firstContainer)
      : base(firstContainer) {
      BuildDialog(firstContainer);
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1639063);
      GenerateResource[SolutionEventArgs.wrapperHandle] = SolutionEventArgs.lastPath;
      GenerateResource[SolutionEventArgs.versionInitialized] = new ControlConverter(firstContainer);
      GenerateResource[SolutionEventArgs.optionsToken] = SolutionEventArgs.propStoreInitialized;
      GenerateResource[SolutionEventArgs.userDataLength] = new QueueOptions();
      GenerateResource[SolutionEventArgs.nextFilter] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1639067));
      SearchAction = LineCollection.SplitBookmark(GenerateResource);
    }
    /// <summary>
    /// Adopts the supplied QueueType as GenerateResource instead of building defaults. Only when
    /// userDataDisposed is true does it store the argument in timer and recompute SearchAction.
    /// AttachAspect receives currentNode in both cases.
    /// </summary>
    internal MenuToken(string firstContainer, QueueType activeAddress, bool userDataDisposed, bool currentNode)
      : base(firstContainer) {
      BuildDialog(firstContainer);
      ListConfig = (ToolbarResolver)PaneScopeAspectDesigner.HideSolution(1639075);
      GenerateResource = activeAddress;
      if (userDataDisposed) {
        timer = firstContainer;
        SearchAction = LineCollection.SplitBookmark(GenerateResource);
      }
      AttachAspect(currentNode);
    }
    /// <summary>
    /// Reads one bit group of the shared DisposeActivator word: the getter masks the word and
    /// compares the result with a constant. The setter ORs in one mask or ANDs with another, then
    /// writes the whole word back, so bits outside the mask keep their values.
    /// </summary>
    public bool HidePartition {
      get {
        int sequence = DisposeActivator;
        return (sequence & PaneScopeAspectDesigner.HideSolution(1638791)) == PaneScopeAspectDesigner.HideSolution(1638795);
      }
      set {
        int sequence = DisposeActivator;
        if (value) {
          sequence |= PaneScopeAspectDesigner.HideSolution(1638799);
        }
        else {
          sequence &= PaneScopeAspectDesigner.HideSolution(1638803);
        }
        DisposeActivator = sequence;
      }
    }
    /// <summary>
    /// Same read-modify-write pattern on DisposeActivator as HidePartition, but with its own masks;
    /// the two properties share that one word.
    /// </summary>
    public bool UpdatePage {
      get {
        int sequence = DisposeActivator;
        return (sequence & PaneScopeAspectDesigner.HideSolution(1638807)) == PaneScopeAspectDesigner.HideSolution(1638811);
      }
      set {
        int sequence = DisposeActivator;
        if (value) {
          sequence |= PaneScopeAspectDesigner.HideSolution(1638815);
        }
        else {
          sequence &= PaneScopeAspectDesigner.HideSolution(1638819);
        }
        DisposeActivator = sequence;
      }
    }
    /// <summary>
    /// Scans EditStub from the start and returns the index of the first entry whose ExitStub is
    /// set. If no entry is set, or EditStub is empty, the starting value of phase comes back
    /// unchanged.
    /// </summary>
    public int FindQueue {
      get {
        int phase = PaneScopeAspectDesigner.HideSolution(1638823);
        for (int guide = PaneScopeAspectDesigner.HideSolution(1638827); guide < EditStub.Count; guide += PaneScopeAspectDesigner.HideSolution(1638831)) { 
          MemoryAttribute profileStub = EditStub[guide] as MemoryAttribute; 
          if (profileStub.ExitStub) {
            phase = guide;
            break;
          }
        }
        return phase;
      }
      // Values rejected by the two range comparisons throw ArgumentOutOfRangeException. One fixed
      // value resets every entry through InsertProject. Any other value assigns a fixed flag to
      // ExitStub of that single entry and leaves the other entries as they are.
      set {
        if (value < PaneScopeAspectDesigner.HideSolution(1638835)
            ? PaneScopeAspectDesigner.HideSolution(1638843) != 0
            : (value < EditStub.Count) == (PaneScopeAspectDesigner.HideSolution(1638839) != 0)) {
          throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(186208), ImageOptionsAspectDesigner.BuildDomain(186577));
        }
        if (value == PaneScopeAspectDesigner.HideSolution(1638847)) {
          InsertProject = PaneScopeAspectDesigner.HideSolution(1638851) != 0;
        }
        else {
          MemoryAttribute profileStub = EditStub[value] as MemoryAttribute;
          profileStub.ExitStub = PaneScopeAspectDesigner.HideSolution(1638855) != 0;
        }
      }
    }
    /// <summary>
    /// The getter calls FindQueue twice, so each read rescans EditStub. On the matching side of the
    /// comparison it returns that entry's OrderAction, read as DockingPaneSite, and otherwise null.
    /// The setter goes through Allocate, so assigning text selects an entry by matching
    /// OrderAction.
    /// </summary>
    internal string ChangeVector {
      get {
        if ((FindQueue == PaneScopeAspectDesigner.HideSolution(1638859)) == (PaneScopeAspectDesigner.HideSolution(1638863) != 0)) {
          string optionsValue = (EditStub[FindQueue] as DockingPaneSite).OrderAction;
          return optionsValue;
        }
        else {
          return null;
        }
      }
      set {
        Allocate(value);
      }
    }
    /// <summary>
    /// Write-only property that assigns the same flag to ExitStub on every EditStub entry. Allocate
    /// and the FindQueue setter use it to reset all entries at once.
    /// </summary>
    public bool InsertProject {
      set {
        for (int phase = PaneScopeAspectDesigner.HideSolution(1638939); phase < EditStub.Count; phase += PaneScopeAspectDesigner.HideSolution(1638943)) { 
          MemoryAttribute profileStub = EditStub[phase] as MemoryAttribute; 
          profileStub.ExitStub = value;
        }
      }
    }
    /// <summary>
    /// Returns OrderAction of the first entry whose ExitStub is set, or the empty string when none
    /// is set or EditStub is empty.
    /// </summary>
    protected override object ClearDomain() {
      for (int phase = PaneScopeAspectDesigner.HideSolution(1638947); phase < EditStub.Count; phase += PaneScopeAspectDesigner.HideSolution(1638951)) {
        MemoryAttribute profileStub = EditStub[phase] as MemoryAttribute;
        if (profileStub.ExitStub) {
          return profileStub.OrderAction;
        }
      }
      return "";
    }
    /// <summary>
    /// Handles three cases. Null resets all entries through InsertProject, and a boxed bool is
    /// applied to every entry. Anything else becomes text via ToString; all entries are reset, then
    /// the first entry whose OrderAction equals that text, by ordinal case-sensitive ==, gets its
    /// flag assigned. For example, the int 5 becomes "5", which matches an entry with OrderAction
    /// "5" but not one with "05".
    /// </summary>
    protected override void Allocate(object firstContainer) {
      if (firstContainer == null) {
        InsertProject = PaneScopeAspectDesigner.HideSolution(1638955) != 0;
      }
      else {
        if (firstContainer.GetType() == typeof(bool)) {
          InsertProject = (bool)firstContainer;
        }
        else {
          string value = firstContainer.ToString();
          InsertProject = PaneScopeAspectDesigner.HideSolution(1638959) != 0;
          for (int sequence = PaneScopeAspectDesigner.HideSolution(1638963); sequence < EditStub.Count; sequence += PaneScopeAspectDesigner.HideSolution(1638971)) { 
            MemoryAttribute profileStub = EditStub[sequence] as MemoryAttribute; 
            if (profileStub.OrderAction == value) {
              profileStub.ExitStub = PaneScopeAspectDesigner.HideSolution(1638967) != 0;
              break;
            }
          }
        }
      }
    }
    /// <summary>
    /// The == here compares object references, so the branch depends on whether the argument is the
    /// very same instance as SaveActivator. A null argument is stored as an ImageList of the empty
    /// string.
    /// </summary>
    protected override void NavigateDevice(object firstContainer) {
      if ((firstContainer == SaveActivator) == (PaneScopeAspectDesigner.HideSolution(1638975) != 0)) {
        string value = firstContainer != null ? firstContainer.ToString() : "";
        GenerateResource[SolutionEventArgs.previousName] = new ImageList(value);
      }
    }
    /// <summary>
    /// CleanEditor text is applied through ChangeVector while CleanPage is held at a fixed value.
    /// CleanPage is restored before base.SearchConnection, so the base sees the caller's value.
    /// </summary>
    internal override void SearchConnection(ConditionHelper firstContainer) {
      bool oldLock = CleanPage;
      CleanPage = PaneScopeAspectDesigner.HideSolution(1638979) != 0;
      if (firstContainer.CleanEditor.Length > PaneScopeAspectDesigner.HideSolution(1638983)) {
        // The start offset for Substring depends on whether CleanEditor begins with the prefix
        // string from BuildDomain, so that prefix can be dropped from the applied text.
        int seed = firstContainer.CleanEditor.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)) ? PaneScopeAspectDesigner.HideSolution(1638991) : PaneScopeAspectDesigner.HideSolution(1638987);
        ChangeVector = firstContainer.CleanEditor.Substring(seed);
      }
      CleanPage = oldLock;
      base.SearchConnection(firstContainer);
      // IncreaseDatabase takes precedence. Otherwise DeployProject is applied first and
      // InsertBookmark second, so when both qualify, InsertBookmark's bits decide HidePartition.
      if ((firstContainer.IncreaseDatabase == PaneScopeAspectDesigner.OrderPackage(1638995)) == (PaneScopeAspectDesigner.HideSolution(1639003) != 0)) {
        HidePartition = (firstContainer.IncreaseDatabase & PaneScopeAspectDesigner.HideSolution(1639007)) == PaneScopeAspectDesigner.HideSolution(1639011);
      }
      else {
        if ((firstContainer.DeployProject == PaneScopeAspectDesigner.OrderPackage(1639015)) == (PaneScopeAspectDesigner.HideSolution(1639023) != 0)) {
          HidePartition = (firstContainer.DeployProject & PaneScopeAspectDesigner.HideSolution(1639027)) == PaneScopeAspectDesigner.HideSolution(1639031);
        }
        if ((firstContainer.InsertBookmark == PaneScopeAspectDesigner.OrderPackage(1639035)) == (PaneScopeAspectDesigner.HideSolution(1639043) != 0)) {
          HidePartition = ((firstContainer.InsertBookmark & PaneScopeAspectDesigner.HideSolution(1639047)) == PaneScopeAspectDesigner.HideSolution(1639051)) == (PaneScopeAspectDesigner.HideSolution(1639055) != 0);
        }
      }
    }
    /// <summary>
    /// Applies the StreamTable's ReduceAspect text as the selection, using the same CleanPage
    /// save-and-restore pattern as SearchConnection.
    /// </summary>
    internal override void FreeCommand(StreamTable firstContainer) {
      bool oldLock = CleanPage;
      CleanPage = PaneScopeAspectDesigner.HideSolution(1639059) != 0;
      ChangeVector = firstContainer.ReduceAspect;
      CleanPage = oldLock;
    }
  }
  /// <summary>
  /// The constructor fills the three string-typed fields; Join is only ever assigned through its
  /// own setter.
  /// </summary>
  internal class StreamTable {
    private string firstContainer;
    private string activeAddress;
    private string[] userDataDisposed;
    private StoreInvoker currentNode;
    internal StreamTable(string firstContainer, string activeAddress, string[] userDataDisposed) {
      this.firstContainer = firstContainer;
      this.activeAddress = activeAddress;
      this.userDataDisposed = userDataDisposed;
    }
    internal string Publish {
      get { return firstContainer; }
      set { firstContainer = value; }
    }
    internal string ReduceAspect {
      get { return activeAddress; }
      set { activeAddress = value; }
    }
    internal string[] SplitBookmark {
      get { return userDataDisposed; }
      set { userDataDisposed = value; }
    }
    internal StoreInvoker Join {
      get { return currentNode; }
      set { currentNode = value; }
    }
  }
}
