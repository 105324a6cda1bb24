/*
 * Reads palette indices from the first strip, where samples of 1, 2 or 4 bits are packed with the
 * leftmost sample in the highest bits. The constructor derives the mask, samples per byte and
 * bytes per row from BitsPerComponent, and CloseSymbol uses them to extract one sample.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ControlDesigner : LineLoader
    {
        private int mask;
        private int pixelsPerByte;
        private int rowStride;
        private int bitsPerComponent;
        internal ControlDesigner(PdfVisualImage image, DomainDesigner designer, byte[] palette, byte alpha) : base(image, designer, palette, alpha)
        {
            messageCache = 1;
            bitsPerComponent = image.BitsPerComponent;
            // For example, 2 bits per component gives 4 samples per byte; 8 or any unsupported
            // depth gives 1.
            pixelsPerByte = bitsPerComponent > 0 && bitsPerComponent < 8 ? 8 / bitsPerComponent : 1;
            switch (bitsPerComponent)
            {
                case 1:
                    mask = 1;
                    // Rows are padded to whole bytes: a width of 10 at 1 bit per sample needs 2
                    // bytes.
                    rowStride = (image.Width + 7) / 8;
                    break;

                case 2:
                    mask = 3;
                    rowStride = (image.Width + 3) / 4;
                    break;

                case 4:
                    mask = 15;
                    rowStride = (image.Width + 1) / 2;
                    break;

                default:
                    mask = 0xFF;
                    break;
            }
        }

        internal override int CloseSymbol(int x, int y)
        {
            byte[] data = (rootOptions.ImageStream as PdfImageStream).Strips[0];
            int index = y * rowStride + (x / pixelsPerByte);
            // Missing data or a position outside the strip yields index 0 instead of throwing.
            if (data == null || index < 0 || index >= data.Length)
            {
                return 0;
            }

            int column = x % pixelsPerByte;
            // The leftmost sample sits in the high bits. For 2-bit data, column 0 shifts by 6 and
            // column 3 by 0.
            int shift = (pixelsPerByte - 1 - column) * bitsPerComponent;
            return (data[index] >> shift & mask);
        }
    }
}
