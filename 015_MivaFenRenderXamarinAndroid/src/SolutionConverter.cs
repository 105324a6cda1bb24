/*
 * Unpacks palette indices stored at 1, 2 or 4 bits per pixel for its MemoryEditor base; any other
 * depth treats each whole byte as one index.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionConverter : MemoryEditor
    {
        private int mask = 0;
        private int pixelsPerByte = 0;
        private int bytesPerRow = 0;
        private int bitsPerComponent = 0;
        internal SolutionConverter(PdfVisualImage image, AspectSet interpolator, byte[] palette, byte opacity)
            : base(image, interpolator, palette, opacity)
        {
            wrapperInitialized = 1;
            bitsPerComponent = image.BitsPerComponent;
            pixelsPerByte = (8 / bitsPerComponent);

            // Rows are padded to whole bytes: at 1 bit and width 10, bytesPerRow is (10 + 7) / 8 =
            // 2.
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
            // The leftmost pixel sits in the high bits. Example at 4 bits: x = 3 is in byte 1 at
            // slot 1, the shift is (2 - 1 - 1) * 4 = 0, and the index is the low nibble.
            int bitLastByteOffset = (pixelsPerByte - 1 - lastByteOffset) * bitsPerComponent;
            return ((intentPath[indByte] >> bitLastByteOffset) & mask);
        }
    }
}
