/*
 * Parses an alternate-set lookup: a format word, an offset to a coverage table, and offsets to
 * arrays of alternate glyphs. Clean uses the coverage to turn each glyph into a set index, then
 * takes that set's first glyph. DisconnectProcess answers only whether the coverage holds a glyph.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Uwp {
  internal class TreeNodeSettings : ConfigToken {
    /// <summary>
    /// Read first from the table and only exposed through GenerateFunction; no logic in this class
    /// depends on it.
    /// </summary>
    private ushort uriInstance;
    private ushort rootLog;
    /// <summary>
    /// Coverage that maps a glyph to an index into lineHeader.
    /// </summary>
    private ActivatorTree handlerAvailable;
    /// <summary>
    /// One array per alternate set, in the same order as the offsets in the table.
    /// </summary>
    private ushort[][] lineHeader;
    public TreeNodeSettings() {
    }
    internal ushort GenerateFunction {
      get { return uriInstance; }
      set { uriInstance = value; }
    }
    internal ushort ToggleXmlFile {
      get { return rootLog; }
      set { rootLog = value; }
    }
    internal ActivatorTree ListDeployment {
      get { return handlerAvailable; }
      set { handlerAvailable = value; }
    }
    internal ushort[][] EditAssistant {
      get { return lineHeader; }
      set { lineHeader = value;}
    }
    internal override bool DisconnectProcess(int versionID) {
      // ExitIcon returns -1 for an uncovered glyph, so any other value means the glyph is covered.
      if(this.handlerAvailable.ExitIcon(versionID) != -1) return true;
      return false;
    }
    internal static TreeNodeSettings OrderDirectory(Stream versionID) {
      long rawSource = versionID.Position;
      TreeNodeSettings desktop = new TreeNodeSettings();
      desktop.uriInstance = TreeNodeSettings.QuoteFile(versionID, ref desktop.isValid);
      desktop.rootLog = TreeNodeSettings.QuoteFile(versionID, ref desktop.isValid);
      // The number of alternate sets; the same number of 16-bit offsets follows it.
      ushort ending = TreeNodeSettings.QuoteFile(versionID, ref desktop.isValid);
      ushort[] logChannel = new ushort[ending];
      TreeNodeSettings.DisconnectOptions(versionID, logChannel, ref desktop.isValid);
      // With a zero coverage offset no coverage is read, and Clean then returns its input
      // unchanged.
      if (desktop.rootLog > 0) {
        long state = versionID.Seek(rawSource + desktop.rootLog, SeekOrigin.Begin);
        desktop.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
      }
      desktop.lineHeader = new ushort[ending][];
      for(int index = 0; index < ending; index++) {
        // Each set offset counts from the table start in rawSource. The set is stored as a 16-bit
        // count followed by that many glyphs.
        long state = versionID.Seek(rawSource + logChannel[index], SeekOrigin.Begin);
        ushort entry = TreeNodeSettings.QuoteFile(versionID, ref desktop.isValid);
        desktop.lineHeader[index] = new ushort[entry];
        TreeNodeSettings.DisconnectOptions(versionID, desktop.lineHeader[index], ref desktop.isValid);
      }
      return desktop;
    }
    /// <summary>
    /// Each covered glyph is replaced by the first glyph of its alternate set, and uncovered
    /// glyphs are kept. Example: input [a, b] with a covered by set [x, y] gives [x, b].
    /// </summary>
    internal override ushort[] Clean(params ushort[] versionID) {
      List<ushort> current = new List<ushort>(versionID.Length);
      // Without coverage the original array is returned as it came, not a copy.
      if(this.handlerAvailable != null) {
        for(int index = 0; index < versionID.Length; index++) {
          int target = this.handlerAvailable.ExitIcon(versionID[index]);
          // Example: if coverage maps glyph 40 to index 1 and lineHeader[1] is [90, 91], glyph 40
          // becomes 90. Glyph 41, uncovered, gives -1 and is kept. An index past the sets or an
          // empty set also keeps the glyph.
          if(target >= 0 && target < this.lineHeader.Length && this.lineHeader[target].Length > 0) {
            current.Add(this.lineHeader[target][0]);
          }else{
            current.Add(versionID[index]);
          }
        }
        // With coverage present the result is always a new array of the same length as the input.
        versionID = current.ToArray();
      }

      return versionID;
    }
    /// <summary>
    /// For debug purpose
    /// </summary>
    /// <returns>Substitution type name</returns>
    public override string ToString() {
      return "Alternate lookup";
    }
  }
}
