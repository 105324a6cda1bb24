/*
 * Reads one packed sample from the first strip of an image whose samples are 1, 2 or 4 bits wide.
 * Samples are packed most significant first, and each row is padded to a whole number of bytes.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    internal class MethodHelper : BookmarkProvider
    {
        private int componentMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal MethodHelper(PdfVisualImage image, TextFileToken token, byte[] data, byte value)
            : base(image, token, data, value)
        {
            childNode = 1;
            bitsPerComponent = image.BitsPerComponent;

            // For sub-byte widths this gives 8, 4 or 2 samples per byte.
            this.pixelsPerByte = 8 / bitsPerComponent;

            switch (bitsPerComponent)
            {
                case 1:
                    this.componentMask = 0x1;
                    this.bytesPerRow = (image.Width + 7) / 8;
                    break;

                case 2:
                    this.componentMask = 0x3;
                    this.bytesPerRow = (image.Width + 3) / 4;
                    break;

                case 4:
                    this.componentMask = 0xF;
                    this.bytesPerRow = (image.Width + 1) / 2;
                    break;

                default:
                    this.componentMask = 0xFF;
                    break;
            }
        }

        internal override int ResolveMethod(int x, int y)
        {
            byte[] si = ((messageLength.ImageStream as PdfImageStream)).Strips[0];

            int lid = y * this.bytesPerRow + x / this.pixelsPerByte;
            int lix = x % this.pixelsPerByte;
            // This is the shift for the sample's slot counted from the high end. For example, at 2
            // bits and width 10, bytesPerRow is 3, and x 5, y 1 give byte 4, slot 1 and shift 4,
            // so the result is (si[4] >> 4) & 3.
            int bic = (this.pixelsPerByte - 1 - lix) * this.bitsPerComponent;
            int pid = (si[lid] >> bic) & this.componentMask;

            return pid;
        }
    }
}
