/*
 * Paints onto an int surface stored as one flat array, where pixel (x, y) sits at (y - Y1) * Width
 * + (x - X1), and hands each blend to currentGenerator.EditStore. PrintResource blends a
 * scanline's runs with its childUserData and coverage. AllocateContext blends a run of per-pixel
 * colours. LoadView composites rows of another int surface through an optional flat gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class PathLoader : SymbolCollection
    {
        PdfIntRenderingSurface BlendTarget;

        internal PathLoader(PdfIntRenderingSurface BlendTarget)
        {
            this.BlendTarget = BlendTarget;
        }

        internal override void PrintResource(StreamHelper graphicsItem)
        {
            int scanlineNumber = graphicsItem.PublishFunction;
            int destEndX = graphicsItem.OpenStore();

            for (int x = 1; x <= destEndX; x++)
            {
                OptionsProvider span = graphicsItem.propStoreHandle[x];
                // Example: scanline 7, Y1 2, Width 50, span x 14 and X1 4 give 5 * 50 + 10 = 260.
                currentGenerator.EditStore(BlendTarget.Bitmap, (scanlineNumber - BlendTarget.Bounds.Y1) * BlendTarget.Width + (span.activeCancel - BlendTarget.Bounds.X1), span.optionsHandle, graphicsItem.childUserData,
                    graphicsItem.parentFilter, span.handlerToken);
            }
        }

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            this.currentGenerator.EditStore(BlendTarget.Bitmap, (y - BlendTarget.Bounds.Y1) * BlendTarget.Width + (x - BlendTarget.Bounds.X1), length, colors, colorOffset,
                coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
        {
            int[] source = ((PdfIntRenderingSurface)sourceSurface).Bitmap;

            int sourceIndex = sourceX;
            int maskStride = sourceSurface.Width;

            byte[] mask;

            // With no mask, maskStride 0 and sourceIndex 0 make every row read the same all-255
            // row from its start. With a mask, row y starts at y * sourceSurface.Width + sourceX,
            // so the mask is indexed as if it had the source's width.
            if (maskSurface == null)
            {
                maskStart = 0;
                sourceIndex = 0;
                maskStride = 0;
                mask = new byte[sourceSurface.Width];
                for (int count = 0; count < sourceSurface.Width; count++)
                    mask[count] = 255;
            }
            else
            {
                mask = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                // Example with a mask: a source Width of 40, y 3 and sourceX 5 read the mask from
                // 3 * 40 + 5 = 125.
                this.currentGenerator.EditStore(BlendTarget.Bitmap, (y + destY - BlendTarget.Bounds.Y1) * BlendTarget.Width + (destX - BlendTarget.Bounds.X1), width,
                    source, (y + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width + sourceX, mask, y * maskStride + sourceIndex);
            }
        }
    }
}
