/*
 * Unpacks samples packed most-significant-bits-first at 1, 2, 4 or 8 bits each, for a ViewService
 * subclass. The constructor derives the mask, the samples per byte and the byte-padded row length
 * from the bit depth. ResolveSelection returns one clamped sample, and UncheckMethod copies a
 * clamped rectangle of samples. In this code pathHeader serves as the row length in samples,
 * firstWindow as the row count, and managerInitialized as the packed data.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class ControlConverter : ViewService
    {
        private int mask;
        private int pixelsPerByte;
        private int bytesPerRow;
        private int bitsPerComponent;
        internal ControlConverter(PdfVisualImage image, ConditionSet mapper, ActivityToken token, byte[] values, byte opacity)
            : base(image, mapper, token, values, opacity)
        {
            namesLength = 1;
            bitsPerComponent = image.BitsPerComponent;
            pixelsPerByte = (8 / bitsPerComponent);
            switch (bitsPerComponent)
            {
                case 1:
                    {
                        mask = 1;
                        // Rows round up to whole bytes, so a width of 10 at 1 bit takes 2 bytes.
                        bytesPerRow = (pathHeader + 7) / 8;
                        break;
                    }
                case 2:
                    {
                        mask = 3;
                        bytesPerRow = (pathHeader + 3) / 4;
                        break;
                    }
                case 4:
                    {
                        mask = 15;
                        bytesPerRow = (pathHeader + 1) / 2;
                        break;
                    }
                // For other depths each sample takes a whole byte, so a row is pathHeader bytes.
                default:
                    {
                        mask = 255;
                        bytesPerRow = pathHeader;
                        break;
                    }
            }
        }
        internal override int ResolveSelection(int x, int y)
        {
            // Coordinates outside the image are clamped, so edge samples repeat instead of
            // indexing outside the data.
            if (x < 0)
            {
                x = 0;
            }
            if (x >= pathHeader)
            {
                x = pathHeader - 1;
            }
            if (y < 0)
            {
                y = 0;
            }
            if (y >= firstWindow)
            {
                y = firstWindow - 1;
            }
            // At 2 bits and x 5 there are four samples per byte, so the code reads byte 1 of the
            // row at position 1 with shift 4, and returns (b>>4)&3.
            int index = y * bytesPerRow + x / pixelsPerByte;
            int position = x % pixelsPerByte;
            int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
            return (managerInitialized[index] >> shift) & mask;
        }
        /// <summary>
        /// Fills buffer row-major with a stride of width, one byte per sample, so buffer must hold
        /// width*height bytes. Positions outside the image take the nearest edge sample.
        /// </summary>
        internal override void UncheckMethod(int x, int y, int width, int height, byte[] buffer)
        {
            int column, row;
            for (int i = 0; i < height; i++)
            {
                row = y + i;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= firstWindow)
                {
                    row = firstWindow - 1;
                }
                for (int j = 0; j < width; j++)
                {
                    column = x + j;
                    if (column < 0)
                    {
                        column = 0;
                    }
                    if (column >= pathHeader)
                    {
                        column = pathHeader - 1;
                    }
                    int index = row * bytesPerRow + column / pixelsPerByte;
                    int position = column % pixelsPerByte;
                    int shift = (pixelsPerByte - 1 - position) * bitsPerComponent;
                    buffer[i * width + j] = (byte)((managerInitialized[index] >> shift) & mask);
                }
            }
        }
    }
}
