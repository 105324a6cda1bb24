/*
 * Exposes the bit-packed bitmap of a black-and-white surface as a readable stream, handing out its
 * bytes in order until all of them have been read.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.Core;
  using MivaFen.Rendering.RenderingSurfaces;
  using System;

  internal class DiskStack : QueueProvider
  {
    internal DiskStack(PdfBlackWhiteRenderingSurface surface)
      : base(surface)
    {
      // Rows are padded to whole bytes: width 10 and height 3 give 2 * 3 = 6 bytes.
      this.windowHandle = ((surface.nodePosition + 7) / 8) * surface.filterMap;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      if (this.windowHandle == 0 || this.lockLength == this.windowHandle)
      {
        return 0;
      }

      // Copies at most count bytes and advances lockLength by the amount copied. Once lockLength
      // reaches the total, Read returns 0.
      int bytes = (int)Math.Min(this.windowHandle - this.lockLength, count);
      Array.Copy(((PdfBlackWhiteRenderingSurface)this.optionsInitialized).Bitmap, (int)this.lockLength, buffer, offset, bytes);
      this.lockLength += bytes;
      return bytes;
    }
  }
}
