/*
 * Reads a record of two ushorts followed by a ushort array whose length is the second value, with
 * an optional check that a declared byte size fits in the stream.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
  internal class DiskStream : OtfTable
  {
    private ushort queryLength;

    private ushort variableMap;

    private ushort[] fontEnabled;

    internal ushort ViewTextFile
    {
      get
      {
        return this.queryLength;
      }
      set
      {
        this.queryLength = value;
      }
    }

    internal ushort ViewImage
    {
      get
      {
        return this.variableMap;
      }
      set
      {
        this.variableMap = value;
      }
    }

    internal ushort[] UncheckDialog
    {
      get
      {
        return this.fontEnabled;
      }
      set
      {
        this.fontEnabled = value;
      }
    }

    internal static DiskStream ViewToolbox(Stream previousName, int nextLog)
    {
      // The position is taken before reading so that the size check measures from the start of the
      // record.
      long position = previousName.Position;
      DiskStream diskStream = new DiskStream();
      // Only a positive size is checked. Example: position 100, size 20 and stream length 110 set
      // IsValid to false, and reading still continues.
      if (nextLog > 0)
      {
        diskStream.IsValid = (position + (long)nextLog <= previousName.Length);
      }
      diskStream.queryLength = OtfTable.PrintBookmark(previousName, ref diskStream.isValid);
      diskStream.variableMap = OtfTable.PrintBookmark(previousName, ref diskStream.isValid);
      // The array length comes from ViewImage, so a count of 0 gives an empty array.
      diskStream.fontEnabled = new ushort[(int)diskStream.variableMap];
      OtfTable.SearchSelection(previousName, diskStream.fontEnabled, ref diskStream.isValid);
      return diskStream;
    }
  }
}
