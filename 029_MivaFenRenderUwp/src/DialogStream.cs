/*
 * Reads single samples and rectangular blocks from an image whose samples are packed 1, 2, 4 or 8
 * bits per byte, with the leftmost pixel in the highest bits. The constructor derives the mask,
 * pixels per byte and row stride from the bit depth, and both readers use them to locate a sample,
 * clamping out-of-range coordinates to the nearest edge pixel.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
    class DialogStream : GroupSite
    {
        int bitMask;
        int pixelsPerByte;
        int rowStride;
        int bitsPerComponent;


        internal DialogStream(PdfVisualImage image, DockingPaneManager manager, ProcessSerializer serializer, byte[] values, byte flags)
          : base(image, manager, serializer, values, flags)
        {
            namesToken = 1;



            this.bitsPerComponent = image.BitsPerComponent;

            this.pixelsPerByte = 8 / this.bitsPerComponent;

            // Row stride rounds a partial byte up, so every row starts on a byte boundary; for
            // example a 10-pixel row at 2 bits takes (10 + 3) / 4 = 3 bytes.
            switch (this.bitsPerComponent)
            {
                case 0x1: this.bitMask = 1; this.rowStride = (addressPosition + 7) / 8; break;
                case 0x2: this.bitMask = 3; this.rowStride = (addressPosition + 3) / 4; break;
                case 0x4: this.bitMask = 15; this.rowStride = (addressPosition + 1) / 2; break;
                // For 8 bits a row takes one byte per pixel.
                default: this.bitMask = 255; this.rowStride = addressPosition; break;
            }
        }

        internal override int OrderToolbar(int x, int y)
        {
            if (x < 0) x = 0;
            if (x >= addressPosition) x = addressPosition - 1;
            if (y < 0) y = 0;
            if (y >= containerLength) y = containerLength - 1;

            var index = y * rowStride + x / this.pixelsPerByte;
            var pixelInByte = x % this.pixelsPerByte;
            // Pixels fill a byte from the top bits down: at 2 bits, x = 5 is pixel 1 of its byte,
            // so the shift is (4 - 1 - 1) * 2 = 4 and mask 3 keeps bits 5 and 4.
            var bitIndex = (this.pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;

            return (filterHeader[index] >> bitIndex) & this.bitMask;
        }


        internal override void UncheckSelection(int left, int top, int width, int height, byte[] destination)
        {
            int x, y, index, pixelInByte, bitIndex;

            // Fills destination row by row, width entries per row and one sample per byte;
            // coordinates outside the image repeat the nearest edge sample.
            for (int j = 0; j < height; j++)
            {
                y = top + j;
                if (y < 0) y = 0;
                if (y >= containerLength) y = containerLength - 1;
                for (int i = 0; i < width; i++)
                {
                    x = left + i;
                    if (x < 0) x = 0;
                    if (x >= addressPosition) x = addressPosition - 1;

                    index = y * this.rowStride + x / this.pixelsPerByte;
                    pixelInByte = x % this.pixelsPerByte;

                    bitIndex = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;

                    destination[j * width + i] = (byte)((filterHeader[index] >> bitIndex) & this.bitMask);
                }
            }
        }
    }
}
