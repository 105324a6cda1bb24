/*
 * Adjusts a ConditionDictionary after the base RegisterProcess runs, overwriting two flags, the
 * version list, namesID and syncObjectEnabled with integers read by key. RemoveImage returns a
 * string read by key.
 */
namespace MivaFen.Inspector {
  public class ActionHelper: ConditionDictionary {
  public ActionHelper() {}
  public ActionHelper(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    generatorID = PaneManagerContextEditor.SaveLine(1291808) != 0;
    @lock = PaneManagerContextEditor.SaveLine(1291812) != 0;

    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291816)];
    // The index read here must be below the array length read on the line above, or the assignment
    // throws IndexOutOfRangeException.
    versions[PaneManagerContextEditor.SaveLine(1291820)] = PaneManagerContextEditor.SaveLine(1291824);
    versionInitialized = versions;
    namesID = PaneManagerContextEditor.SaveLine(1291828);
    syncObjectEnabled = PaneManagerContextEditor.SaveLine(1291832);
  }
  protected override string RemoveImage() {
    return IconConverterContextEditor.NavigateXmlFile(55084);
  }
  }
}
