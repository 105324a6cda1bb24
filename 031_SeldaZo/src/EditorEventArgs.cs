/*
 * Reads palette indices from image data packed at 1, 2, 4 or 8 bits per sample, with each row
 * starting on a byte boundary. SearchFile returns one index for the resampling loop inherited from
 * ActionAttribute. ChangeContext copies a rows by columns block of indices into a flat array. Both
 * clamp coordinates to the image edges, so reads outside the image repeat the border pixels.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    internal class EditorEventArgs : ActionAttribute
    {
        private int bitMask;
        private int pixelsPerByte;
        private int strip;
        private int bits;

        internal EditorEventArgs(PdfVisualImage image, ResourceDictionary context, XmlFileOptions options, byte[] palette, byte alpha)
            : base(image, context, options, palette, alpha)
        {
            addressMap = 1;
            bits = image.BitsPerComponent;
            pixelsPerByte = 8 / bits;

            switch (bits)
            {
                case 1:
                    bitMask = 1;
                    // strip is the row length in bytes, rounded up: 10 pixels at 1 bit need (10 +
                    // 7) / 8 = 2 bytes.
                    strip = (addressList + 7) / 8;
                    break;

                case 2:
                    bitMask = 3;
                    strip = (addressList + 3) / 4;
                    break;

                case 4:
                    bitMask = 15;
                    strip = (addressList + 1) / 2;
                    break;

                default:
                    // For 8-bit data each pixel is one byte, so a row is as wide as the image.
                    bitMask = 255;
                    strip = addressList;
                    break;
            }
        }

        internal override int SearchFile(int x, int y)
        {
            if (x < 0)
            {
                x = 0;
            }

            if (x >= addressList)
            {
                x = addressList - 1;
            }

            if (y < 0)
            {
                y = 0;
            }

            if (y >= activeLog)
            {
                y = activeLog - 1;
            }

            int index = y * strip + x / pixelsPerByte;
            int position = x % pixelsPerByte;
            // Samples are packed from the most significant bits down. With 2 bits, x = 5 lies in
            // byte 1 at position 1, so shift is (4 - 1 - 1) * 2 = 4 and mask 3 takes bits 5 and 4.
            int shift = (pixelsPerByte - 1 - position) * bits;
            return ((wrapperID[index] >> shift) & bitMask);
        }

        internal override void ChangeContext(int startX, int startY, int columns, int rows, byte[] values)
        {
            int x, y;
            for (int i = 0; i < rows; i++)
            {
                y = startY + i;
                if (y < 0)
                {
                    y = 0;
                }
                if (y >= activeLog)
                {
                    y = activeLog - 1;
                }

                for (int j = 0; j < columns; j++)
                {
                    x = startX + j;

                    if (x < 0)
                    {
                        x = 0;
                    }
                    if (x >= addressList)
                    {
                        x = addressList - 1;
                    }

                    int index = y * strip + x / pixelsPerByte;
                    int position = x % pixelsPerByte;
                    int shift = (pixelsPerByte - 1 - position) * bits;
                    // Results are stored row-major, so values needs at least rows * columns
                    // entries.
                    values[i * columns + j] = (byte)((wrapperID[index] >> shift) & bitMask);
                }
            }
        }
    }
}
