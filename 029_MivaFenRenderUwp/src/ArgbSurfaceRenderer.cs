/*
 * Blends coverage spans and whole surfaces into the 32 bit pixel array of the target surface.
 * RenderScanline walks the spans of one scanline, BlendRow blends a single run of source pixels,
 * and DrawSurface copies a rectangle row by row through an optional mask. Each method turns
 * surface coordinates into an array index by subtracting the target's Bounds origin.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// Writes coverage spans to a 32 bit rendering surface.
  /// </summary>
  internal class ArgbSurfaceRenderer : SurfaceRenderer
  {
    private PdfIntRenderingSurface surface;

    internal ArgbSurfaceRenderer(PdfIntRenderingSurface target)
    {
      surface = target;
    }

    /// <summary>
    /// Spans are read from index 1 through SpanCount inclusive. ScanLine bumps its count before
    /// filling a slot, so slot 0 is never used.
    /// </summary>
    internal override void RenderScanline(ScanLine site)
    {
      int adjy = site.Y;
      int i;
      ScanlineSpan span = null;
      int count = site.SpanCount();

      for (i = 1; i <= count; i++)
      {
        span = site.Spans[i];

        // With Bounds X1=10, Y1=20 and Width 100, a span at x=15 on row 22 starts at index
        // 2*100+5=205.
        blender.BlendRgba(surface.Bitmap, (adjy - surface.Bounds.Y1) * surface.Width + (span.x - surface.Bounds.X1),
            span.length, site.Color, site.Covers, span.coverOffset);
      }
    }

    internal override void BlendRow(int x, int y, int length, int[] source, int sourceOffset, byte[] coverage, int coverageOffset)
    {
      this.blender.BlendRgba(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1),
          length, source, sourceOffset, coverage, coverageOffset);
    }

    internal override void DrawSurface(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
                                     int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
    {
      int[] bitmap = (source as PdfIntRenderingSurface).Bitmap;

      int maskOffsetX = sourceX, maskWidth = source.Width;
      byte[] maskBitmap;

      // Without a mask, one row of 0xff bytes is used. Its width and offset are set to 0, so every
      // row reads the same full-coverage bytes.
      if (mask == null)
      {
        maskOffset = maskOffsetX = 0;
        maskWidth = 0;
        maskBitmap = new byte[source.Width];
        for (int x = 0; x < source.Width; x++)
        {
          maskBitmap[x] = 0xff;
        }
      }
      else
      {
        maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
      }

      for (int j = 0; j < height; j++)
      {
        // The mask index per row is j*maskWidth+sourceX, where maskWidth is source.Width.
        this.blender.BlendRgba(this.surface.Bitmap, (j + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1),
            width, bitmap, (j + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1),
            maskBitmap, j * maskWidth + maskOffsetX);
      }
    }
  }
}
