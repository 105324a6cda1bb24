/*
 * Unpacks palette indices from rows packed at 1, 2 or 4 bits per pixel for the FormOptions base.
 * The constructor derives the bit mask and the padded row length from the bit depth.
 * InsertPartition picks the byte holding the pixel and shifts its bits down, with the leftmost
 * pixel in the high bits.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class ToolboxInfo : FormOptions
    {
        private int bitMask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;

        internal ToolboxInfo(PdfVisualImage image, ToolboxSet transform, byte[] palette, byte alpha) : 
            base(image, transform, palette, alpha)
        {
            colorDisposed = 1;
            this.bitsPerComponent = image.BitsPerComponent;
            this.pixelsPerByte = 8 / this.bitsPerComponent;
            switch (this.bitsPerComponent)
            {
                case 1:
                    {
                        this.bitMask = 1;
                        // Rows are padded to whole bytes, so a width of 10 at 1 bit takes 2 bytes.
                        this.bytesPerRow = (image.Width + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        this.bitMask = 3;
                        this.bytesPerRow = (image.Width + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        this.bitMask = 15;
                        this.bytesPerRow = (image.Width + 1) / 2;
                        break;
                    }
                // Any other bit depth uses a full-byte mask.
                default:
                    {
                        this.bitMask = 255;
                        break;
                    }
            }
        }

        internal override int InsertPartition(int x, int y)
        {
            byte[] strips = (this.dataHandle.ImageStream as PdfImageStream).Strips[0];
            int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
            int pixelInByte = x % this.pixelsPerByte;
            // At 4 bits, x=3 reads byte 1 of the row with pixelInByte 1 and shift 0, giving the
            // low nibble. x=2 gives shift 4, the high nibble.
            int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
            return ((strips[byteIndex] >> shift) & this.bitMask);
        }
    }
}
