/*
 * Unpacks samples of 1, 2 or 4 bits from an image's first strip, most significant bits first, with
 * each row starting on a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class LineService : OutlineLayout
    {
        private int sampleMask;

        private int samplesPerByte;

        private int bytesPerRow;

        private int bitsPerComponent;

        internal LineService(PdfVisualImage image, TeltanexConverter transform, byte[] palette, byte alpha) : base(image, transform, palette, alpha)
        {
            lockPosition = 1;
            bitsPerComponent = image.BitsPerComponent;
            samplesPerByte = 8 / bitsPerComponent;
            // Rows are padded to whole bytes: 10 pixels at 2 bits give (10 + 3) / 4 = 3 bytes per
            // row.
            switch (bitsPerComponent)
            {
            case 1:
                sampleMask = 1;
                bytesPerRow = (image.Width + 7) / 8;
                break;
            case 2:
                sampleMask = 3;
                bytesPerRow = (image.Width + 3) / 4;
                break;
            case 4:
                sampleMask = 15;
                bytesPerRow = (image.Width + 1) / 2;
                break;
            default:
                sampleMask = 255;
                break;
            }
        }

        internal override int InsertPartition(int x, int y)
        {
            byte[] strips = ((PdfImageStream)pathInitialized.ImageStream).Strips[0];
            // For 2 bits and x = 5, this reads byte x / 4 = 1 of the row and sample 1 within it,
            // with shift (4 - 1 - 1) * 2 = 4, so the result is (byte >> 4) & 3.
            int byteIndex = y * bytesPerRow + x / samplesPerByte;
            int sampleIndex = x % samplesPerByte;
            int shift = (samplesPerByte - 1 - sampleIndex) * bitsPerComponent;
            if (byteIndex < 0 || byteIndex >= strips.Length)
            {
                return 0;
            }
            return (strips[byteIndex] >> shift) & sampleMask;
        }
    }
}
