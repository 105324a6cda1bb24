using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Retrieves packed indexed image pixels.
    /// </summary>
    internal class PackageOptions : NetworkScope
    {
        /// <summary>
        /// The pixel mask.
        /// </summary>
        private int pixelMask;

        /// <summary>
        /// The pixels per byte.
        /// </summary>
        private int pixelsPerByte;

        /// <summary>
        /// The row length in bytes.
        /// </summary>
        private int rowLength;

        /// <summary>
        /// The bits per pixel.
        /// </summary>
        private int bitsPerPixel;

        /// <summary>
        /// Creates new instance of a pixel data retriever for the image.
        /// </summary>
        /// <param name="image">The image to retrieve pixel data for.</param>
        /// <param name="interpolator">The coordinate interpolator.</param>
        /// <param name="palette">The color palette.</param>
        /// <param name="alpha">The alpha to apply.</param>
        internal PackageOptions(PdfVisualImage image, FileStack interpolator, byte[] palette, byte alpha)
            : base(image, interpolator, palette, alpha)
        {
            lastId = 1;

            bitsPerPixel = image.BitsPerComponent;
            pixelsPerByte = 8 / bitsPerPixel;

            switch (bitsPerPixel)
            {
                case 1:
                    pixelMask = 0x1;

                    // One bit per pixel packs eight pixels per byte, and each row is rounded up to
                    // whole bytes, so a 10-pixel row takes 2 bytes.
                    rowLength = (image.Width + 7) / 8;
                    break;
                case 2:
                    pixelMask = 0x3;

                    // Two bits per pixel packs four pixels per byte, so a 10-pixel row takes 3
                    // bytes.
                    rowLength = (image.Width + 3) / 4;
                    break;
                case 4:
                    pixelMask = 0xF;

                    // Four bits per pixel packs two pixels per byte, so a 5-pixel row takes 3
                    // bytes.
                    rowLength = (image.Width + 1) / 2;
                    break;
                default:
                    // Any other depth takes one byte per pixel, so each row is the image width
                    // in bytes.
                    pixelMask = 0xFF;
                    rowLength = image.Width;
                    break;
            }
        }

        /// <summary>
        /// Returns index value for the pixel.
        /// </summary>
        /// <param name="x">The X pixel coordinate.</param>
        /// <param name="y">The Y pixel coordinate.</param>
        /// <returns>Index value.</returns>
        internal override int AddPane(int x, int y)
        {
            byte[] strip = (containerLength.ImageStream as PdfImageStream).Strips[0];

            int byteIndex = y * rowLength + x / pixelsPerByte;
            int pixelIndex = x % pixelsPerByte;

            // The leftmost pixel sits in the high bits. At 2 bits per pixel, pixel 0 shifts by 6
            // and pixel 3 by 0.
            int shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerPixel;

            return (strip[byteIndex] >> shift) & pixelMask;
        }
    }
}
