/*
 * Writes rendered spans into a byte surface that holds four bytes per pixel in one row-major
 * array, with offsets counted from the bounds' X1, Y1 corner. AttachStream walks a scanline's
 * spans, EditOptions first unpacks packed colours into a scratch buffer, and JoinPage copies a
 * rectangle row by row; all three pass a byte offset into surface.Bitmap to
 * lineAvailable.DetachFunction.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering;
  using MivaFen.Rendering.RenderingSurfaces;

  internal class AssemblyStream : FunctionEventArgs
  {
    private PdfByteRenderingSurface surface;
    /// <summary>
    /// Scratch row for EditOptions: 131072 bytes are 32768 four-byte pixels, matching MaxPixels, so
    /// count must not exceed 32768.
    /// </summary>
    private byte[] buffer;
    private const int MaxPixels = 32768;

    internal AssemblyStream(PdfByteRenderingSurface surface)
    {
      this.surface = surface;
      buffer = new byte[131072];
    }

    internal override void AttachStream(GroupLoader scanline)
    {
      int row = scanline.ShowPage;

      // Spans are read from index 1 up to and including the count QuoteMethod returns.
      for (int i = scanline.QuoteMethod(), j = 1; j <= i; j++)
      {
        ConditionInfo t = scanline.lockToken[j];
        lineAvailable.DetachFunction(surface.Bitmap, ((row - surface.Bounds.Y1) * surface.Width + (t.valuesCount - surface.Bounds.X1)) * 4, t.handlerCollection, scanline.reasonInitialized, scanline.rootQuery, t.userDataLength);
      }
    }

    internal override void EditOptions(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
    {
      for (int j = 0; j < count; j++)
      {
        // The top byte goes last and the lower three keep their order, so 0x80112233 becomes 0x11,
        // 0x22, 0x33, 0x80.
        buffer[4 * j + 3] = (byte)((colors[colorOffset + j] >> 24) & 0xFF);
        buffer[4 * j + 0] = (byte)((colors[colorOffset + j] >> 16) & 0xFF);
        buffer[4 * j + 1] = (byte)((colors[colorOffset + j] >> 8) & 0xFF);
        buffer[4 * j + 2] = (byte)(colors[colorOffset + j] & 0xFF);
      }

      this.lineAvailable.DetachFunction(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 4, count, buffer, 0, covers, coverOffset);
    }

    internal override void JoinPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
      byte[] bitmap = ((PdfByteRenderingSurface)source).Bitmap;

      int initialIndex = sourceX;
      int maskWidth = source.Width;
      byte[] maskBuffer;

      // Without a mask a row of 0xFF bytes is built, and maskWidth 0 with initialIndex 0 makes
      // every row read it from offset 0; with a mask the offset is k * source.Width + sourceX.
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
        this.lineAvailable.DetachFunction(surface.Bitmap, ((k + targetY - surface.Bounds.Y1) * surface.Width + (targetX - surface.Bounds.X1)) * 4, width, bitmap, ((k + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBuffer, (k * maskWidth + initialIndex));
      }
    }
  }
}
