/*
 * Reads packed samples of 1, 2, 4 or 8 bits from the image's first strip, with the palette given
 * to the constructor. The constructor works out samples per byte, a mask for one sample and the
 * byte width of a row; LoadConnection then extracts the sample at (x, y).
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class NetworkResolver : OptionsFactory
    {
        private int mask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal NetworkResolver(PdfVisualImage image, Stub stub, byte[] palette, byte value): base(image, stub, palette, value)
        {           
            rootFilter = 1;
            bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    this.mask = 1;
                    // Rows are padded to whole bytes, so width 10 at 1 bit needs 2 bytes per row.
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.mask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.mask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;
                // For 8 bits per component each sample takes one byte, so a row is Width bytes.
                default:
                    this.mask = 255;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int LoadConnection(int x, int y)
        {
            byte[] strip = (lockLength.ImageStream as PdfImageStream).Strips[0];
            int pos = y * bytesPerRow + x / this.pixelsPerByte;
            int k = x % this.pixelsPerByte;
            // The leftmost pixel sits in the highest bits: at 2 bits, x = 5 gives byte 1 of the
            // row, k = 1 and a shift of (4 - 1 - 1) * 2 = 4.
            int s = (this.pixelsPerByte - 1 - k) * bitsPerComponent;

            return (strip[pos] >> s) & this.mask;
        }
    }
}
