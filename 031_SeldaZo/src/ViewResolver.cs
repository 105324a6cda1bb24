/*
 * Reads a black-and-white strip surface as a byte stream, row after row, copying from each strip
 * at the current position.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
  internal class ViewResolver : StubFactory
  {
    private int rowLength;

    internal ViewResolver(PdfBlackWhiteStripRenderingSurface surface)
      : base(surface)
    {
      // Total length in bytes, with each row padded to whole bytes: width 20 and height 3 give 3 *
      // 3 = 9.
      fontInstance = ((surface.Width + 7) / 8) * surface.Height;
    }

    internal int BatchBuildSymbol { get => rowLength;
      set => rowLength = value; }

    public override int Read(byte[] buffer, int offset, int count)
    {
      if (fontInstance == 0 || childNode == fontInstance)
      {
        return 0;
      }

      int bytesRead = (int)Math.Min(fontInstance - childNode, count);
      byte[][] strips = (categoryMap as PdfBlackWhiteStripRenderingSurface).Bitmap;
      // rowLength must be set through BatchBuildSymbol before reading; the position splits into a
      // strip index and an offset within it.
      int row = (int)(childNode / rowLength);
      int column = (int)(childNode % rowLength);
      childNode += bytesRead;
      int chunk;
      int remaining = bytesRead;
      while (remaining > 0)
      {
        // Copies up to the end of the current row, then continues at column 0 of the next one.
        chunk = Math.Min(remaining, rowLength - column);
        Array.Copy(strips[row], column, buffer, offset, chunk);
        remaining -= (rowLength - column);
        row++;
        column = 0;
        offset += chunk;
      }

      return bytesRead;
    }
  }
}
