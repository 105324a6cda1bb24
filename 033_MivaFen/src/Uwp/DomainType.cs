/*
 * Reads a 16-bit count followed by that many 16-bit values into an array.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
  internal class DomainType: OtfTable {
    private ushort[] timerLength;
    internal DomainType() {
    }
    internal ushort[] ShowMenu {
      get { return timerLength; }
      set { timerLength=value; }
    }
    internal static DomainType OrderDirectory(Stream versionID) {
      DomainType interval = new DomainType();
      ushort offer = DomainType.QuoteFile(versionID, ref interval.isValid);
      // When the count is zero no array is made, so ShowMenu stays null rather than empty.
      if(offer > 0) {
        interval.timerLength=new ushort[offer];
        DomainType.DisconnectOptions(versionID, interval.timerLength, ref interval.isValid);
      }
      return interval;
    }
  }
}
