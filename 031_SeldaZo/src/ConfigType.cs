/*
 * Writes scanline spans into a PdfGray8RenderingSurface by copying each span's bytes straight into
 * the surface bitmap, one byte per pixel. The DeleteAssembly override returns the same surface as
 * the mask.
 */
namespace SeldaZo
{
    using System;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class ConfigType : PackageProvider
    {
        private PdfGray8RenderingSurface surface;

        internal ConfigType(PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface DeleteAssembly()
        {
            return this.surface;
        }

        internal override void ConnectNode(StreamInfo scanlineInfo)
        {
            int scanline = scanlineInfo.HideDeployment;

            int intervalCount = scanlineInfo.QuoteOutline();

            // Intervals are read from index 1 through the count inclusive, so index 0 is not read
            // here.
            for (int i = 1; i <= intervalCount; i++)
            {
                IconSettings span = scanlineInfo.urlPosition[i];
                // The destination offset is (scanline - Bounds.Y1) * categoryHeader +
                // (span.fontToken - Bounds.X1), so categoryHeader acts as the row length. For
                // example, scanline 12, Y1 10, categoryHeader 100, fontToken 7 and X1 0 give 207.
                // span.currentData is the source offset and span.nextNode is the byte count.
                System.Buffer.BlockCopy(scanlineInfo.filterEnabled, span.currentData, this.surface.Bitmap, ((scanline - this.surface.Bounds.Y1) * this.surface.categoryHeader + (span.fontToken - this.surface.Bounds.X1)), span.nextNode);
            }
        }
    }
}
