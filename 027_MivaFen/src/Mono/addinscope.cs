/*
 * Reads a fixed run of single-byte values from the stream into an OtfTable subclass whose tag is
 * set in the constructor. LoadGroup creates the instance and, when given a length, checks that it
 * fits in the stream. It then fills the fields in call order, sharing one validity flag across all
 * reads.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class AddinScope : OtfTable
  {
    private sbyte ascender;
    private sbyte descender;
    private byte widthMax;
    private sbyte caretSlopeNumerator;
    private sbyte caretSlopeDenominator;
    private sbyte caretOffset;
    private sbyte minOriginSideBearing;
    private sbyte minAdvanceSideBearing;
    private sbyte maxBeforeBaseline;
    private sbyte minAfterBaseline;

    internal AddinScope()
    {
      this.tag = 1128418371;
    }

    internal static AddinScope LoadGroup(Stream stream, uint length)
    {
      long startPosition = stream.Position;
      AddinScope addinScope = new AddinScope();
      // With a length of zero the bounds check is skipped, and the flag keeps the value the
      // constructor left.
      if (length > 0U)
        addinScope.IsValid = startPosition + (long) length <= stream.Length;
      // Each byte is cast to sbyte, so a stored 254 becomes -2; only widthMax keeps the unsigned
      // value. The call order fixes which field each byte of the data lands in.
      addinScope.ascender = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.descender = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.widthMax = OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.caretSlopeNumerator = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.caretSlopeDenominator = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.caretOffset = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.minOriginSideBearing = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.minAdvanceSideBearing = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.maxBeforeBaseline = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      addinScope.minAfterBaseline = (sbyte) OtfTable.SearchDrive(stream, ref addinScope.isValid);
      byte padding = OtfTable.SearchDrive(stream, ref addinScope.isValid);
      OtfTable.SearchDrive(stream, ref addinScope.isValid);
      return addinScope;
    }
  }
}
