/*
 * Blends spans and rows of pixels into a strip surface whose rows are byte arrays with four bytes
 * per pixel, passing each span to generatorToken.FreeTreeNode. InsertStream sends every span of a
 * TreeNodeLoader at row top - Bounds.Y1 and column byte (x - Bounds.X1) * 4. FreeTextFile unpacks
 * packed ARGB integers into a scratch buffer that every call reuses. CheckLine copies rows of a
 * layered strip surface through an optional gray strip mask.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.RenderingSurfaces;
    internal class TextFile : ComponentSet
  {
    private PdfStripRenderingSurface<byte> surface;
    private byte[] buffer;
    /// <summary>
    /// This is 65536 pixels at four bytes each.
    /// </summary>
    private const int MaximumArraySize = ushort.MaxValue + 1;

    internal TextFile(PdfStripRenderingSurface<byte> surface)
    {
      this.surface = surface;
      this.buffer = new byte[4 * MaximumArraySize];
    }

    internal override void InsertStream(TreeNodeLoader sampleCoordinatesData)
    {
      int top = sampleCoordinatesData.DisposeDisk;
      // Spans are numbered from 1 through n inclusive.
      for (int n = sampleCoordinatesData.BatchBuildServer(), i = 1; i <= n; i++)
      {
        ComponentProvider pixel = sampleCoordinatesData.addressToken[i];
        // For example, with Bounds.X1 = 10, a span at x = 15 starts at byte (15 - 10) * 4 = 20 of
        // its row.
        this.generatorToken.FreeTreeNode(this.surface.Bitmap[top - this.surface.Bounds.Y1], (pixel.queryEnabled - this.surface.Bounds.X1) * 4, pixel.optionsInitialized, sampleCoordinatesData.handler, sampleCoordinatesData.parentVariable, pixel.windowHandle);
      }
    }

    internal override void FreeTextFile(int left, int top, int width, int[] argbData, int offset, byte[] alphaData, int alphaPixelStride)
    {
      // Each value is unpacked as R, G, B, A, so 0x80FF4020 gives FF, 40, 20, 80. The buffer
      // limits width to 65536 pixels.
      for (int i = 0; i < width; i++)
      {
        this.buffer[4 * i + 3] = (byte)((argbData[offset + i] >> 24) & 0xFF); // A
        this.buffer[4 * i] = (byte)((argbData[offset + i] >> 16) & 0xFF); // R
        this.buffer[4 * i + 1] = (byte)((argbData[offset + i] >> 8) & 0xFF); // G
        this.buffer[4 * i + 2] = (byte)(argbData[offset + i] & 0xFF); // B
      }

      // The scratch buffer is filled from index 0, so the source offset into it is 0.
      this.generatorToken.FreeTreeNode(this.surface.Bitmap[top - this.surface.Bounds.Y1], (left - this.surface.Bounds.X1) * 4, width, this.buffer, 0, alphaData, alphaPixelStride);
    }

    internal override void CheckLine(PdfRenderingSurface layeredSurface, int left, int top, int right, int bottom, int alphaLeft, int alphaTop, IMaskRenderingSurface shape, int sourceLeft)
    {
      byte[][] buffer = ((PdfStripRenderingSurface<byte>)layeredSurface).Bitmap;

      int alphaAddon = left;
      // This is the row multiplier into the mask. At 0 every row reuses the single opaque row; at
      // 1 the blend steps through the mask's rows.
      int pixelSize = 0;

      byte[][] alphaBuffer;

      // Without a mask, every pixel reads 0xFF from a single row starting at column 0.
      if (shape == null)
      {
        sourceLeft = 0;
        alphaAddon = 0;
        alphaBuffer = new byte[1][];
        alphaBuffer[0] = new byte[layeredSurface.nodePosition];
        for (int i = 0; i < layeredSurface.nodePosition; i++)
        {
          alphaBuffer[0][i] = 0xFF;
        }
      }
      else
      {
        pixelSize = 1;
        alphaBuffer = ((PdfGray8StripRenderingSurface)shape).Bitmap;
      }

      // Copies bottom rows of right pixels each. The destination starts at (alphaLeft, alphaTop),
      // and the source at byte left * 4 of row row + top - Bounds.Y1.
      for (int row = 0; row < bottom; row++)
      {
        this.generatorToken.FreeTreeNode(this.surface.Bitmap[row + alphaTop - this.surface.Bounds.Y1], (alphaLeft - this.surface.Bounds.X1) * 4, right, buffer[row + top - layeredSurface.Bounds.Y1], left * 4, alphaBuffer[row * pixelSize], alphaAddon);
      }
    }
  }
}
