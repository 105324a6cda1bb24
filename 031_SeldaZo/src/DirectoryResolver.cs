/*
 * Writes scanline coverage into a gray strip surface that holds one byte per pixel. PrintDisk
 * hands that surface back as a mask surface, and ProcessAssistant copies each span's bytes from
 * the line's buffer straight into the matching surface row.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DirectoryResolver : OutlineResolver
    {
        PdfGray8StripRenderingSurface surface;

        internal DirectoryResolver(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface PrintDisk()
        {
            return surface;
        }

        internal override void ProcessAssistant(ReferenceProvider line)
        {
            var y = line.UncheckGroup;

            var count = line.CleanContext();
            for (var i = 1; i <= count; i++)
            {
                var span = line.nextHandler[i];

                // This is a plain byte copy with no blending, and the x offset is not scaled
                // because each pixel is one byte.
                Buffer.BlockCopy(line.nextReason, span.pathHeader, surface.Bitmap[y - surface.Bounds.Y1], span.logPosition - surface.Bounds.X1, span.managerInitialized);
            }
        }
    }
}
