/*
 * Writes coverage into an 8-bit gray surface, one byte per pixel, copying each scanline span
 * straight from the scanline's byte buffer. FindPath returns the same surface as a mask.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DiskFactory : IconInvoker
    {
        PdfGray8RenderingSurface surface;
        internal DiskFactory(PdfGray8RenderingSurface surface)
            : base()
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface FindPath()
        {
            return surface;
        }
        internal override void InsertProject(DriveSite scanline)
        {
            int y = scanline.JoinEmulator;
            int spanCount = scanline.ProcessConfig();
            for (int i = 1; i <= spanCount; i++)
            {
                Addin range = scanline.previousPath[i];
                // Spans count from 1. filterLength is the offset into generatorAvailable and
                // pathToken is the byte count, with no scaling because each pixel is one byte.
                System.Buffer.BlockCopy(scanline.generatorAvailable, range.filterLength, this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.outputHeader + (range.uriCount - this.surface.Bounds.X1), range.pathToken);
            }
        }
    }
}
