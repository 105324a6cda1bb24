/*
 * Paints onto a flat byte surface at four bytes per pixel, and passes each blend to
 * currentGenerator.EditStore. PrintResource blends a scanline's runs with its childUserData and
 * coverage. AllocateContext unpacks packed int colours into the pixel scratch buffer before
 * blending. LoadView composites rows of another four-byte surface through an optional flat gray
 * mask. Destination offsets are (y - Y1) * Width + (x - X1), multiplied by 4.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class StoreTree : SymbolCollection
    {
        PdfByteRenderingSurface BlendTarget;
        byte[] pixel;
        /// <summary>
        /// Scratch space for 32768 pixels of four bytes each, so longer AllocateContext runs would
        /// index past it.
        /// </summary>
        const int MaxLength = 32768;

        internal StoreTree(PdfByteRenderingSurface BlendTarget)
        {
            this.BlendTarget = BlendTarget;
            pixel = new byte[MaxLength * 4];
        }

        internal override void PrintResource(StreamHelper graphicsItem)
        {
            int scanlineNumber = graphicsItem.PublishFunction;
            int destEndX = graphicsItem.OpenStore();

            for (int x = 1; x <= destEndX; x++)
            {
                OptionsProvider span = graphicsItem.propStoreHandle[x];
                // Example: scanline 3, Y1 1, Width 20, x 6 and X1 2 give (40 + 4) * 4 = 176.
                currentGenerator.EditStore(BlendTarget.Bitmap, ((scanlineNumber - BlendTarget.Bounds.Y1) * BlendTarget.Width + (span.activeCancel - BlendTarget.Bounds.X1)) * 4,
                    span.optionsHandle, graphicsItem.childUserData, graphicsItem.parentFilter, span.handlerToken);
            }
        }

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Bits 16-23 land in byte 0, bits 8-15 in byte 1, bits 0-7 in byte 2 and the top byte
            // in byte 3. The buffer is then read from offset 0.
            for (int count = 0; count < length; count++)
            {
                this.pixel[(count * 4) + 3] = (byte)((colors[colorOffset + count] >> 24) & 0xff);
                this.pixel[(count * 4) + 0] = (byte)((colors[colorOffset + count] >> 16) & 0xff);
                this.pixel[(count * 4) + 1] = (byte)((colors[colorOffset + count] >> 8) & 0xff);
                this.pixel[(count * 4) + 2] = (byte)(colors[colorOffset + count] & 0xff);
            }
            this.currentGenerator.EditStore(BlendTarget.Bitmap, ((y - BlendTarget.Bounds.Y1) * BlendTarget.Width + (x - BlendTarget.Bounds.X1)) * 4, length,
                this.pixel, 0, coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)sourceSurface).Bitmap;

            int sourceIndex = sourceX;
            int maskStride = sourceSurface.Width;
            
            
            byte[] mask;

            // Without a mask, maskStride 0 and sourceIndex 0 reuse one all-255 row for every line.
            // With a mask, row y starts at y * sourceSurface.Width + sourceX.
            if (maskSurface == null)
            {
                maskStart = 0;
                sourceIndex = 0;
                maskStride = 0;
                mask = new byte[sourceSurface.Width];
                for (int count = 0; count < mask.Length; count++)
                    mask[count] = 255;
            }
            else
            {
                mask = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                currentGenerator.EditStore(BlendTarget.Bitmap, ((y + destY - BlendTarget.Bounds.Y1) * BlendTarget.Width + (destX - BlendTarget.Bounds.X1)) * 4, width, 
                    sourceBitmap, ((y + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width + sourceX) * 4, mask, y * maskStride + sourceIndex);
            }
        }
    }
}
