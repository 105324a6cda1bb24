/*
 * Produces the encoded text for an ActionToken variant. RegisterMenuItem appends a check character
 * computed from a slice of logAvailable. ListXmlFile and AttachSelection both call it and build on
 * its result: the first interleaves keyed separator strings with slices, and the second frames it
 * with optional marker runs, a character run and one character from RebuildConnection.
 */
namespace MivaFen.Inspector {
  public class LineToken: ActionToken {
  public LineToken() {}
  public LineToken(string lineAvailable): base(lineAvailable) {}
  protected override void RegisterProcess() {
    base.RegisterProcess();

    activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
    int[] versions = new int[PaneManagerContextEditor.SaveLine(1290920)];
    versions[PaneManagerContextEditor.SaveLine(1290924)] = PaneManagerContextEditor.SaveLine(1290928);
    versionInitialized = versions;
    currentPropStore = PaneManagerContextEditor.SaveLine(1290932) != 0;
    syncObjectID = PaneManagerContextEditor.SaveLine(1290936) != 0;
  }
  protected override string ListXmlFile() {
    // The slices below index into text that already carries the appended check character, so its
    // length is logAvailable's length plus one.
    string text = RegisterMenuItem();

    var parts = new string[PaneManagerContextEditor.SaveLine(1290940)];
    parts[PaneManagerContextEditor.SaveLine(1290944)] = IconConverterContextEditor.NavigateXmlFile(54738);
    parts[PaneManagerContextEditor.SaveLine(1290948)] = text.Substring(PaneManagerContextEditor.SaveLine(1290952), PaneManagerContextEditor.SaveLine(1290956));
    parts[PaneManagerContextEditor.SaveLine(1290960)] = IconConverterContextEditor.NavigateXmlFile(55072);
    parts[PaneManagerContextEditor.SaveLine(1290964)] = text.Substring(PaneManagerContextEditor.SaveLine(1290968), PaneManagerContextEditor.SaveLine(1290972));
    parts[PaneManagerContextEditor.SaveLine(1290976)] = IconConverterContextEditor.NavigateXmlFile(1317);
    // This single-argument Substring keeps everything from the start offset to the end, including
    // the check character.
    parts[PaneManagerContextEditor.SaveLine(1290980)] = text.Substring(PaneManagerContextEditor.SaveLine(1290984));
    return string.Concat(parts);
  }
  protected internal override string RegisterMenuItem() {
    // Only this slice of logAvailable feeds the check, yet the character is appended to the whole
    // of logAvailable. Substring throws if logAvailable is shorter than the slice.
    string message = logAvailable.Substring(PaneManagerContextEditor.SaveLine(1290988), PaneManagerContextEditor.SaveLine(1290992));

    var calcPartToken = PaneManagerContextEditor.SaveLine(1290996);
    var evenPartToken = PaneManagerContextEditor.SaveLine(1291000);
    // Positions whose index matches the chosen remainder add their code minus an offset to one
    // total. All other positions add a weighted value to the second total.
    for (var i = PaneManagerContextEditor.SaveLine(1291004); i < message.Length; i += PaneManagerContextEditor.SaveLine(1291028)) {
      if (i % PaneManagerContextEditor.SaveLine(1291008) == PaneManagerContextEditor.SaveLine(1291012)) {
        calcPartToken += message[i] - PaneManagerContextEditor.SaveLine(1291016);
      } else {
        evenPartToken += PaneManagerContextEditor.SaveLine(1291020) * (message[i] - PaneManagerContextEditor.SaveLine(1291024));
      }
    }
    var number = (calcPartToken + evenPartToken) % PaneManagerContextEditor.SaveLine(1291032);
    // When the sum is already a multiple of the base the subtraction yields the base itself,
    // so the result is reduced modulo the base to give zero in that case.
    number = (PaneManagerContextEditor.SaveLine(1291036) - number) % PaneManagerContextEditor.SaveLine(1291036);

    // The final remainder is shifted by a character offset and cast to char, giving the one
    // appended character.
    return logAvailable + ((char)(number + PaneManagerContextEditor.SaveLine(1291040))).ToString();
  }
  protected override string AttachSelection() {
    // A marker run is empty when its marker character is '\0' or namesLength is false.
    var start = timerEnabled != 0 && namesLength ? new string(timerEnabled, PaneManagerContextEditor.SaveLine(1291044)) : "";
    var final = parentManager != 0 && namesLength ? new string(parentManager, PaneManagerContextEditor.SaveLine(1291048)) : "";

    string allUuids = new string((char)PaneManagerContextEditor.SaveLine(1291052), PaneManagerContextEditor.SaveLine(1291056));

    // The returned array is indexed below, so it must be non-null and longer than the looked-up
    // index.
    char[] guid = RebuildConnection();

    string text = RegisterMenuItem();

    var parts = new string[PaneManagerContextEditor.SaveLine(1291060)];
    parts[PaneManagerContextEditor.SaveLine(1291064)] = start;
    parts[PaneManagerContextEditor.SaveLine(1291068)] = allUuids;
    // ChangeMemory receives the text with its check character already appended.
    parts[PaneManagerContextEditor.SaveLine(1291072)] = ChangeMemory(text);
    parts[PaneManagerContextEditor.SaveLine(1291076)] = guid[PaneManagerContextEditor.SaveLine(1291080)].ToString();
    parts[PaneManagerContextEditor.SaveLine(1291084)] = final;
    text = string.Concat(parts);

    return text;
  }
  }
}
