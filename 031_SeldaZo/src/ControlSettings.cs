/*
 * Copies the spans of a scan line straight into an 8-bit gray strip surface, with no blending, and
 * returns that same surface when a mask is requested.
 */
using System;
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ControlSettings : ConnectionType
    {
        PdfGray8StripRenderingSurface surface;

        internal ControlSettings(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface JoinGroup()
        {
            return surface;
        }

        internal override void NavigateDialog(PageSettings line)
        {
            int id = line.EditPath;
            int count = line.IncreaseNode();

            for (int i = 1; i <= count; i++)
            {
                var di = line.nextId[i];
                // Copies di.categoryMap bytes from line.pathInstance at di.fontInstance into row
                // id, starting at column di.firstFont, both taken relative to surface.Bounds.
                Buffer.BlockCopy(line.pathInstance, di.fontInstance, this.surface.Bitmap[id - this.surface.Bounds.Y1], di.firstFont - this.surface.Bounds.X1, di.categoryMap);
            }
        }
    }
}
