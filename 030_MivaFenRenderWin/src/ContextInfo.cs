/*
 * Writes rows of 32-bit pixels into a strip surface whose bitmap holds one byte array per row,
 * four bytes per pixel. Each method finds the destination row as y minus Bounds.Y1 and the byte
 * offset as (x - Bounds.X1) * 4. It then hands the row work to uriLength.AllocateTextFile,
 * together with the source bytes and alpha data.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
  internal class ContextInfo : ServerLayout
  {
    private PdfStripRenderingSurface<byte> elementNode;
    private byte[] pixelBuffer;
    private const int MaxPixels = 65536;

    internal ContextInfo(PdfStripRenderingSurface<byte> bitmap)
    {
      this.elementNode = bitmap;

      // Room for 65536 pixels of four bytes each, the widest row RemoveContext can convert.
      this.pixelBuffer = new byte[65536 * 4];
    }

    internal override void RebuildXmlFile(TreeNode state)
    {
      int scan = state.GenerateDeployment;

      int count = state.IncreaseSymbol();

      // Span entries are read from index 1 through count inclusive, with count coming from
      // IncreaseSymbol.
      for (int i = 1; i <= count; i++)
      {
        PackageQueue sp = state.activeSession[i];

        this.uriLength.AllocateTextFile(this.elementNode.Bitmap[scan - this.elementNode.Bounds.Y1], (sp.previousMessage - this.elementNode.Bounds.X1) * 4, sp.wrapperInitialized, state.activeName, state.uriInstance, sp.fontCollection);
      }
    }

    internal override void RemoveContext(int x, int y, int width, int[] pixels, int pixelsOffset, byte[] alpha, int alphaOffset)
    {
      for (int x1 = 0; x1 < width; x1++)
      {
        // Splits each packed int: bits 16-23 go to byte 0, 8-15 to byte 1, 0-7 to byte 2 and the
        // top byte to byte 3.
        this.pixelBuffer[4 * x1 + 3] = (byte)((pixels[pixelsOffset + x1] >> 24) & 0xff);
        this.pixelBuffer[4 * x1] = (byte)((pixels[pixelsOffset + x1] >> 16) & 0xff);
        this.pixelBuffer[4 * x1 + 1] = (byte)((pixels[pixelsOffset + x1] >> 8) & 0xff);
        this.pixelBuffer[4 * x1 + 2] = (byte)((pixels[pixelsOffset + x1]) & 0xff);
      }

      this.uriLength.AllocateTextFile(this.elementNode.Bitmap[y - this.elementNode.Bounds.Y1], (x - this.elementNode.Bounds.X1) * 4, width, this.pixelBuffer, 0, alpha, alphaOffset);
    }

    internal override void BuildSelection(PdfRenderingSurface surface, int xs, int ys, int width, int height, int xx1, int yy1, IMaskRenderingSurface mask, int maskOffset)
    {
      // surface must be a PdfStripRenderingSurface<byte>; any other type makes the as cast yield
      // null and the Bitmap access throw.
      byte[][] source = (surface as PdfStripRenderingSurface<byte>).Bitmap;

      int maskXOffset = xs;

      int innerOffset = 0;

      byte[][] alphaLineValues;

      if (mask == null)
      {
        // With no mask, one fully opaque (255) row as wide as the source is built, and innerOffset
        // 0 makes every row use it from offset 0.
        maskXOffset = 0;

        alphaLineValues = new byte[1][];
        alphaLineValues[0] = new byte[surface.Width];

        for (int i = 0; i < alphaLineValues[0].Length; i++)
        {
          alphaLineValues[0][i] = 255;
        }
      }
      else
      {
        innerOffset = 1;

        alphaLineValues = (mask as PdfGray8StripRenderingSurface).Bitmap;
      }

      for (int y = 0; y < height; y++)
      {
        // With a mask, mask row y pairs with source row y + ys - surface.Bounds.Y1, and both are
        // read from column xs.
        this.uriLength.AllocateTextFile(this.elementNode.Bitmap[y + yy1 - this.elementNode.Bounds.Y1], (xx1 - this.elementNode.Bounds.X1) * 4, width, source[y + ys - surface.Bounds.Y1], xs * 4, alphaLineValues[y * innerOffset], maskXOffset);
      }
    }
  }
}
