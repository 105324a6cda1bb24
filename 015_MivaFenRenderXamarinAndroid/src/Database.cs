/*
 * Unpacks palette indices stored at 1, 2 or 4 bits per pixel for ViewList's bilinear palette
 * sampler; any other depth takes each whole byte as an index.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class Database : ViewList
    {
        private int mask = 0;
        private int pixelsPerByte = 0;
        private int bytesPerRow = 0;
        private int bitsPerComponent = 0;

        internal Database(PdfVisualImage image, AspectSet interpolator, byte[] palette, byte opacity)
            : base(image, interpolator, palette, opacity)
        {
            wrapperInitialized = 1;
            bitsPerComponent = image.BitsPerComponent;
            pixelsPerByte = (8 / bitsPerComponent);

            // Rows are padded to whole bytes: at 2 bits and width 10, bytesPerRow is (10 + 3) / 4
            // = 3.
            switch (bitsPerComponent)
            {
                case 1:
                    mask = (0x1);
                    bytesPerRow = ((image.Width + 0x7) / 8);
                    break;
                case 2:
                    mask = (0x3); ;
                    bytesPerRow = ((image.Width + 3) / 4);
                    break;
                case 4:
                    mask = (0xF);
                    bytesPerRow = ((image.Width + 1) / 2);
                    break;
                default:
                    mask = (0xFF);
                    break;
            }
        }

        internal override int CopyFunction(int x, int y)
        {
            byte[] intentPath = (lineMap.ImageStream as PdfImageStream).Strips[0];

            int indByte = y * bytesPerRow + x / pixelsPerByte;
            int lastByteOffset = x % pixelsPerByte;
            // Pixels are packed most significant first. Example at 2 bits: x = 5 is in byte 5 / 4
            // = 1 at slot 1, the shift is (4 - 1 - 1) * 2 = 4, and the index is (byte >> 4) & 3.
            int bitLastByteOffset = (pixelsPerByte - 1 - lastByteOffset) * bitsPerComponent;
            return ((intentPath[indByte] >> bitLastByteOffset) & mask);
        }
    }
}
