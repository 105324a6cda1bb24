/*
 * Exposes a Gray8 strip surface as a mask and writes scanline runs into it by copying each run's
 * bytes straight from the scanline buffer, with no colour conversion.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class ComponentToken : PackageEventArgs
    {
        private PdfGray8StripRenderingSurface surface;
        internal ComponentToken(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override IMaskRenderingSurface PrintControl()
        {
            return surface;
        }
        internal override void PublishDialog(DiskType scanline)
        {
            int y = scanline.DisposeReference;
            // Runs are indexed from 1 through the count AddProcess returns, inclusive.
            for (int count = scanline.AddProcess(), i = 1; i <= count; i++)
            {
                AspectProvider run = scanline.windowHeader[i];
                // Row and column are rebased by the surface bounds, so a run at X1 + 4 lands at
                // offset 4 of its row.
                System.Buffer.BlockCopy(scanline.captionDisposed, run.firstLock, surface.Bitmap[y - surface.Bounds.Y1], run.nextPropStore - surface.Bounds.X1, run.currentNames);
            }
        }
    }
}
