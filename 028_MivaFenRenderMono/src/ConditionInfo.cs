/*
 * Copies a PathDesigner's spans for one row straight into a gray-8 strip surface, which it also
 * returns as its mask surface; the bytes are copied without blending.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class @ConditionInfo : TemplateLayout
    {
        private PdfGray8StripRenderingSurface @maskSurface;

        internal @ConditionInfo(PdfGray8StripRenderingSurface @surface)
        {
            this.@maskSurface = @surface;
        }

        internal override IMaskRenderingSurface @ExtractAssembly()
        {
            return @maskSurface;
        }

        internal override void @ConnectConnection(MivaFen.Render.Mono.PathDesigner @designer)
        {
            int @row = @designer.@RebuildEmulator;
            int count = @designer.@CopyPartition();
            for (int i = 1; i <= count; i++)
            {
                TreeNodeEditor @span = @designer.@generatorCount[i];
                // Spans are read from index 1 to count inclusive. The destination offset is the
                // span's x minus X1, not scaled, so one byte covers one pixel.
                System.Buffer.@BlockCopy(@designer.@userDataCollection, @span.@sessionCache, @maskSurface.@Bitmap[@row - @maskSurface.@Bounds.@Y1], @span.@idHeader - @maskSurface.@Bounds.@X1, @span.@windowCount);
            }
        }
    }
}
