/*
 * Composites pixels into a strip surface whose rows hold three bytes per pixel, taking sources
 * that hold four bytes per pixel. ProcessAssistant feeds scanline spans, PublishComponent first
 * stages packed ARGB ints as four bytes each in a reusable row buffer, and BatchBuildPage copies
 * rectangles row by row from another byte strip surface. All three go through
 * generatorDisposed.CopyAddin with a mask.
 */
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DirectorySettings : OutlineResolver
    {
        PdfStripRenderingSurface<byte> surface;

        byte[] rowBuffer;

        const int MaxPixelCount = 0x10000;

        internal DirectorySettings(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // The buffer is sized for 0x10000 = 65536 pixels at four bytes each, 262144 bytes, and
            // every PublishComponent call reuses it.
            rowBuffer = new byte[MaxPixelCount * 4];
        }

        internal override void ProcessAssistant(ReferenceProvider line)
        {
            var y = line.UncheckGroup;

            var count = line.CleanContext();
            for (var i = 1; i <= count; i++)
            {
                var span = line.nextHandler[i];
                // The destination byte offset is the pixel column times 3, so X1 = 4 and
                // logPosition = 10 give 18.
                generatorDisposed.CopyAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1],
                    (span.logPosition - this.surface.Bounds.X1) * 3,
                    span.managerInitialized, line.keywordsList,
                    line.nextReason, span.pathHeader);
            }
        }

        internal override void PublishComponent(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {

            for (var i = 0; i < count; i++)
            {
                // Each int is split into bytes in the order red, green, blue, alpha, so 0x80FF2010
                // stages as FF 20 10 80.
                this.rowBuffer[4 * i + 3] = (byte)((pixels[offset + i] >> 24) & 0xFF);
                this.rowBuffer[4 * i] = (byte)((pixels[offset + i] >> 16) & 0xFF);
                this.rowBuffer[(4 * i) + 1] = (byte)((pixels[offset + i] >> 8) & 0xFF);
                this.rowBuffer[(4 * i) + 2] = (byte)(pixels[offset + i] & 0xFF);
            }

            this.generatorDisposed.CopyAddin(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, count, this.rowBuffer, 0, mask, maskOffset);
        }

        internal override void BatchBuildPage(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            // The as-cast yields null for any other surface type, and reading Bitmap then throws.
            var sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            var maskX = sourceX;
            var maskStep = 0;
            byte[][] maskRows;
            // Without a mask, one row of source.Width bytes set to 255 stands in. Because maskStep
            // stays 0, every row reads that same row, and maskX restarts at 0.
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
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (var row = 0; row < height; row++)
            {
                // Source bytes start at sourceX * 4, while the destination uses three bytes per
                // pixel.
                this.generatorDisposed.CopyAddin(this.surface.Bitmap[row - this.surface.Bounds.Y1 + destY], (destX - this.surface.Bounds.X1) * 3, width, sourceRows[row - source.Bounds.Y1 + sourceY], sourceX * 4, maskRows[row * maskStep], maskX);
            }
        }
    }
}
