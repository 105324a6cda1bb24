/*
 * Feeds pixel runs for a PdfByteRenderingSurface through variableInitialized.QuoteXmlFile as
 * gray-and-alpha byte pairs, with a destination index of (y - Bounds.Y1) * versionHeader + (x -
 * Bounds.X1). ReplaceTemplate and TestActivator reduce packed 32-bit colors to the average of red,
 * green and blue plus alpha, ClearImage forwards TreeNodeSite runs, and ResolveProcess copies rows
 * from another byte surface read at two bytes per pixel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class QueueLayout : OptionsConverter
  {
    private PdfByteRenderingSurface surface;
    private byte[] buffer;
    private const int PixelCount = 16384;

    internal QueueLayout(PdfByteRenderingSurface surface)
    {
      this.surface = surface;
      // 32768 bytes is PixelCount pixels at two bytes each, the most TestActivator can pack in one
      // call.
      this.buffer = new byte[32768];
    }

    internal override int ReplaceTemplate(int color)
    {
      // The & 0xff after each shift drops sign bits, so a negative int with alpha above 0x7F still
      // yields a value from 0 to 255.
      byte alpha = (byte)((color >> 24) & 0xff);
      byte red = (byte)((color >> 16) & 0xff);
      byte green = (byte)((color >> 8) & 0xff);
      byte blue = (byte)(color & 0xff);
      byte gray = (byte)((red + green + blue) / 3);
      // Example: 0x80FF0000 gives alpha 128 and gray (255 + 0 + 0) / 3 = 85, so the result is (128
      // << 8) | 85 = 32853.
      return (alpha << 8) | gray;
    }

    internal override void ClearImage(TreeNodeSite span)
    {
      int y = span.NavigateAssembly;
      int count = span.SaveFile();
      // Runs are read from rootData at indexes 1 through SaveFile().
      for (int i = 1; i <= count; i++)
      {
        ToolboxOptions run = span.rootData[i];

        variableInitialized.QuoteXmlFile(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.versionHeader + (run.idLength - this.surface.Bounds.X1), run.windowID, span.managerList, span.generatorDisposed, run.messageLength);
      }
    }

    internal override void TestActivator(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
    {
      byte red, green, blue, alpha;
      for (int i = 0; i < count; i++)
      {
        alpha = (byte)((pixels[offset + i] >> 24) & 0xff);
        red = (byte)((pixels[offset + i] >> 16) & 0xff);
        green = (byte)((pixels[offset + i] >> 8) & 0xff);
        blue = (byte)(pixels[offset + i] & 0xff);
        // Buffer starts at 0 for every call, so the source offset passed below is 0.
        this.buffer[2 * i] = (byte)((red + green + blue) / 3);
        this.buffer[2 * i + 1] = alpha;
      }

      this.variableInitialized.QuoteXmlFile(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.versionHeader + (x - this.surface.Bounds.X1), count, this.buffer, 0, mask, maskOffset);
    }

    internal override void ResolveProcess(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskY)
    {
      byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
      int maskX = sourceX, maskStride = source.versionHeader;
      byte[] maskBitmap;
      if (maskSurface == null)
      {
        maskY = 0;
        maskX = 0;
        maskStride = 0;
        // Without a mask surface, a single all-0xff row with stride 0 is reused for every row.
        maskBitmap = new byte[source.versionHeader];

        for (int i = 0; i < source.versionHeader; i++)
        {
          maskBitmap[i] = 0xff;
        }
      }
      else
      {
        maskBitmap = (maskSurface as PdfGray8RenderingSurface).Bitmap;
      }

      for (int i = 0; i < height; i++)
      {
        // The source offset is doubled for two bytes per source pixel, while the destination index
        // passed to QuoteXmlFile is not multiplied.
        this.variableInitialized.QuoteXmlFile(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.versionHeader + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.versionHeader + sourceX) * 2, maskBitmap, i * maskStride + maskX);
      }
    }
  }
}
