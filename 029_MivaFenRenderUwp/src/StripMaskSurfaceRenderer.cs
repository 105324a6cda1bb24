/*
 * Renders coverage into a gray strip surface that serves as a mask. RenderScanline copies each
 * span's coverage bytes directly into row y - Y1 instead of blending, so a later span overwrites
 * earlier values and the job's color is ignored.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A gray mask target whose clip surface is returned through GetMaskSurface as the mask surface.
    /// </summary>
    class StripMaskSurfaceRenderer : SurfaceRenderer
    {
        PdfGray8StripRenderingSurface surface;

        internal StripMaskSurfaceRenderer(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface GetMaskSurface()
        {
            return this.surface;
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            for (int k = 1; k <= count; k++)
            {
                ScanlineSpan range = job.Spans[k];

                // Example: Bounds.X1 = 8 and a span at x = 20 of length 5 copy five coverage bytes
                // into columns 12 to 16 of the row.
                System.Buffer.BlockCopy(job.Covers, range.coverOffset, this.surface.Bitmap[i - this.surface.Bounds.Y1], range.x - this.surface.Bounds.X1, range.length);
            }
        }
    }
}
