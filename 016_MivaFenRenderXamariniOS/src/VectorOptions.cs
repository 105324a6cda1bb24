/*
 * Writes coverage into an 8-bit gray mask surface, which ResolvePage returns. CopyOptions copies
 * each span of a scanline, numbered 1 to CleanVector(), into the surface row at one byte per
 * pixel, offset by the surface bounds.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class VectorOptions : ComponentInvoker
    {
        private PdfGray8RenderingSurface surface;
        internal VectorOptions(PdfGray8RenderingSurface surface) { this.surface = surface; }

        internal override IMaskRenderingSurface ResolvePage() { return surface; }

        internal override void CopyOptions(DialogStream scanline)
        {
            int y = scanline.RemoveImage;

            for (int count = scanline.CleanVector(), i = 1; i <= count; i++)
            {
                ServerType segment = scanline.rootUri[i];
                Buffer.BlockCopy(scanline.logCount, segment.logHandle, surface.Bitmap, (y - surface.Bounds.Y1) * surface.syncObjectMap + (segment.timerID - surface.Bounds.X1), segment.currentVersion);
            }
        }
    }
}
