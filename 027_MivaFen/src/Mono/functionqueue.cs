/*
 * A FormTable variant that loads one 16-bit offset per glyph and looks each offset up by its
 * position relative to the first glyph.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
  internal class FunctionQueue : FormTable
  {
    private ushort[] offsets;

    internal FunctionQueue()
    {
    }

    internal static FunctionQueue LoadGroup(Stream stream, uint count)
    {
      FunctionQueue functionQueue = new FunctionQueue();
      // The count is clamped to the whole 16-bit values left in the stream: with 10 bytes
      // remaining and a count of 8, it becomes 5 and the table is marked invalid.
      long maxCount = (stream.Length - stream.Position) / 2L;
      if (maxCount < 0L)
        maxCount = 0L;
      if ((long) count > maxCount)
      {
        functionQueue.isValid = false;
        count = (uint) maxCount;
      }
      functionQueue.offsets = new ushort[(int) count];
      OtfTable.UncheckNode(stream, functionQueue.offsets, ref functionQueue.isValid);
      return functionQueue;
    }

    internal override uint ExitDeployment(ushort glyphIndex, ushort firstGlyphIndex)
    {
      if ((int) glyphIndex - (int) firstGlyphIndex >= this.offsets.Length)
        return 0U;
      return (uint) this.offsets[(int) glyphIndex - (int) firstGlyphIndex];
    }
  }
}
