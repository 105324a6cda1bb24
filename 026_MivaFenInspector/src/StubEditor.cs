/*
 * Performs the same computation as BitmapQueue with separate lookup keys. RegisterProcess swaps in
 * its version array and currentPropStore after the base setup. RebuildConnection derives one check
 * character from the weighted character codes of logAvailable, and ListXmlFile splits the base
 * text into five slices joined by two alternating separators.
 */
namespace MivaFen.Inspector {
  public class StubEditor: AssemblySettings {
  public StubEditor() {}
  public StubEditor(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291900)];
    versions[PaneManagerContextEditor.SaveLine(1291904)] = PaneManagerContextEditor.SaveLine(1291908);
    versionInitialized = versions;
    currentPropStore = PaneManagerContextEditor.SaveLine(1291912) != 0;
  }
  protected internal override char[] RebuildConnection() {
    // The result array may be longer than one, but only the slot written at the end holds a value;
    // the rest stay '\0'.
    var result = new char[PaneManagerContextEditor.SaveLine(1291916)];
    var value = PaneManagerContextEditor.SaveLine(1291920);
    var cached = new int[PaneManagerContextEditor.SaveLine(1291924)];
    cached[PaneManagerContextEditor.SaveLine(1291928)] = PaneManagerContextEditor.SaveLine(1291932);
    cached[PaneManagerContextEditor.SaveLine(1291936)] = PaneManagerContextEditor.SaveLine(1291940);
    // Start, step and weight divisor all come from lookups. Each visited character adds its code
    // minus an offset, times the weight at i modulo the divisor.
    for(var i = PaneManagerContextEditor.SaveLine(1291944); i < logAvailable.Length; i += PaneManagerContextEditor.SaveLine(1291956)) {
      value += (logAvailable[i] - PaneManagerContextEditor.SaveLine(1291948)) * cached[i % PaneManagerContextEditor.SaveLine(1291952)];
    }
    // Reducing the sum and then subtracting it from a constant gives a complement value, which is
    // offset into a character.
    value %= PaneManagerContextEditor.SaveLine(1291960);
    value = PaneManagerContextEditor.SaveLine(1291964) - value;
    result[PaneManagerContextEditor.SaveLine(1291968)] = (char)(PaneManagerContextEditor.SaveLine(1291972) + value);
    return result;
  }
  protected override string ListXmlFile() {
    // The slices use fixed offsets into the base text, so a shorter base string makes Substring
    // throw ArgumentOutOfRangeException.
    var text = base.ListXmlFile();
    var parts = new string[PaneManagerContextEditor.SaveLine(1291976)];
    parts[PaneManagerContextEditor.SaveLine(1291980)] = text.Substring(PaneManagerContextEditor.SaveLine(1291984), PaneManagerContextEditor.SaveLine(1291988));
    parts[PaneManagerContextEditor.SaveLine(1291992)] = IconConverterContextEditor.NavigateXmlFile(20506);
    parts[PaneManagerContextEditor.SaveLine(1291996)] = text.Substring(PaneManagerContextEditor.SaveLine(1292000), PaneManagerContextEditor.SaveLine(1292004));
    parts[PaneManagerContextEditor.SaveLine(1292008)] = IconConverterContextEditor.NavigateXmlFile(1317);
    parts[PaneManagerContextEditor.SaveLine(1292012)] = text.Substring(PaneManagerContextEditor.SaveLine(1292016), PaneManagerContextEditor.SaveLine(1292020));
    parts[PaneManagerContextEditor.SaveLine(1292024)] = IconConverterContextEditor.NavigateXmlFile(20506);
    parts[PaneManagerContextEditor.SaveLine(1292028)] = text.Substring(PaneManagerContextEditor.SaveLine(1292032), PaneManagerContextEditor.SaveLine(1292036));
    parts[PaneManagerContextEditor.SaveLine(1292040)] = IconConverterContextEditor.NavigateXmlFile(1317);
    parts[PaneManagerContextEditor.SaveLine(1292044)] = text.Substring(PaneManagerContextEditor.SaveLine(1292048), PaneManagerContextEditor.SaveLine(1292052));
    return string.Concat(parts);
  }
  }
}
