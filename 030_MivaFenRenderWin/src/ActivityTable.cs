/*
 * Reads single pixel values from an image whose samples are packed 1, 2 or 4 to a byte, or stored
 * one per byte. The constructor derives the mask, pixels per byte and padded row length from the
 * bits per component, and ViewOutline uses them to pull the value at (x, y) from the first strip,
 * with the leftmost pixel in the highest bits.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ActivityTable : BitmapManager
    {
        private int valueMask;

        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal ActivityTable(PdfVisualImage image, DriveStream interpolator, byte[] palette, byte opacity)
            : base(image, interpolator, palette, opacity)
        {
            wrapperHandle = 1;

            bitsPerComponent = image.BitsPerComponent;
            // With 2 bits, 8 / 2 gives 4 pixels per byte.
            pixelsPerByte = 8 / bitsPerComponent;

            switch (bitsPerComponent)
            {
                case 1:
                    valueMask = 1;
                    // Rows are padded to whole bytes: a width of 10 at 1 bit gives (10 + 7) >> 3 =
                    // 2 bytes.
                    bytesPerRow = (image.Width + 7) >> 3;
                    break;
                case 2:
                    valueMask = 3;
                    bytesPerRow = (image.Width + 3) >> 2;
                    break;
                case 4:
                    valueMask = 15;
                    bytesPerRow = (image.Width + 1) >> 1;
                    break;
                default:
                    // At 8 bits each pixel takes one byte, so a row is Width bytes.
                    valueMask = 255;
                    bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int ViewOutline(int x, int y)
        {
            {
                byte[] _bitmap = (fontEnabled.ImageStream as PdfImageStream).Strips[0];

                // Each row starts at y * bytesPerRow, so the padding bits at the end of a row are
                // skipped.
                int _byteIndex = y * bytesPerRow + (x / pixelsPerByte);
                int _bitIndex = (x % pixelsPerByte);

                // The first pixel in a byte sits in its top bits: at 2 bits and x = 5, the bit
                // index is 1 and the shift is (4 - 1 - 1) * 2 = 4.
                int _shiftBits = ((pixelsPerByte - _bitIndex - 1) * bitsPerComponent);

                return ((_bitmap[_byteIndex] >> _shiftBits) & valueMask);
            }
        }
    }
}
