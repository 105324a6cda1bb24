/*
 * Writes scanline spans straight into a Gray8 strip surface, copying each span's bytes from
 * scanline.lineCache without blending. DisconnectPartition hands that surface out as an
 * IMaskRenderingSurface.
 */
using System;
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PluginManager : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        internal PluginManager(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface DisconnectPartition()
        {
            return surface;
        }
        internal override void ToggleBuilder(BookmarkToken scanline)
        {
            int y = scanline.OrderServer;
            int spanCount = scanline.ResolveConnection();
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];

                // BlockCopy counts bytes, which for these byte arrays equal indices. It copies
                // firstValues bytes from lineCache at lockHandle to column previousFilter -
                // Bounds.X1 of row y - Bounds.Y1.
                System.Buffer.BlockCopy(scanline.lineCache,
                                        span.lockHandle,
                                        this.surface.Bitmap[y - this.surface.Bounds.Y1],
                                        span.previousFilter - this.surface.Bounds.X1,
                                        span.firstValues);
            }
        }
    }
}
