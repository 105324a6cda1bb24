/*
 * Reads palette indices from an image's first strip for the palette sampler in DiskAttribute.
 * TreeNodeLayout unpacks 1-, 2- or 4-bit indices packed several per byte, high bits first, with
 * each row padded to a whole byte; DialogTable reads one byte per pixel.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class TreeNodeLayout : DiskAttribute
    {
        private int valueMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal TreeNodeLayout(PdfVisualImage image, DriveTree transform, byte[] palette, byte alpha)
            : base(image, transform, palette, alpha)
        {
            nextQuery = 1;

            bitsPerComponent = image.BitsPerComponent;
            // bitsPerComponent divides 8, so it must be nonzero; 2 bits gives 4 pixels per byte.
            this.pixelsPerByte = 8 / bitsPerComponent;

            switch (bitsPerComponent)
            {
                case 1:
                    this.valueMask = 1;
                    // Rows round up to whole bytes: a width of 10 at 1 bit needs 2 bytes.
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.valueMask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.valueMask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;
                // Only 8-bit data is expected here; one byte per pixel, so a row is image-width
                // bytes long.
                default:
                    this.valueMask = 255;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int ViewMemory(int x, int y)
        {
            byte[] data = (urlCache.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
            int pixelIndex = x % this.pixelsPerByte;
            // The leftmost pixel sits in the high bits. With 2 bits and x 5: byte 1, position 1,
            // shift (4 - 1 - 1) * 2 = 4, value (byte >> 4) & 3.
            int shift = (this.pixelsPerByte - 1 - pixelIndex) * this.bitsPerComponent;
            return ((data[byteIndex] >> shift) & this.valueMask);
        }
    }

    /// <summary>
    /// 8-bit variant: the index is the byte at y * width + x, looked up in the image's own palette.
    /// </summary>
    internal class DialogTable : DiskAttribute
    {
        internal DialogTable(PdfVisualImage image, DriveTree transform, byte alpha) :
            base(image, transform, image.Palette, alpha)
        {
            nextQuery = 1;
        }

        internal override int ViewMemory(int x, int y)
        {
            return (urlCache.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y * urlCache.Width + x];
        }
    }
}
