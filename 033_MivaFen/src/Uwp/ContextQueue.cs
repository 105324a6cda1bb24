/*
 * Parses one record: a value from BuildReference kept as a RegistrySite, a 16-bit offset, and then
 * the LineFactory table found at that offset. The offset is resolved from a base the caller passes
 * in, and the stream position is put back afterwards, so MenuType can read its records one after
 * another in a loop.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp {
  internal class ContextQueue: OtfTable {
    private RegistrySite urlHeader;
    private ushort parentFilter;
    private LineFactory filterLength;
    internal ContextQueue() {
    }
    internal RegistrySite OpenAssembly {
      get { return urlHeader; }
      set { urlHeader = value;}
    }
    internal ushort QuoteEmulator {
      get { return parentFilter; }
      set { parentFilter=value; }
    }
    internal LineFactory ResolveStore {
      get { return filterLength; }
      set { filterLength=value; }
    }
    internal static ContextQueue OrderDirectory(Stream versionID, int lastData, long colorInitialized) {
      ContextQueue interval = new ContextQueue();
      if(lastData > 0) {
        interval.IsValid = versionID.Position + lastData <= versionID.Length;
      }
      interval.urlHeader = (RegistrySite) ContextQueue.BuildReference(versionID, ref interval.isValid);
      interval.parentFilter=ContextQueue.QuoteFile(versionID, ref interval.isValid);
      long globe = versionID.Position;
      // The jump target is colorInitialized plus the offset, so the offset counts from the
      // caller's base (MenuType passes its own table start), not from this record.
      long state = versionID.Seek(colorInitialized + interval.parentFilter, SeekOrigin.Begin);
      interval.filterLength = LineFactory.OrderDirectory(versionID, 0);
      // Restoring the position leaves the stream just after this record, where the next record in
      // the caller's loop begins.
      versionID.Position = globe;
      return interval;
    }
    public override string ToString () {
      return this.urlHeader.ToString();
    }
  }
}
