/*
 * Writes scanline coverage straight into an 8-bit gray surface, and JoinNode exposes that same
 * surface as a mask. PrintResource walks the scanline's runs and byte-copies each run's coverage
 * to the matching row and column of the surface. No colour blending takes place.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class ActivatorSerializer : SymbolCollection
    {
        PdfGray8RenderingSurface BlendTarget;
        
        internal ActivatorSerializer(PdfGray8RenderingSurface BlendTarget)
        {
            this.BlendTarget = BlendTarget;
        }

        internal override IMaskRenderingSurface JoinNode()
        {
            return this.BlendTarget;
        }

        internal override void PrintResource(StreamHelper graphicsItem)
        {
            int scanlineNumber = graphicsItem.PublishFunction;
            int destEndX = graphicsItem.OpenStore();

            for (int x = 1; x <= destEndX; x++)
            {
                OptionsProvider span = graphicsItem.propStoreHandle[x];
                // The destination offset is the row times Width plus the column, both made
                // relative to Bounds. For example, scanline 10 with Y1 4, Width 100, span x 25 and
                // X1 5 gives 6 * 100 + 20 = 620.
                Buffer.BlockCopy(graphicsItem.parentFilter, span.handlerToken,
                    BlendTarget.Bitmap,
                    ((scanlineNumber - BlendTarget.Bounds.Y1) * BlendTarget.Width) + (span.activeCancel - BlendTarget.Bounds.X1),
                    span.optionsHandle);
            }
        }
    }

}
