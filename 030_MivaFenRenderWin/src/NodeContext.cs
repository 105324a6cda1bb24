/*
 * Writes rendered spans into a byte surface as gray/alpha pairs, two bytes per pixel in one
 * row-major array. Byte offsets are ((row - Bounds.Y1) * Width + (x - Bounds.X1)) * 2.
 * AttachStream uses them for each span, EditOptions after converting colours into a scratch
 * buffer, and JoinPage for each row of a copied rectangle, and each passes the work to
 * lineAvailable.DisposePackage.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering;
  using MivaFen.Rendering.RenderingSurfaces;

  internal class NodeContext : FunctionEventArgs
  {
    private PdfByteRenderingSurface surface;
    /// <summary>
    /// Scratch for EditOptions: 32768 bytes are 16384 two-byte pixels, matching MaxPixels, so count
    /// must not exceed 16384.
    /// </summary>
    private byte[] buffer;
    private const int MaxPixels = 16384;

    internal NodeContext(PdfByteRenderingSurface surface)
    {
      this.surface = surface;
      buffer = new byte[32768];
    }

    internal override int QuotePage(int color)
    {
      byte alpha = (byte)(((color >> 24) & 0xFF));
      byte red = (byte)(((color >> 16) & 0xFF));
      byte green = (byte)(((color >> 8) & 0xFF));
      byte blue = (byte)(color & 0xFF);
      // Integer mean of the three channels: 0xFF0A0B0C gives (10 + 11 + 12) / 3 = 11, returned as
      // (255 << 8) | 11 = 65291.
      byte gray = (byte)((red + green + blue) / 3);
      return (alpha << 8) | gray;
    }

    internal override void AttachStream(GroupLoader scanline)
    {
      int row = scanline.ShowPage;

      for (int i = scanline.QuoteMethod(), j = 1; j <= i; j++)
      {
        ConditionInfo t = scanline.lockToken[j];
        // Example: row 5, span start 7, Bounds at (2, 3) and Width 100 give ((5 - 3) * 100 + (7 -
        // 2)) * 2 = 410.
        lineAvailable.DisposePackage(surface.Bitmap, ((row - surface.Bounds.Y1) * surface.Width + (t.valuesCount - surface.Bounds.X1)) * 2, t.handlerCollection, scanline.reasonInitialized, scanline.rootQuery, t.userDataLength);
      }
    }

    internal override void EditOptions(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
    {
      {
        byte red;
        byte green;
        byte blue;
        byte alpha;
        int i = 0;
        for (; i < count; i++)
        {
          alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
          red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
          green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
          blue = (byte)(colors[colorOffset + i] & 0xFF);
          buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
          buffer[2 * i + 1] = alpha;
        }
      }

      this.lineAvailable.DisposePackage(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, count, buffer, 0, covers, coverOffset);
    }

    internal override void JoinPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
      byte[] bitmap = ((PdfByteRenderingSurface)source).Bitmap;

      int initialIndex = sourceX;
      int maskWidth = source.Width;
      byte[] maskBuffer;

      // With no mask, a 0xFF row with maskWidth 0 and initialIndex 0 gives every row full coverage
      // from offset 0; a Gray8 mask is read at k * source.Width + sourceX.
      if (mask == null)
      {
        initialIndex = 0;
        maskWidth = 0;

        maskBuffer = new byte[source.Width];
        for (int i = 0; i < maskBuffer.Length; i++)
        {
          maskBuffer[i] = 0xFF;
        }
      }
      else
      {
        maskBuffer = ((PdfGray8RenderingSurface)mask).Bitmap;
      }
      for (int k = 0; k < height; k++)
      {
        this.lineAvailable.DisposePackage(surface.Bitmap, ((k + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 2, width, bitmap, ((k + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBuffer, (k * maskWidth + initialIndex));
      }
    }
  }
}
