/*
 * Computes a single check character and a separated display string for an AssemblySettings
 * variant. RegisterProcess replaces versions and currentPropStore after the base setup.
 * RebuildConnection turns logAvailable into a weighted, modular check character, and ListXmlFile
 * cuts the base display text into five fixed slices joined by two alternating separator strings.
 * Every constant comes from a keyed lookup.
 */
namespace MivaFen.Inspector {
  public class BitmapQueue: AssemblySettings {
  public BitmapQueue() {}
  public BitmapQueue(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    int[] versions = new int[PaneManagerContextEditor.SaveLine(1291624)];
    versions[PaneManagerContextEditor.SaveLine(1291628)] = PaneManagerContextEditor.SaveLine(1291632);
    versionInitialized = versions;
    currentPropStore = PaneManagerContextEditor.SaveLine(1291636) != 0;
  }
  protected internal override char[] RebuildConnection() {
    // Only the slot written at the looked-up result index is filled; any other slots stay '\0'.
    var result = new char[PaneManagerContextEditor.SaveLine(1291640)];
    var value = PaneManagerContextEditor.SaveLine(1291644);
    var cached = new int[PaneManagerContextEditor.SaveLine(1291648)];
    cached[PaneManagerContextEditor.SaveLine(1291652)] = PaneManagerContextEditor.SaveLine(1291656);
    cached[PaneManagerContextEditor.SaveLine(1291660)] = PaneManagerContextEditor.SaveLine(1291664);
    // Each visited character adds its code minus an offset, times the weight picked by its
    // position modulo a divisor, so the two filled weights cycle across positions. That divisor
    // must not exceed the cached array length.
    for(var i = PaneManagerContextEditor.SaveLine(1291668); i < logAvailable.Length; i += PaneManagerContextEditor.SaveLine(1291680)) {
      value += (logAvailable[i] - PaneManagerContextEditor.SaveLine(1291672)) * cached[i % PaneManagerContextEditor.SaveLine(1291676)];
    }
    // The sum is reduced to a remainder, subtracted from a constant, and shifted by a character
    // offset to give the stored character.
    value %= PaneManagerContextEditor.SaveLine(1291684);
    value = PaneManagerContextEditor.SaveLine(1291688) - value;
    result[PaneManagerContextEditor.SaveLine(1291692)] = (char)(PaneManagerContextEditor.SaveLine(1291696) + value);
    return result;
  }
  protected override string ListXmlFile() {
    var text = base.ListXmlFile();
    var parts = new string[PaneManagerContextEditor.SaveLine(1291700)];
    // Substring throws ArgumentOutOfRangeException if the base text is shorter than any slice's
    // start plus length.
    parts[PaneManagerContextEditor.SaveLine(1291704)] = text.Substring(PaneManagerContextEditor.SaveLine(1291708), PaneManagerContextEditor.SaveLine(1291712));
    parts[PaneManagerContextEditor.SaveLine(1291716)] = IconConverterContextEditor.NavigateXmlFile(20506);
    parts[PaneManagerContextEditor.SaveLine(1291720)] = text.Substring(PaneManagerContextEditor.SaveLine(1291724), PaneManagerContextEditor.SaveLine(1291728));
    parts[PaneManagerContextEditor.SaveLine(1291732)] = IconConverterContextEditor.NavigateXmlFile(1317);
    parts[PaneManagerContextEditor.SaveLine(1291736)] = text.Substring(PaneManagerContextEditor.SaveLine(1291740), PaneManagerContextEditor.SaveLine(1291744));
    parts[PaneManagerContextEditor.SaveLine(1291748)] = IconConverterContextEditor.NavigateXmlFile(20506);
    parts[PaneManagerContextEditor.SaveLine(1291752)] = text.Substring(PaneManagerContextEditor.SaveLine(1291756), PaneManagerContextEditor.SaveLine(1291760));
    parts[PaneManagerContextEditor.SaveLine(1291764)] = IconConverterContextEditor.NavigateXmlFile(1317);
    parts[PaneManagerContextEditor.SaveLine(1291768)] = text.Substring(PaneManagerContextEditor.SaveLine(1291772), PaneManagerContextEditor.SaveLine(1291776));
    return string.Concat(parts);
  }
  }
}
