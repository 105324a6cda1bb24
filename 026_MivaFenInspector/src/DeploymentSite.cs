/*
 * Builds the character-to-pattern table that drawing code uses. RegisterProcess sets the two
 * marker characters, activeLog and valuesEnabled, then stores twelve ServerScope entries in
 * variableCache. Each entry is keyed by a character and holds a character, an integer and a byte
 * pattern from LoadPattern. VectorStream.DisableToolbar looks up each drawn character in
 * variableCache.
 */
namespace MivaFen.Inspector {
  public class DeploymentSite: CommanselneNoer {
  public DeploymentSite() {}
  public DeploymentSite(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    // Unlike the other RegisterProcess overrides shown, this one does not call the base version,
    // so only the values assigned below are set here.
    timerEnabled = (char)PaneManagerContextEditor.SaveLine(1291308);
    parentManager = (char)PaneManagerContextEditor.SaveLine(1291312);
    activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
    valuesEnabled = PaneManagerContextEditor.AttachDrive(1291316);
    // Every entry has the same shape: key character, stored character, integer, then a length key
    // and a data key for LoadPattern. A new entry copies this shape with new keys.
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291324)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291328), PaneManagerContextEditor.SaveLine(1291332), LoadPattern(1291336, 1291340));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291350)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291354), PaneManagerContextEditor.SaveLine(1291358), LoadPattern(1291362, 1291366));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291376)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291380), PaneManagerContextEditor.SaveLine(1291384), LoadPattern(1291388, 1291392));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291402)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291406), PaneManagerContextEditor.SaveLine(1291410), LoadPattern(1291414, 1291418));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291428)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291432), PaneManagerContextEditor.SaveLine(1291436), LoadPattern(1291440, 1291444));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291454)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291458), PaneManagerContextEditor.SaveLine(1291462), LoadPattern(1291466, 1291470));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291480)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291484), PaneManagerContextEditor.SaveLine(1291488), LoadPattern(1291492, 1291496));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291506)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291510), PaneManagerContextEditor.SaveLine(1291514), LoadPattern(1291518, 1291522));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291532)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291536), PaneManagerContextEditor.SaveLine(1291540), LoadPattern(1291544, 1291548));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291558)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291562), PaneManagerContextEditor.SaveLine(1291566), LoadPattern(1291570, 1291574));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291584)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291588), PaneManagerContextEditor.SaveLine(1291592), LoadPattern(1291596, 1291600));
    variableCache[(char)PaneManagerContextEditor.SaveLine(1291604)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1291608), PaneManagerContextEditor.SaveLine(1291612), LoadPattern(1291616, 1291620));
  }
  /// <summary>
  /// Allocates a byte array sized by the lookup at lengthKey and lets ToggleDatabase fill it from
  /// dataKey. A length of zero yields an empty pattern, and a negative length throws
  /// OverflowException.
  /// </summary>
  private static byte[] LoadPattern(int lengthKey, int dataKey) {
    byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(lengthKey)];
    PaneManagerContextEditor.ToggleDatabase(pattern, dataKey);
    return pattern;
  }
  }
}
