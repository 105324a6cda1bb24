/*
 * Samples a four-byte-per-pixel image into packed 32-bit pixels along a path supplied by
 * fontAvailable, taking the top byte from the image.
 */
namespace SeldaZo
{
    using System;
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ResourceService : AddinInvoker
    {
        internal ResourceService(PdfVisualImage image, WindowSerializer areaOptions, byte samplesPerPixel)
            : base(image, areaOptions, samplesPerPixel)
        {
            nodeMap = 4;
        }

        /// <summary>
        /// At least one entry is written even if numberOfPixels is 0 or less, because the loop
        /// tests the count after writing.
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
                // Dropping the low 8 bits turns each coordinate into a pixel index: y=520 gives
                // row 2.
                Int32 ix = x >> 8;
                Int32 iy = y >> 8;
                // Out-of-range positions are clamped to the nearest edge pixel.
                if (ix < 0) ix = 0;
                if (ix >= width) ix = width - 1;
                if (iy < 0) iy = 0;
                if (iy >= height) iy = height - 1;
                // Rows are flipped: with width 10, height 4, ix 2 and iy 0, the offset is
                // (3*10+2)*4 = 128.
                pixelOffset = ((this.firstOptions.Height - iy - 1) * width + ix) * this.nodeMap;
                // Byte 3 becomes bits 24-31, and bytes 0, 1 and 2 become bits 16, 8 and 0.
                destination[destinationOffset] = (imageData[pixelOffset + 3] << 24) |
                                                      (imageData[pixelOffset + 0] << 16) |
                                                      (imageData[pixelOffset + 1] << 8) |
                                                      imageData[pixelOffset + 2];
                destinationOffset++;
                // fontAvailable is replaced after each pixel, which moves the sampling position.
                this.fontAvailable = WindowSerializer.LoadEditor(this.fontAvailable);
                numberOfPixels--;
            } while (numberOfPixels > 0);
        }
    }
}
