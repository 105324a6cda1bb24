/*
 * Reads a header holding a first and a last index plus a 32-bit offset, then parses one entry per
 * index in that range through BookmarkEditor.
 */
using System.IO;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Win
{
  internal class DialogTree : OtfTable
  {
    private ushort firstIndex;
    private ushort lastIndex;
    private BookmarkEditor entries;

    internal DialogTree()
    {

    }

    internal ushort ReducePackage
    {
      get
      {
        return this.firstIndex;
      }
    }

    internal ushort ShowActivity
    {
      get
      {
        return this.lastIndex;
      }
    }

    internal BookmarkEditor CleanStream
    {
      get
      {
        return this.entries;
      }
    }

    internal static DialogTree ToggleAspect(System.IO.Stream stream, uint length, uint offset)
    {
      long pos = stream.Position;
      DialogTree table = new DialogTree();

      // The length check runs only for a positive length.
      if (length > 0)
      {
        table.IsValid = pos + length <= stream.Length;
      }

      table.firstIndex = OtfTable.IncreaseMemory(stream, ref table.isValid);
      table.lastIndex = OtfTable.IncreaseMemory(stream, ref table.isValid);
      uint itemOffset = OtfTable.ReduceStore(stream, ref table.isValid);

      // Unlike the header fields, the entries offset is added to the offset argument rather than
      // to the table's start position.
      stream.Seek((long)(offset + itemOffset), SeekOrigin.Begin);

      // The range is inclusive, so first 10 and last 12 gives 3 entries.
      table.entries = BookmarkEditor.ToggleAspect(stream, (uint)table.lastIndex - (uint)table.firstIndex + 1u);

      return table;
    }
  }
}
