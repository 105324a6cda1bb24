using MivaFen.Graphics.Fonts.Otf;
using System.IO;
namespace MivaFen.Uwp {
  /// <summary>
  /// Class manage ranges with in format 2 lookup
  /// </summary>
  internal class LineLoader: ProcessOptions {
    private ushort[] address;
    internal LineLoader() : base() {
      this.uriInstance = 2;
    }
    /// <summary>
    /// Create and fill with data lookup format 2 class
    /// </summary>
    internal static LineLoader BuildContext(Stream versionID) {
      // Create lookup instance
      LineLoader responder = new LineLoader();
      // Read length of array
      ushort addresses = LineLoader.QuoteFile(versionID, ref responder.isValid);
      // Create array
      if(responder.isValid) {
        // Each range is three values: start glyph, end glyph, value. For example, 4 ranges means
        // 12 ushorts.
        responder.address = new ushort[addresses * 3];
        // Read array
        LineLoader.DisconnectOptions(versionID, responder.address, ref responder.isValid);
      }
      return responder;
    }
    /// <summary>
    /// Get coverage index when format lookup is 2
    /// </summary>
    /// <param name="versionID">Glyph index</param>
    /// <returns>Coverage index</returns>
    internal override int RemoveVector(int versionID) {
      // Find coverage
      for (int index = 0; index < this.address.Length; index += 3) {
        if ((this.address[index] <= versionID) && (versionID <= this.address[index + 1])) {
          return this.address[index + 2];
        }
      }
      return -1;
    }
  }
}
