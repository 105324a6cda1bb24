using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using System.Collections.Generic;
namespace MivaFen.Uwp {
  internal class ActivatorTree: OtfTable {
    private Dictionary<int, int> activeCaption;
    internal ActivatorTree():base() {
      this.activeCaption = new Dictionary<int, int>();
    }
    /// <summary>
    /// Maps versionID[i] to i for the first lastData entries; a repeated glyph keeps its last
    /// index.
    /// </summary>
    internal ActivatorTree(int[] versionID, int lastData) : this() {
      for (int index = 0; index < lastData; index++) {
        this.activeCaption[versionID[index]] = index;
      }
    }
    internal static ActivatorTree OrderDirectory(Stream versionID) {
      // Validity flag
      bool logFilter = true;
      // Create lookup instance
      ActivatorTree messenger = new ActivatorTree();
      // Read format
      ushort format = ActivatorTree.QuoteFile(versionID, ref logFilter);
      // Read length of array
      ushort registry = ActivatorTree.QuoteFile(versionID, ref logFilter);
      // Compute elements count
      int logChannel = 0;
      // Format 1 is a plain glyph list and format 2 is triples of start, end and start index. Any
      // other format marks the data invalid and leaves the map empty.
      switch(format) {
        case 1:
          logChannel = registry;
          break;
        case 2:
          logChannel = registry * 3;
          break;
        default:
          logFilter = false;
          break;
      }
      // A zero count skips reading entirely, so an empty coverage matches no glyph.
      if(logChannel != 0) {
        // Create array
        ushort[] messages = new ushort[logChannel];
        // Read array
        ActivatorTree.DisconnectOptions(versionID, messages, ref logFilter);
        switch(format) {
          case 1:
            for (int index = 0; index < messages.Length; index++) {
              // Fill glyphs hash
              messenger.activeCaption[messages[index]] = index;
            }
            break;
          case 2:
            for (int index = 0; index < messages.Length; index += 3) {
              // Get start
              ushort start = messages[index];
              // Get end
              ushort end = messages[index + 1];
              // Get coverage index
              int notifier = messages[index + 2];
              // Indices increase across the range. Example: start 5, end 7, index 20 maps 5→20,
              // 6→21, 7→22.
              for (int prefix = start; prefix <= end; prefix++) {
                // Fill glyphs hash
                // add glyphs which match substitution or positioning requirements
                messenger.activeCaption[prefix] = notifier++;
              }
            }
            break;
          default:
            break;
        }
      }
      return messenger;
    }
    /// <summary>
    /// Returns the coverage index of a glyph, or -1 when it is not covered.
    /// </summary>
    internal int ExitIcon(int versionID) {
      // Return coverage position if glyph found
      if (this.activeCaption.ContainsKey(versionID)) {
        // Get coverage
        return this.activeCaption[versionID];
      }
      return -1;
    }
    internal bool DisconnectProcess(int versionID) {
      // Return true if glyph is part of substitution or positioning coverage
      return this.activeCaption.ContainsKey(versionID);
    }
    /// <summary>
    /// After removal the glyph is no longer reported as covered by any lookup.
    /// </summary>
    internal void CloseSymbol(int versionID) {
      // Delete item
      bool yes = this.activeCaption.Remove(versionID);
    }
  }
}
