/*
 * Sets the two marker characters after the base RegisterProcess, and its RebuildConnection returns
 * null, so this variant supplies no check-character array.
 */
namespace MivaFen.Inspector {
  public class DockingPaneEditor: RegistryToken {
  public DockingPaneEditor() {}
  public DockingPaneEditor(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    timerEnabled = (char)PaneManagerContextEditor.SaveLine(1291892);
    parentManager = (char)PaneManagerContextEditor.SaveLine(1291896);
  }
  protected internal override char[] RebuildConnection() {
    return null;
  }
  }
}
