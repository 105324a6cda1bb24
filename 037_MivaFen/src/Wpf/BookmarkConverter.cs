/*
 * Reads a table of ushort values from a stream and answers lookups by the difference of two ids,
 * returning 0 for any difference that falls outside the table.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class BookmarkConverter : PackageSettings
  {
    private ushort[] addressDisposed;

    internal static BookmarkConverter ViewToolbox(Stream previousName, uint nextLog)
    {
      BookmarkConverter bookmarkConverter = new BookmarkConverter();
      // nextLog is the entry count; a count of 0 gives an empty table, so every lookup returns 0.
      bookmarkConverter.addressDisposed = new ushort[(int)nextLog];
      OtfTable.SearchSelection(previousName, bookmarkConverter.addressDisposed, ref bookmarkConverter.isValid);
      return bookmarkConverter;
    }

    internal override uint EditStub(ushort previousName, ushort nextLog)
    {
      // Example: ids 10 and 7 give index 3, the fourth entry; ids 7 and 10 give -3, which returns
      // 0.
      int index = previousName - nextLog;
      if (index < 0 || index >= this.addressDisposed.Length)
      {
        return 0U;
      }
      return (uint)this.addressDisposed[index];
    }
  }
}
