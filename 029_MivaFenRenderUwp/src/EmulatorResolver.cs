using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A gray mask target whose clip surface is returned through GetMaskSurface as the mask surface.
    /// </summary>
    class EmulatorResolver : SurfaceRenderer
    {
        PdfGray8StripRenderingSurface clip;

        internal EmulatorResolver(PdfGray8StripRenderingSurface clip)
        {
            this.clip = clip;
        }

        internal override IMaskRenderingSurface GetMaskSurface()
        {
            return this.clip;
        }

        internal override void RenderScanline(ScanLine job)
        {
            int i = job.Y;

            int count = job.SpanCount();
            for (int k = 1; k <= count; k++)
            {
                FileEditor range = job.Spans[k];

                // Span bytes are copied into the row as they are, with no blending; one byte per
                // pixel.
                System.Buffer.BlockCopy(job.Covers, range.colorInitialized, this.clip.Bitmap[i - this.clip.Bounds.Y1], range.versionID - this.clip.Bounds.X1, range.lastData);
            }
        }
    }
}
