/*
 * Follows the same ConditionDictionary setup as the other subclasses here, with its own lookup
 * keys. The base RegisterProcess runs first, then the flags, versions, namesID and
 * syncObjectEnabled are replaced, and RemoveImage yields its own keyed string.
 */
namespace MivaFen.Inspector {
  public class ActivatorDictionary: ConditionDictionary {
  public ActivatorDictionary() {}
  public ActivatorDictionary(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    // A lookup of zero gives false, and any other value gives true.
    generatorID = PaneManagerContextEditor.SaveLine(1291864) != 0;
    @lock = PaneManagerContextEditor.SaveLine(1291868) != 0;

    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291872)];
    versions[PaneManagerContextEditor.SaveLine(1291876)] = PaneManagerContextEditor.SaveLine(1291880);
    versionInitialized = versions;
    namesID = PaneManagerContextEditor.SaveLine(1291884);
    syncObjectEnabled = PaneManagerContextEditor.SaveLine(1291888);
  }
  protected override string RemoveImage() {
    return IconConverterContextEditor.NavigateXmlFile(55098);
  }
  }
}
