/*
 * Configures another ConditionDictionary. After the base setup it replaces the two flags, the
 * one-slot version array, namesID and syncObjectEnabled from its own lookup keys, and RemoveImage
 * supplies its keyed string.
 */
namespace MivaFen.Inspector {
  public class DockingPaneFactory: ConditionDictionary {
  public DockingPaneFactory() {}
  public DockingPaneFactory(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    generatorID = PaneManagerContextEditor.SaveLine(1291780) != 0;
    @lock = PaneManagerContextEditor.SaveLine(1291784) != 0;

    // The filled index must be below the looked-up length, or the assignment throws
    // IndexOutOfRangeException.
    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291788)];
    versions[PaneManagerContextEditor.SaveLine(1291792)] = PaneManagerContextEditor.SaveLine(1291796);
    versionInitialized = versions;
    namesID = PaneManagerContextEditor.SaveLine(1291800);
    syncObjectEnabled = PaneManagerContextEditor.SaveLine(1291804);
  }
  protected override string RemoveImage() {
    return IconConverterContextEditor.NavigateXmlFile(55077);
  }
  }
}
