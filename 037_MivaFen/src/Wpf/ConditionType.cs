/*
 * Reads a counted array of MemoryType records. Every record resolves its offset from the array's
 * own start, which is captured before the count is read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Wpf
{
  internal class ConditionType:OtfTable
  {
    public ConditionType()
      : base()
    {
    }
    internal static MemoryType[] ViewDrive(Stream handlerHeader)
    {
      MemoryType[] items = null;
      bool valid = true;
      // This is the base position for each record's offset, so it must be taken before the count
      // is consumed.
      uint LongOffset = (uint)handlerHeader.Position;
      ushort version = OtfTable.IncreaseCommand(handlerHeader, ref valid);
      items = new MemoryType[(int)version];
      for (ushort i = 0; i < version; i++)
      {
        // MemoryType restores the stream position after following its offset, so the records are
        // read back to back.
        items[(int)i] = MemoryType.ViewDrive(handlerHeader, LongOffset);
      }
      return items;
    }
  }
}
