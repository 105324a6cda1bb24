/*
 * Writes rendered spans into a strip surface whose rows are separate byte arrays, turning colours
 * into gray and alpha. Each method picks the target row by subtracting Bounds.Y1 and the column by
 * subtracting Bounds.X1, then passes that row to lineAvailable.RebuildFunction; EditOptions first
 * fills a scratch buffer, and JoinPage copies a rectangle row by row from another jagged surface.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering;
  using MivaFen.Rendering.RenderingSurfaces;

  internal class DialogService : FunctionEventArgs
  {
    private PdfGray8StripRenderingSurface surface;
    /// <summary>
    /// Scratch for EditOptions: 131072 bytes hold 65536 gray/alpha pairs, matching MaxPixels, so
    /// count must not exceed 65536.
    /// </summary>
    private byte[] buffer;
    private const int MaxPixels = 65536;

    internal DialogService(PdfGray8StripRenderingSurface surface)
    {
      this.surface = surface;
      buffer = new byte[131072];
    }

    internal override int QuotePage(int color)
    {
      byte alpha = (byte)(((color >> 24) & 0xFF));
      byte red = (byte)(((color >> 16) & 0xFF));
      byte green = (byte)(((color >> 8) & 0xFF));
      byte blue = (byte)(color & 0xFF);
      // Gray is the integer mean of the three channels, with alpha packed above it: 0x80306090
      // gives (48 + 96 + 144) / 3 = 96 and returns (128 << 8) | 96 = 32864.
      byte gray = (byte)((red + green + blue) / 3);
      return (alpha << 8) | gray;
    }

    internal override void AttachStream(GroupLoader scanline)
    {
      int row = scanline.ShowPage;
      int count = scanline.QuoteMethod();
      int index = 1;
      ConditionInfo c;
      byte[][] b = surface.Bitmap;
      for (; index <= count; index++)
      {
        c = scanline.lockToken[index];
        // Only the span's own row array is passed, so the offset is a column within that row
        // rather than a position in the whole bitmap.
        lineAvailable.RebuildFunction(b[row - surface.Bounds.Y1], c.valuesCount - surface.Bounds.X1, c.handlerCollection, scanline.reasonInitialized, scanline.rootQuery, c.userDataLength);
      }
    }

    internal override void EditOptions(int x, int y, int count, int[] colors, int colorOffset, byte[] covers, int coverOffset)
    {
      byte red;
      byte green;
      byte blue;
      byte alpha;
      byte[][] b;
      for (int i = 0; i < count; i++)
      {
        alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
        red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
        green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
        blue = (byte)(colors[colorOffset + i] & 0xFF);
        // The buffer is gray and alpha pairs, filled from its start, so the source offset is 0.
        buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
        buffer[2 * i + 1] = alpha;
      }

      b = surface.Bitmap;

      this.lineAvailable.RebuildFunction(b[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, buffer, 0, covers, coverOffset);
    }

    internal override void JoinPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
      byte[][] bitmap = ((ResourceFactory)source).Bitmap;

      int initialIndex = sourceX;
      int maskWidth = 0;
      byte[][] maskBuffer;

      // Without a mask one row of 0xFF is built and maskWidth stays 0, so k * maskWidth always
      // selects that row; with a mask maskWidth is 1 and mask row k is used, read from column
      // sourceX.
      if (mask == null)
      {
        initialIndex = 0;
        maskBuffer = new byte[1][];
        maskBuffer[0] = new byte[source.Width];

        for (int i = 0; i < maskBuffer[0].Length; i++)
        {
          maskBuffer[0][i] = 0xFF;
        }
      }
      else
      {
        maskWidth = 1;
        maskBuffer = ((PdfGray8StripRenderingSurface)mask).Bitmap;
      }
      byte[][] rows = surface.Bitmap;
      for (int k = 0; k < height; k++)
      {
        // The source row is picked relative to the source's own Bounds.Y1, and reading starts at
        // byte sourceX * 2.
        this.lineAvailable.RebuildFunction(rows[k + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, width, bitmap[k + sourceY - source.Bounds.Y1], sourceX * 2, maskBuffer[k * maskWidth], initialIndex);
      }
    }
  }
}
