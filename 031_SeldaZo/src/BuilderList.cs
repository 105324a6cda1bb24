/*
 * Paints onto a strip surface of byte rows laid out at three bytes per pixel, and passes each
 * blend to currentGenerator.DeleteBookmark. PrintResource blends a scanline's runs with its
 * childUserData and coverage. AllocateContext first unpacks a run of packed int colours into
 * four-byte groups in the pixel scratch buffer. LoadView composites rows of a four-byte-per-pixel
 * strip source through an optional gray strip mask. Destination byte offsets are the column
 * relative to Bounds.X1, multiplied by 3.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class BuilderList : SymbolCollection
    {
        PdfStripRenderingSurface<byte> BlendTarget;
        /// <summary>
        /// Scratch buffer reused by every AllocateContext call. It holds MaxLength pixels of four
        /// bytes each, so a run longer than 65536 pixels would index past it.
        /// </summary>
        byte[] pixel;
        const int MaxLength = 65536;

        internal BuilderList(PdfStripRenderingSurface<byte> BlendTarget)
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
                // The column offset is in bytes: x 12 with X1 2 gives (12 - 2) * 3 = 30.
                currentGenerator.DeleteBookmark(BlendTarget.Bitmap[scanlineNumber - BlendTarget.Bounds.Y1], (span.activeCancel - BlendTarget.Bounds.X1) * 3,
                    span.optionsHandle, graphicsItem.childUserData, graphicsItem.parentFilter, span.handlerToken);
            }
        }

        internal override void AllocateContext(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Each int is split by shifts: bits 16-23 go to byte 0, bits 8-15 to byte 1, bits 0-7
            // to byte 2, and bits 24-31 to byte 3 of the pixel's group.
            for (int count = 0; count < length; count++)
            {
                this.pixel[(count * 4) + 3] = (byte)((colors[colorOffset + count] >> 24) & 0xff);
                this.pixel[(count * 4) + 0] = (byte)((colors[colorOffset + count] >> 16) & 0xff);
                this.pixel[(count * 4) + 1] = (byte)((colors[colorOffset + count] >> 8) & 0xff);
                this.pixel[(count * 4) + 2] = (byte)(colors[colorOffset + count] & 0xff);
            }
            this.currentGenerator.DeleteBookmark(BlendTarget.Bitmap[y - BlendTarget.Bounds.Y1], (x - BlendTarget.Bounds.X1) * 3, 
                length, this.pixel, colorOffset * 4, coverage, coverageOffset);
        }

        internal override void LoadView(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskStart)
        {
            PdfStripRenderingSurface<byte> source = (PdfStripRenderingSurface<byte>)sourceSurface;

            byte[][] sourceBitmap = source.Bitmap;
            int sourceIndex = sourceX;
            int maskOffset = 0;

            byte[][] mask;
            // With no mask, one all-255 row serves every line, because maskOffset 0 keeps indexing
            // mask[0]. With a mask, maskOffset 1 pairs copy row y with mask row y.
            if (maskSurface == null)
            {
                maskStart = 0;
                sourceIndex = 0;
                mask = new byte[1][];
                mask[0] = new byte[sourceSurface.Width];
                for (int count = 0; count < mask[0].Length; count++)
                    mask[0][count] = 255;
            }
            else
            {
                maskOffset = 1;
                mask = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }

            for (int y = 0; y < height; y++)
            {
                // The source offset is sourceX * 4 because source rows hold four bytes per pixel,
                // while destination rows hold three.
                currentGenerator.DeleteBookmark(BlendTarget.Bitmap[y + destY - BlendTarget.Bounds.Y1], (destX - BlendTarget.Bounds.X1) * 3,
                    width, sourceBitmap[y + sourceY - sourceSurface.Bounds.Y1], sourceX * 4, 
                    mask[y * maskOffset], sourceIndex);
            }
        }
    }
}
