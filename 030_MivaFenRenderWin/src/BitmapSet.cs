/*
 * Renders spans into an 8-bit gray surface stored as one flat row-major array, and hands that
 * surface back through UncheckConnection for use as a mask. Span coverage bytes are copied
 * straight in, replacing the old values rather than blending.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class BitmapSet : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

        internal BitmapSet(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface UncheckConnection()
        {
            return (surface);
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                SolutionHelper span = scanline.filterCollection[i];
                // Flat index is row times Width plus column: Width 200, Y1 20, X1 10, y 22 and
                // start 15 give 405.
                Buffer.BlockCopy(scanline.pathInitialized, span.nameInstance, surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.namesList - surface.Bounds.X1), span.nextUri);
            }
        }
    }
}
