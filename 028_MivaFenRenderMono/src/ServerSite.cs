/*
 * Writes coverage bytes straight into an 8-bit gray surface, with no blending, and returns that
 * same surface as a mask from InsertDrive.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Core.ColorSpaces;
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class ServerSite : EmulatorService
    {
        PdfGray8RenderingSurface surface;
        
        internal ServerSite(PdfGray8RenderingSurface surface)
        {                                     
            this.surface = surface;
        }

        internal override IMaskRenderingSurface InsertDrive()
        {
            return surface;
        }

        internal override void ShowAddin(IconScope scope)
        {
            int y = scope.OrderEmulator;
            int total = scope.OrderDatabase();
            int i = 1;
            ComponentLayout segment;
            for (; i <= total; i++)
            {
                segment = scope.parentLog[i];
                // Copies sessionHandle bytes from offset currentLock of childColor to the span's
                // flat position on row y, for rows 1 through OrderDatabase() of parentLog.
                Buffer.BlockCopy(scope.childColor, segment.currentLock, surface.Bitmap, (y - surface.Bounds.Y1) * surface.versionSet + (segment.logLength - surface.Bounds.X1), segment.sessionHandle);
            }
        }
    }
}
