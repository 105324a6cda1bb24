/*
 * Reads a range record made of a first glyph index, a last glyph index and an offset. It then
 * jumps to that offset and loads a FormTable sized to the range, exposing all three values through
 * read-only properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class AddinTable : OtfTable
  {
    private ushort firstGlyphIndex;
    private ushort lastGlyphIndex;
    private FormTable indexSubTable;

    internal AddinTable()
    {
    }

    internal ushort ToggleMenuItem
    {
      get
      {
        return this.firstGlyphIndex;
      }
    }

    internal ushort JoinAddin
    {
      get
      {
        return this.lastGlyphIndex;
      }
    }

    internal FormTable PublishMemory
    {
      get
      {
        return this.indexSubTable;
      }
    }

    internal static AddinTable LoadGroup(Stream stream, uint length, uint arrayOffset)
    {
      long startPosition = stream.Position;
      AddinTable addinTable = new AddinTable();
      if (length > 0U)
        addinTable.IsValid = startPosition + (long) length <= stream.Length;
      addinTable.firstGlyphIndex = OtfTable.ExitBitmap(stream, ref addinTable.isValid);
      addinTable.lastGlyphIndex = OtfTable.ExitBitmap(stream, ref addinTable.isValid);
      uint additionalOffset = OtfTable.CloneVector(stream, ref addinTable.isValid);
      // The target is absolute: arrayOffset 100 plus additionalOffset 24 seeks to byte 124, so the
      // final stream position depends on the subtable load rather than on this record's end.
      long newPosition = stream.Seek((long) (arrayOffset + additionalOffset), SeekOrigin.Begin);
      // The count covers both ends: first 10 and last 14 give 5 entries, while a last below first
      // wraps the unsigned subtraction to a very large count.
      addinTable.indexSubTable = FormTable.LoadGroup(stream, (uint) addinTable.lastGlyphIndex - (uint) addinTable.firstGlyphIndex + 1U);
      return addinTable;
    }
  }
}
