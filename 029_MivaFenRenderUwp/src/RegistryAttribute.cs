/*
 * Supplies colour indices to the indexed sampler from packed rows, at 1, 2 or 4 bits per pixel
 * with the leftmost pixel in the highest bits, or one byte per pixel at other depths.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    #region ==================================================================
    // Class RegistryAttribute
    //
    /// <summary>
    /// Helper class for 1, 2 and 4 bit indexed images.
    /// </summary>
    internal class RegistryAttribute : DirectoryLayout
    {
        private int bitMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        /// <summary>
        /// At 1, 2 and 4 bits per component rows are padded to whole bytes; other depths take one
        /// byte per pixel.
        /// </summary>
        internal RegistryAttribute(PdfVisualImage image, ConfigProvider mapper, byte[] palette, byte alpha)
            : base(image, mapper, palette, alpha)
        {
            categoryCache = 1;
            bitsPerComponent = image.BitsPerComponent;
            // Gives 8, 4 or 2 pixels per byte at 1, 2 or 4 bits and 1 at 8 bits; it splits x into
            // a byte offset and a slot.
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent)
            {
                case 1:
                    this.bitMask = 0x01;
                    // Example: width 10 at 1 bit needs (10+7)/8 = 2 bytes per row, leaving the
                    // last six bits unused.
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;
                case 2:
                    this.bitMask = 0x03;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;
                case 4:
                    this.bitMask = 0x0f;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;
                default:
                    this.bitMask = 0xff;
                    this.bytesPerRow = image.Width;
                    break;
            }
        }

        internal override int OpenDirectory(int x, int y)
        {
            byte[] data = (syncObjectHandle.ImageStream as PdfImageStream).Strips[0];
            // Example at 2 bits: x=5 is byte 1 of the row at slot 1, with shift (4-1-1)*2 = 4, so
            // bits 5 and 4 hold the index.
            int index = (y * this.bytesPerRow) + (x / this.pixelsPerByte);
            int pixelInByte = x % this.pixelsPerByte;
            int shift = (this.pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
            return (data[index] >> shift) & this.bitMask;
        }
    };
    #endregion
}
