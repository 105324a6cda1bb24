using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Uwp {
  /// <summary>
  /// Class manage ranges with in format 1 lookup
  /// </summary>
  internal class DiskResolver: ProcessOptions {
    private ushort variableMap;
    /// <summary>
    /// Array store glyphs according to ranges
    /// </summary>
    private ushort[] handlerEnabled;
    /// <summary>
    /// uriInstance records which coverage layout this resolver handles.
    /// </summary>
    internal DiskResolver() : base() {
      this.uriInstance = 1;
    }
    /// <summary>
    /// Create and fill with data lookup format 1 class
    /// </summary>
    internal static DiskResolver BatchBuildMemory(Stream versionID) {
      DiskResolver interval = new DiskResolver();
      // Read data in big endian order
      interval.variableMap = DiskResolver.QuoteFile(versionID, ref interval.isValid);
      // Read length of array
      ushort addresses = DiskResolver.QuoteFile(versionID, ref interval.isValid);
      // Create array of glyph indices
      if(interval.isValid) {
          interval.handlerEnabled = new ushort[addresses];
        // Read data in big endian order
        DiskResolver.DisconnectOptions(versionID, interval.handlerEnabled, ref interval.isValid);
      }
      return interval;
    }
    /// <summary>
    /// Get glyph index when format lookup is 1
    /// </summary>
    /// <param name="versionID">Glyph index</param>
    /// <returns>Coverage index</returns>
    internal override int RemoveVector(int versionID) {
      // Example: variableMap 10 and glyph 12 give indent 2, so handlerEnabled[2] is returned.
      // Glyphs below the start or past the end return -1.
      int indent = versionID - this.variableMap;
      if(indent >= 0) {
        if(indent < this.handlerEnabled.Length) {
          // Return coverage index
          return this.handlerEnabled[indent];
        }
      }
      return -1;
    }
  }
}
