/*
 * Reads palette indices packed 1, 2 or 4 bits per pixel from the first strip. The constructor
 * derives the pixel count per byte, the mask and the row stride from the bit depth. ResolveAspect
 * then extracts one index using those values, with the leftmost pixel in the highest bits. The
 * palette lookup itself is inherited.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class PageSettings : DatabaseEventArgs
    {
        private int mask;
        private int pixelsPerByte;
        private int bytesPerLine;
        private int bitsPerComponent;

        internal PageSettings(PdfVisualImage AImage, MenuTree APath, byte[] AColorPalette, byte AAlpha)
            : base(AImage, APath, AColorPalette, AAlpha)
        {
            sessionMap = 1;
            this.bitsPerComponent = AImage.BitsPerComponent;
            // A depth of 0 gives 0 pixels per byte; ResolveAspect then returns 0.
            pixelsPerByte = (this.bitsPerComponent > 0) ? 8 / this.bitsPerComponent : 0;
            switch (this.bitsPerComponent)
            {
                case 1:
                    mask = 1;
                    // Rows are padded to whole bytes, so width 10 at 1 bit gives 2 bytes.
                    bytesPerLine = (AImage.Width + 7) / 8;
                    break;
                case 2:
                    mask = 3;
                    bytesPerLine = (AImage.Width + 3) / 4;
                    break;
                case 4:
                    mask = 15;
                    bytesPerLine = (AImage.Width + 1) / 2;
                    break;
                // Any other depth masks the whole byte; bytesPerLine is set only for 1, 2 and 4.
                default:
                    mask = 255;
                    break;
            }
        }

        internal override int ResolveAspect(int AColumn, int ALine)
        {
            byte[] data = (nextGenerator.ImageStream as Core.PdfImageStream).Strips[0];
            if (pixelsPerByte <= 0)
            {
                return 0;
            }
            int byteIndex = ALine * bytesPerLine + AColumn / pixelsPerByte;
            if (byteIndex < 0 || byteIndex >= data.Length)
            {
                return 0;
            }
            int pixelInByte = AColumn % pixelsPerByte;
            // At 2 bits and column 3: pixelInByte is 3 and the shift is (4-1-3)*2 = 0, so the low
            // bits are used. Column 0 shifts by 6.
            int shift = (pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
            int value = (data[byteIndex] >> shift) & mask;
            return value;
        }
    }
}
