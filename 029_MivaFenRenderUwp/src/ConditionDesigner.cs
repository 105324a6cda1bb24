/*
 * Writes coverage spans into an 8-bit gray mask surface, which SearchToolbox hands back.
 * FormatAssembly reads the row once, then copies every span, indexed from 1 through the count, out
 * of the scanline's shared byte buffer.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Uwp {
    internal class ConditionDesigner : NetworkToken {
        private PdfGray8RenderingSurface surface;

        internal ConditionDesigner(PdfGray8RenderingSurface surface)
            : base() {
            this.surface = surface;
        }

        internal override IMaskRenderingSurface SearchToolbox() {
            return surface;
        }

        internal override void FormatAssembly(ToolboxType scanline) {
            int y = scanline.TestNetwork;
            int count = scanline.ConnectView();
            for (int i = 1; i <= count; i++) {
                DomainQueue context = scanline.syncObjectToken[i];
                // The target is one byte per pixel, row-major from the surface bounds. For
                // example, Y1 = 10, Width = 100, y = 12, X1 = 0 and x = 5 land at index 205.
                Buffer.BlockCopy(scanline.outputAvailable,
                        context.cancelInitialized,
                        surface.Bitmap,
                        (y - surface.Bounds.Y1) * surface.Width + (context.lineSet - surface.Bounds.X1),
                        context.colorInitialized);
            }
        }
    }
}
