/*
 * Unpacks palette indices stored at 1, 2, 4 or 8 bits per pixel in the image's first strip, for
 * ComponentCollection. The constructor derives pixels per byte, a mask of that many low bits and
 * the bytes per row, rounded up so each row starts on a byte. ReplaceStream picks the byte, then
 * shifts and masks out the pixel, with the leftmost pixel in the high bits.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Content;
    using MivaFen.Core;

    internal class ToolboxInfo : ComponentCollection {
        private int bitMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal ToolboxInfo(PdfVisualImage image, StreamDesigner streamDesigner, byte[] palette, byte alpha) : base(image, streamDesigner, palette,
                                                                                                                      alpha) {
            userData = 1;
            bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / bitsPerComponent;
            switch (bitsPerComponent) {
                case 1:
                    this.bitMask = 1;
                    // Rounds up: a 10-pixel row at 1 bit needs 2 bytes.
                    this.bytesPerRow = (image.Width + 7) / 8;
                    return;

                case 2:
                    this.bitMask = 3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    return;

                case 4:
                    this.bitMask = 15;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    return;

                default:
                    // For depth 8 each pixel takes one whole byte.
                    this.bitMask = 255;
                    this.bytesPerRow = image.Width;
                    return;
            }
        }

        internal override int ReplaceStream(int x, int y) {
            byte[] data = (queryToken.ImageStream as PdfImageStream).Strips[0];
            int byteIndex = y * bytesPerRow + x / this.pixelsPerByte;
            int pixelIndex = x % this.pixelsPerByte;
            // At 2 bits, x 5 reads byte y*bytesPerRow+1 with pixelIndex 1 and shift (4-1-1)*2 = 4,
            // giving (byte >> 4) & 3.
            int shift = (this.pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
            return data[byteIndex] >> shift & this.bitMask;
        }
    }
}
