/*
 * XmlFileList pairs two strings. Its constructor rejects only a null second value, while the
 * Publish setter also rejects empty, and a null first value is stored as an empty string.
 * DockingPane is a Collection of these pairs. When its HideSolution flag matches a constant, it
 * mirrors each insert, replace and remove into a QueueOptions stored under namesAvailable in the
 * owner's GenerateResource. Each mirrored entry is a QueueOptions of two ControlConverters,
 * Publish first and then OrderPackage. OrderPackage looks up a position by Publish text.
 */
using System;
using System.Collections.ObjectModel;
namespace MivaFen.Inspector {
  public class XmlFileList {
    private string firstContainer;
    private string activeAddress;
    /// <summary>
    /// A null second argument throws ArgumentNullException, but an empty string is accepted here
    /// even though the Publish setter would refuse it.
    /// </summary>
    public XmlFileList(string firstContainer, string activeAddress) {
      if (activeAddress == null) {
        throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(50041));
      }
      this.firstContainer = firstContainer ?? "";
      this.activeAddress = activeAddress;
    }
    internal static XmlFileList HideSolution(string firstContainer, string activeAddress) {
      return new XmlFileList(firstContainer, activeAddress);
    }
    public string OrderPackage {
      get { return firstContainer; }
      set { firstContainer = value ?? ""; }
    }
    public string Publish {
      get { return activeAddress; }
      set {
        if (string.IsNullOrEmpty(value)) {
          throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(186493), ImageOptionsAspectDesigner.BuildDomain(186504));
        }
        activeAddress = value;
      }
    }
  }
  public class DockingPane : Collection<XmlFileList> {
    private OutlineService firstContainer;
    private bool activeAddress;
    internal DockingPane(OutlineService firstContainer) {
      this.firstContainer = firstContainer;
    }
    internal bool HideSolution {
      get { return activeAddress; }
      set { activeAddress = value; }
    }
    /// <summary>
    /// The mirror is changed before base.InsertItem, so if the QueueOptions call throws, the
    /// collection itself stays unchanged. Positions in the mirror and the collection must stay
    /// aligned for SetItem and RemoveItem to reach the matching entry.
    /// </summary>
    protected override void InsertItem(int index, XmlFileList newItem) {
      if (activeAddress == (PaneScopeAspectDesigner.HideSolution(1638079) != 0)) {
        QueueOptions optionsCache = firstContainer.GenerateResource[SolutionEventArgs.namesAvailable] as QueueOptions;
        QueueOptions optionsToSave = new QueueOptions();
        optionsToSave.DisposeOutline(new ControlConverter(newItem.Publish));
        optionsToSave.DisposeOutline(new ControlConverter(newItem.OrderPackage));
        optionsCache.DeleteProject(index, optionsToSave);
      }
      base.InsertItem(index, newItem);
    }
    protected override void SetItem(int index, XmlFileList newItem) {
      if (activeAddress == (PaneScopeAspectDesigner.HideSolution(1638083) != 0)) {
        QueueOptions optionsCache = firstContainer.GenerateResource[SolutionEventArgs.namesAvailable] as QueueOptions;
        QueueOptions optionsToSave = new QueueOptions();
        optionsToSave.DisposeOutline(new ControlConverter(newItem.Publish));
        optionsToSave.DisposeOutline(new ControlConverter(newItem.OrderPackage));
        optionsCache[index] = optionsToSave;
      }
      base.SetItem(index, newItem);
    }
    protected override void RemoveItem(int index) {
      if (activeAddress == (PaneScopeAspectDesigner.HideSolution(1638087) != 0)) {
        QueueOptions optionsCache = firstContainer.GenerateResource[SolutionEventArgs.namesAvailable] as QueueOptions;
        optionsCache.ReplaceTemplate(index);
      }
      base.RemoveItem(index);
    }
    /// <summary>
    /// Unlike the other overrides, this clears the mirror without checking the flag.
    /// </summary>
    protected override void ClearItems() {
      QueueOptions optionsCache = firstContainer.GenerateResource[SolutionEventArgs.namesAvailable] as QueueOptions;
      optionsCache.DeployPartition();
      base.ClearItems();
    }
    /// <summary>
    /// Linear search that returns the first index whose Publish equals the text by ordinal
    /// comparison, and a fixed fallback value when nothing matches.
    /// </summary>
    internal int OrderPackage(string firstContainer) {
      for (int sequence = PaneScopeAspectDesigner.HideSolution(1638091); sequence < Count; sequence += PaneScopeAspectDesigner.HideSolution(1638095)) {
        if (this[sequence].Publish == firstContainer) {
          return sequence;
        }
      }
      return PaneScopeAspectDesigner.HideSolution(1638099);
    }
  }
}
