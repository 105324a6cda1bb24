/*
 * Configures a ConditionDictionary from its own keys. It replaces the flags, versions, namesID and
 * syncObjectEnabled after the base RegisterProcess, and RemoveImage returns a keyed string.
 */
namespace MivaFen.Inspector {
  public class DockingPaneTable: ConditionDictionary {
  public DockingPaneTable() {}
  public DockingPaneTable(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    // Each flag is true exactly when its looked-up integer is nonzero.
    generatorID = PaneManagerContextEditor.SaveLine(1291836) != 0;
    @lock = PaneManagerContextEditor.SaveLine(1291840) != 0;

    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291844)];
    versions[PaneManagerContextEditor.SaveLine(1291848)] = PaneManagerContextEditor.SaveLine(1291852);
    versionInitialized = versions;
    namesID = PaneManagerContextEditor.SaveLine(1291856);
    syncObjectEnabled = PaneManagerContextEditor.SaveLine(1291860);
  }
  protected override string RemoveImage() {
    return IconConverterContextEditor.NavigateXmlFile(55091);
  }
  }
}
