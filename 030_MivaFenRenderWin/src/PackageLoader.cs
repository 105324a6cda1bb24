/*
 * Writes rendered spans into a surface whose rows are separate byte arrays of gray/alpha pairs,
 * two bytes per pixel. Each method picks the row array by subtracting Bounds.Y1 and doubles the
 * column after subtracting Bounds.X1. AttachStream does this for each span, EditOptions after
 * converting colours into a scratch buffer, and JoinPage for each row of a rectangle copied from
 * another such surface, with lineAvailable.DisposePackage doing the per-row work.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering;
  using MivaFen.Rendering.RenderingSurfaces;

  internal class PackageLoader : FunctionEventArgs
  {
    private ResourceFactory surface;
    /// <summary>
    /// Scratch for EditOptions: 131072 bytes hold 65536 two-byte pixels, matching MaxPixels, so
    /// count must not exceed 65536.
    /// </summary>
    private byte[] buffer;
    private const int MaxPixels = 65536;

    internal PackageLoader(ResourceFactory surface)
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
        // Example: a span starting at 7 with Bounds.X1 of 2 begins at byte (7 - 2) * 2 = 10 within
        // its row.
        lineAvailable.DisposePackage(b[row - surface.Bounds.Y1], (c.valuesCount - surface.Bounds.X1) * 2, c.handlerCollection, scanline.reasonInitialized, scanline.rootQuery, c.userDataLength);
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
        buffer[2 * i + 0] = (byte)((red + green + blue) / 3);
        buffer[2 * i + 1] = alpha;
      }

      b = surface.Bitmap;

      this.lineAvailable.DisposePackage(b[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, count, buffer, 0, covers, coverOffset);
    }

    internal override void JoinPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
      byte[][] bitmap = ((ResourceFactory)source).Bitmap;

      int initialIndex = sourceX;
      int maskWidth = 0;
      byte[][] maskBuffer;

      // With no mask one 0xFF row is used with maskWidth 0, so k * 0 selects it every time at
      // offset 0; a mask sets maskWidth 1, so mask row k is used from column sourceX.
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
        // The source row is taken relative to source.Bounds.Y1 and read from byte sourceX * 2.
        this.lineAvailable.DisposePackage(rows[k + targetY - surface.Bounds.Y1], (targetX - surface.Bounds.X1) * 2, width, bitmap[k + sourceY - source.Bounds.Y1], sourceX * 2, maskBuffer[k * maskWidth], initialIndex);
      }
    }
  }
}
