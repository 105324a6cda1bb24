/*
 * Writes scanline coverage straight into a one-byte-per-pixel strip surface and returns that
 * surface from AddContext as an IMaskRenderingSurface.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class PaneStack : StreamStack
    {
		PdfGray8StripRenderingSurface surface;

        internal PaneStack(PdfGray8StripRenderingSurface surface)
        {
			this.surface = surface;
        }

        internal override IMaskRenderingSurface AddContext()
        {
            return surface;
        }

        internal override void DisposeOutline(DeploymentEventArgs scanline)
        {
            int y = scanline.RebuildSymbol;
            int fillCount = scanline.FreeReference();
            SolutionService fill;

            for (int i = 1; i <= fillCount; i++)
            {
                fill = scanline.reasonPosition[i];
                // Copies fill.childLock bytes from scanline.captionLength at offset
                // fill.currentUrl into the strip row, one byte per pixel. Spans run from index 1
                // through fillCount.
                Buffer.BlockCopy(scanline.captionLength, fill.currentUrl, surface.Bitmap[y - surface.Bounds.Y1], fill.parentLine - surface.Bounds.X1, fill.childLock);
            }
        }
    }
}
