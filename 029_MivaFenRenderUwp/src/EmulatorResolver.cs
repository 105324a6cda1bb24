using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// A gray mask target whose clip surface is returned through ClearStub as the mask surface.
    /// </summary>
    class EmulatorResolver : AspectContext
    {
        PdfGray8StripRenderingSurface clip;

        internal EmulatorResolver(PdfGray8StripRenderingSurface clip)
        {
            this.clip = clip;
        }

        internal override IMaskRenderingSurface ClearStub()
        {
            return this.clip;
        }

        internal override void RegisterView(VectorSite job)
        {
            int i = job.UncheckAssembly;

            int count = job.RebuildAssembly();
            for (int k = 1; k <= count; k++)
            {
                FileEditor range = job.addressInitialized[k];

                // Span bytes are copied into the row as they are, with no blending; one byte per
                // pixel.
                System.Buffer.BlockCopy(job.variable, range.colorInitialized, this.clip.Bitmap[i - this.clip.Bounds.Y1], range.versionID - this.clip.Bounds.X1, range.lastData);
            }
        }
    }
}
