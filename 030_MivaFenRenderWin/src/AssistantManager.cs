/*
 * Blends spans and rows of pixels into a PdfByteRenderingSurface whose bitmap is one flat byte
 * array with three bytes per pixel. Each span goes to generatorToken.NavigateView along with a
 * byte offset worked out from the surface bounds. InsertStream walks the spans of a
 * TreeNodeLoader. FreeTextFile first unpacks packed ARGB integers into a scratch buffer, and every
 * call on the instance reuses that buffer. CheckLine copies rows from a layered surface that uses
 * four bytes per pixel, through an optional gray mask.
 */
namespace MivaFen.Render.Win
{
  using MivaFen.Rendering.RenderingSurfaces;

  internal class AssistantManager : ComponentSet
  {
    private PdfByteRenderingSurface surface;
    private byte[] buffer;
    /// <summary>
    /// This is 16384 pixels; the scratch buffer holds four bytes for each, 65536 bytes in all.
    /// </summary>
    private const int MaximumArraySize = (ushort.MaxValue + 1) / 4;

    internal AssistantManager(PdfByteRenderingSurface surface)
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
        // The destination offset is (row within surface * width + column within surface) * 3. For
        // example, Bounds at (10, 20), width 100 and a span at x = 15 on row 22 give ((22 - 20) *
        // 100 + 5) * 3 = 615.
        this.generatorToken.NavigateView(this.surface.Bitmap, ((top - this.surface.Bounds.Y1) * this.surface.nodePosition + (pixel.queryEnabled - this.surface.Bounds.X1)) * 3, pixel.optionsInitialized, sampleCoordinatesData.handler, sampleCoordinatesData.parentVariable, pixel.windowHandle);
      }
    }

    internal override void FreeTextFile(int left, int top, int width, int[] argbData, int offset, byte[] alphaData, int alphaPixelStride)
    {
      // Each packed value becomes the bytes R, G, B, A in that order, so 0x80FF4020 gives FF, 40,
      // 20, 80. Width must not exceed 16384 pixels, the buffer's capacity.
      for (int i = 0; i < width; i++)
      {
        this.buffer[4 * i + 3] = (byte)((argbData[offset + i] >> 24) & 0xFF); // A
        this.buffer[4 * i] = (byte)((argbData[offset + i] >> 16) & 0xFF); // R
        this.buffer[4 * i + 1] = (byte)((argbData[offset + i] >> 8) & 0xFF); // G
        this.buffer[4 * i + 2] = (byte)(argbData[offset + i] & 0xFF); // B
      }

      this.generatorToken.NavigateView(this.surface.Bitmap, ((top - this.surface.Bounds.Y1) * this.surface.nodePosition + (left - this.surface.Bounds.X1)) * 3, width, this.buffer, offset * 4, alphaData, alphaPixelStride);
    }

    internal override void CheckLine(PdfRenderingSurface layeredSurface,
      int left, int top, int right, int bottom,
      int alphaLeft, int alphaTop,
      IMaskRenderingSurface shape,
      int sourceLeft)
    {
      // This is the source bitmap, with four bytes per pixel and a row stride equal to the layered
      // surface's width.
      byte[] buffer = ((PdfByteRenderingSurface)layeredSurface).Bitmap;

      int alphaAddon = left;
      int alphaAddonY = layeredSurface.nodePosition;
      byte[] alphaBuffer;

      // Without a mask, one row of 0xFF bytes serves every row. Both alpha offsets are zero, so
      // each row reads the same fully opaque bytes from index 0.
      if (shape == null)
      {
        sourceLeft = 0;
        alphaAddon = 0;
        alphaAddonY = 0;
        alphaBuffer = new byte[layeredSurface.nodePosition];
        for (int i = 0; i < layeredSurface.nodePosition; i++)
        {
          alphaBuffer[i] = 0xFF;
        }
      }
      else
      {
        // With a mask, its bitmap is read as one gray byte per pixel at row * layeredSurface width
        // + left. The mask therefore shares the layered surface's row width.
        alphaBuffer = ((PdfGray8RenderingSurface)shape).Bitmap;
      }

      // Here bottom is the number of rows and right the number of pixels per row. The destination
      // starts at (alphaLeft, alphaTop + row) and the source at (left, top + row), each relative
      // to its own bounds.
      for (int row = 0; row < bottom; row++)
      {
        this.generatorToken.NavigateView(this.surface.Bitmap, ((row + alphaTop - this.surface.Bounds.Y1) * this.surface.nodePosition + (alphaLeft - this.surface.Bounds.X1)) * 3, right, buffer, ((row + top - layeredSurface.Bounds.Y1) * layeredSurface.nodePosition + left) * 4, alphaBuffer, row * alphaAddonY + alphaAddon);
      }
    }
  }
}
