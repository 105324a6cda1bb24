/*
 * Blends spans and rows of pixels into a strip surface whose Bitmap is an array of row arrays with
 * three bytes per pixel. Each span goes to generatorToken.NavigateView with the destination row
 * picked by index and a column byte offset of (x - Bounds.X1) * 3. FreeTextFile unpacks packed
 * ARGB integers into a scratch buffer that all calls share. CheckLine pulls four-byte rows from a
 * layered strip surface, through an optional gray strip mask.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.RenderingSurfaces;


  internal class GroupFactory : ComponentSet
  {
    private PdfStripRenderingSurface<byte> surface;
    private byte[] buffer;
    /// <summary>
    /// This is 65536 pixels, so the scratch buffer is 262144 bytes.
    /// </summary>
    private const int MaximumArraySize = ushort.MaxValue + 1;

    internal GroupFactory(PdfStripRenderingSurface<byte> surface)
    {
      this.surface = surface;
      this.buffer = new byte[4 * MaximumArraySize];
    }

    internal override void InsertStream(TreeNodeLoader sampleCoordinatesData)
    {
      int top = sampleCoordinatesData.DisposeDisk;
      for (int n = sampleCoordinatesData.BatchBuildServer(), i = 1; i <= n; i++)
      {
        ComponentProvider pixel = sampleCoordinatesData.addressToken[i];
        // The row array is chosen by top - Bounds.Y1. With Bounds.X1 = 10, a span at x = 15 starts
        // at byte 15 of that row.
        this.generatorToken.NavigateView(this.surface.Bitmap[top - this.surface.Bounds.Y1], (pixel.queryEnabled - this.surface.Bounds.X1) * 3, pixel.optionsInitialized, sampleCoordinatesData.handler, sampleCoordinatesData.parentVariable, pixel.windowHandle);
      }
    }

    internal override void FreeTextFile(int left, int top, int width, int[] argbData, int offset, byte[] alphaData, int alphaPixelStride)
    {
      // Bytes land as R, G, B, A, so 0x80FF4020 gives FF, 40, 20, 80. The buffer is filled from
      // index 0, which matches the source offset 0 passed below.
      for (int i = 0; i < width; i++)
      {
        this.buffer[4 * i + 3] = (byte)((argbData[offset + i] >> 24) & 0xFF); // A
        this.buffer[4 * i] = (byte)((argbData[offset + i] >> 16) & 0xFF); // R
        this.buffer[4 * i + 1] = (byte)((argbData[offset + i] >> 8) & 0xFF); // G
        this.buffer[4 * i + 2] = (byte)(argbData[offset + i] & 0xFF); // B
      }

      this.generatorToken.NavigateView(this.surface.Bitmap[top - this.surface.Bounds.Y1], (left - this.surface.Bounds.X1) * 3, width, this.buffer, 0, alphaData, alphaPixelStride);
    }

    internal override void CheckLine(PdfRenderingSurface layeredSurface, int left, int top, int right, int bottom, int alphaLeft, int alphaTop, IMaskRenderingSurface shape, int sourceLeft)
    {
      byte[][] buffer = ((PdfStripRenderingSurface<byte>)layeredSurface).Bitmap;

      int alphaAddon = left;
      // This value multiplies the row index into the mask. At 0 every row stays on the single
      // opaque row; at 1 the blend walks the mask's rows.
      int pixelSize = 0;

      byte[][] alphaBuffer;

      // Without a mask, a single row of 0xFF bytes read from column 0 makes every pixel fully
      // opaque.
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
        // With a mask, row r of the blend reads mask row r starting at column left.
        alphaBuffer = ((PdfGray8StripRenderingSurface)shape).Bitmap;
      }

      for (int row = 0; row < bottom; row++)
      {
        // Here bottom counts rows and right counts pixels per row. The source row is row + top -
        // layeredSurface.Bounds.Y1, starting at byte left * 4.
        this.generatorToken.NavigateView(this.surface.Bitmap[row + alphaTop - this.surface.Bounds.Y1], (alphaLeft - this.surface.Bounds.X1) * 3, right, buffer[row + top - layeredSurface.Bounds.Y1], left * 4, alphaBuffer[row * pixelSize], alphaAddon);
      }
    }
  }
}
