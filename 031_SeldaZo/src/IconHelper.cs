/*
 * Composites into a strip surface with four bytes per pixel, taking four-byte sources.
 * ProcessAssistant passes scanline spans, PublishComponent first unpacks ARGB ints into a reusable
 * byte buffer, and BatchBuildPage copies rectangles row by row from another byte strip surface.
 * All three go through generatorDisposed.QuoteAction with destination offsets scaled by 4.
 */
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class IconHelper : OutlineResolver
    {
        PdfStripRenderingSurface<byte> surface;

        byte[] rowBuffer;

        const int MaxPixelCount = 0x10000;

        internal IconHelper(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // The buffer holds four bytes for each of up to 65536 staged pixels.
            rowBuffer = new byte[MaxPixelCount * 4];
        }

        internal override void ProcessAssistant(ReferenceProvider line)
        {
            var y = line.UncheckGroup;

            var count = line.CleanContext();
            for (var i = 1; i <= count; i++)
            {
                var span = line.nextHandler[i];
                // With X1 = 0 and logPosition = 5, the destination byte offset is 20.
                generatorDisposed.QuoteAction(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                    (span.logPosition - this.surface.Bounds.X1) * 4,
                    span.managerInitialized, line.keywordsList,
                    line.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {

            for (var i = 0; i < count; i++)
            {
                // Bytes land as red, green, blue, alpha, so 0xFF102030 stages as 10 20 30 FF.
                this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
                this.rowBuffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xFF);
                this.rowBuffer[(4 * i) + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
                this.rowBuffer[(4 * i) + 2] = (byte)(pixels[offset + i] & 0xFF);
            }

            // The staged pixels sit at index 0 and up, so the source offset passed here is zero.
            this.generatorDisposed.QuoteAction(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // The as-cast gives null for a source that is not a byte strip surface, and Bitmap
            // then throws.
            var sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // No mask means an all-255 row is used for every destination row, because maskStep
            // stays 0, starting at column 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;
                maskRows = new byte[1][];

                maskRows[0] = new byte[source.Width];

                for (var i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskStep = 1;
                // With a mask, maskStep 1 picks the mask row that matches each loop row, and the
                // mask column starts at sourceX.
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; row++)
            {
                this.generatorDisposed.QuoteAction(this.surface.Bitmap[row - this.surface.Bounds.Y1 + destY], (destX - this.surface.Bounds.X1) * 4, width, sourceRows[row - source.Bounds.Y1 + sourceY], sourceX * 4, maskRows[row * maskStep], maskX);
            }
        }
    }
}
