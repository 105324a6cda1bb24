/*
 * Performs the same row writes as the strip variant, for a surface whose bitmap is one flat byte
 * array with Width pixels of four bytes per row. Destination offsets are ((y - Bounds.Y1) * Width
 * + (x - Bounds.X1)) * 4. With Bounds at (0, 0), Width 100, x = 3 and y = 2, that is (200 + 3) * 4
 * = 812.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
  internal class DialogEventArgs : ServerLayout
  {
    private PdfByteRenderingSurface elementNode;
    private byte[] pixelBuffer;
    private const int MaxPixels = 32768;

    internal DialogEventArgs(PdfByteRenderingSurface bitmap)
    {
      this.elementNode = bitmap;

      // Scratch for up to 32768 pixels, the widest row RemoveContext can convert.
      this.pixelBuffer = new byte[32768 * 4];
    }

    internal override void RebuildXmlFile(TreeNode state)
    {
      int scan = state.GenerateDeployment;

      int count = state.IncreaseSymbol();

      // Entries 1 to count of activeSession each supply a start column (previousMessage) and a
      // pixel count (wrapperInitialized) for the current scan row.
      for (int i = 1; i <= count; i++)
      {
        PackageQueue sp = state.activeSession[i];

        this.uriLength.AllocateTextFile(this.elementNode.Bitmap, ((scan - this.elementNode.Bounds.Y1) * this.elementNode.Width + (sp.previousMessage - this.elementNode.Bounds.X1)) * 4, sp.wrapperInitialized, state.activeName, state.uriInstance, sp.fontCollection);
      }
    }

    internal override void RemoveContext(int x, int y, int width, int[] pixels, int pixelsOffset, byte[] alpha, int alphaOffset)
    {
      for (int x1 = 0; x1 < width; x1++)
      {
        // Bits 16-23, 8-15 and 0-7 go into bytes 0 to 2 and the top byte into byte 3.
        this.pixelBuffer[4 * x1 + 3] = (byte)((pixels[pixelsOffset + x1] >> 24) & 0xff);
        this.pixelBuffer[4 * x1] = (byte)((pixels[pixelsOffset + x1] >> 16) & 0xff);
        this.pixelBuffer[4 * x1 + 1] = (byte)((pixels[pixelsOffset + x1] >> 8) & 0xff);
        this.pixelBuffer[4 * x1 + 2] = (byte)((pixels[pixelsOffset + x1]) & 0xff);
      }

      this.uriLength.AllocateTextFile(this.elementNode.Bitmap, ((y - this.elementNode.Bounds.Y1) * this.elementNode.Width + (x - this.elementNode.Bounds.X1)) * 4, width, this.pixelBuffer, 0, alpha, alphaOffset);
    }

    internal override void BuildSelection(PdfRenderingSurface surface, int xs, int ys, int width, int height, int xx1, int yy1, IMaskRenderingSurface mask, int maskOffset)
    {
      byte[] source = (surface as PdfByteRenderingSurface).Bitmap;

      int maskXOffset = xs;
      int sourceWidth = surface.Width;

      byte[] alphaLineValues;

      if (mask == null)
      {
        maskXOffset = 0;
        // A zero stride plus a zero offset makes every row read the same opaque alpha row.
        sourceWidth = 0;

        alphaLineValues = new byte[surface.Width];

        for (int i = 0; i < alphaLineValues.Length; i++)
        {
          alphaLineValues[i] = 255;
        }
      }
      else
      {
        // mask must be a PdfGray8RenderingSurface; its rows are addressed with the source
        // surface's Width as stride, starting at column xs.
        alphaLineValues = (mask as PdfGray8RenderingSurface).Bitmap;
      }

      for (int y = 0; y < height; y++)
      {
        this.uriLength.AllocateTextFile(this.elementNode.Bitmap, ((y + yy1 - this.elementNode.Bounds.Y1) * this.elementNode.Width + (xx1 - this.elementNode.Bounds.X1)) * 4, width, source, ((y + ys - surface.Bounds.Y1) * surface.Width + xs) * 4, alphaLineValues, y * sourceWidth + maskXOffset);
      }
    }
  }
}
