/*
 * Paints onto a flat byte surface at three bytes per pixel, and passes each blend to
 * currentGenerator.DeleteBookmark. PrintResource blends a scanline's runs with its childUserData
 * and coverage. AllocateContext first unpacks packed int colours into four-byte groups in the
 * pixel scratch buffer. LoadView composites rows of a four-byte-per-pixel source through an
 * optional flat gray mask. Every destination offset is the pixel index (y - Y1) * Width + (x -
 * X1), multiplied by 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class ProcessList : SymbolCollection
    {
        PdfByteRenderingSurface BlendTarget;
        /// <summary>
        /// Scratch space for 16384 pixels of four bytes each, so AllocateContext runs longer than
        /// that would index past it.
        /// </summary>
        byte[] pixel;
        const int MaxLength = 16384;

        internal ProcessList(PdfByteRenderingSurface BlendTarget)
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
                // Example: scanline 4, Y1 0, Width 100, x 10 and X1 0 give (400 + 10) * 3 = 1230.
                currentGenerator.DeleteBookmark(BlendTarget.Bitmap, ((scanlineNumber - BlendTarget.Bounds.Y1) * BlendTarget.Width + (span.activeCancel - BlendTarget.Bounds.X1)) * 3,
                    span.optionsHandle, graphicsItem.childUserData, graphicsItem.parentFilter, span.handlerToken);
            }
        }

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Bits 16-23 go to byte 0, bits 8-15 to byte 1, bits 0-7 to byte 2 and bits 24-31 to
            // byte 3 of each group. The buffer is then read from offset 0.
            for (int count = 0; count < length; count++)
            {
                this.pixel[(count * 4) + 3] = (byte)((colors[colorOffset + count] >> 24) & 0xff);
                this.pixel[(count * 4) + 0] = (byte)((colors[colorOffset + count] >> 16) & 0xff);
                this.pixel[(count * 4) + 1] = (byte)((colors[colorOffset + count] >> 8) & 0xff);
                this.pixel[(count * 4) + 2] = (byte)(colors[colorOffset + count] & 0xff);
            }
            this.currentGenerator.DeleteBookmark(BlendTarget.Bitmap, ((y - BlendTarget.Bounds.Y1) * BlendTarget.Width + (x - BlendTarget.Bounds.X1)) * 3,
                length, this.pixel, 0, coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)sourceSurface).Bitmap;

            int sourceIndex = sourceX;
            int maskStride = sourceSurface.Width;

            byte[] mask;

            // Without a mask, maskStride 0 and sourceIndex 0 make every row read one all-255 row
            // from its start. With a mask, row y starts at y * source width + sourceX.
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
                // Unlike the destination, the source offset multiplies by 4 and makes the column
                // relative to the source's Bounds.X1.
                currentGenerator.DeleteBookmark(BlendTarget.Bitmap, ((y + destY - BlendTarget.Bounds.Y1) * BlendTarget.Width + (destX - BlendTarget.Bounds.X1)) * 3, width, 
                    sourceBitmap, ((y + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width + (sourceX - sourceSurface.Bounds.X1)) * 4, mask, y * maskStride + sourceIndex);
            }
        }
    }
}
