/*
 * Samples a three-byte-per-pixel image into packed 32-bit pixels, one destination entry per step
 * along a path supplied by fontAvailable.
 */
namespace SeldaZo
{
    using System;
    using MivaFen.Content;
    using MivaFen.Core;

    internal class DriveTree : AddinInvoker
    {
        internal DriveTree(PdfVisualImage image, WindowSerializer areaOptions, byte samplesPerPixel)
            : base(image, areaOptions, samplesPerPixel)
        {
            nodeMap = 3;
        }

        /// <summary>
        /// Writes numberOfPixels entries from destinationOffset onward; the do-while writes one
        /// entry even when the count is 0 or less.
        /// </summary>
        internal override void OpenMenuItem(int[] destination, int destinationOffset, int xi, int yi, int numberOfPixels)
        {
            fontAvailable.FindStub(xi + handlerEnabled, yi + idHandle, numberOfPixels);
            Byte[] imageData = (this.firstOptions.ImageStream as PdfImageStream).Strips[0];
            Int32 width = this.firstOptions.Width;
            Int32 height = this.firstOptions.Height;
            do
            {
                Int32 pixelOffset;
                Int32 x = 0, y = 0;
                fontAvailable.DeployTextFile(ref x, ref y);
                // Shifting right by 8 drops the low 8 bits of each coordinate, so x=1300 gives
                // column 5.
                Int32 ix = x >> 8;
                Int32 iy = y >> 8;
                // Clamping keeps out-of-range coordinates on the nearest edge pixel instead of
                // indexing outside the strip.
                if (ix < 0) ix = 0;
                if (ix >= width) ix = width - 1;
                if (iy < 0) iy = 0;
                if (iy >= height) iy = height - 1;
                // Rows are read flipped: with height 4, width 10, ix 2 and iy 0, the offset is
                // (3*10+2)*3 = 96.
                pixelOffset = ((this.firstOptions.Height - iy - 1) * width + ix) * this.nodeMap;
                // windowHandle fills the top byte for every pixel; bytes 0, 1 and 2 go to bits 16,
                // 8 and 0.
                destination[destinationOffset] = (windowHandle << 24) |
                                                      (imageData[pixelOffset + 0] << 16) |
                                                      (imageData[pixelOffset + 1] << 8) |
                                                      imageData[pixelOffset + 2];
                destinationOffset++;
                // Replaces fontAvailable after each pixel, so the next DeployTextFile call gives
                // the next position.
                this.fontAvailable = WindowSerializer.LoadEditor(this.fontAvailable);
                numberOfPixels--;
            } while (numberOfPixels > 0);
        }
    }
}
