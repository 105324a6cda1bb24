/*
 * Reads samples from a packed image buffer with 1, 2, 4 or 8 bits per component, the first sample
 * of each byte in its top bits. The constructor derives samples per byte, the value mask and the
 * row stride from BitsPerComponent. Both readers clamp coordinates into the image, so positions
 * outside it repeat the nearest edge sample. previousPath serves as the column count and
 * versionHandle as the row count.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class FormStream : XmlFileTree
    {
        /// <summary>
        /// Mask applied to a sample value
        /// </summary>
        private int valueMask;
        private int bytesPerRow;
        /// <summary>
        /// Samples per byte
        /// </summary>
        private int samplesPerByte;
        /// <summary>
        /// Bits per component
        /// </summary>
        private int bpc;

        internal FormStream(PdfVisualImage pdfVisualImage, ToolboxSet interpolator, ControlAttribute filter, byte[] alphaArray, byte decodeY)
            : base(pdfVisualImage, interpolator, filter, alphaArray, decodeY)
        {
            colorDisposed = 1;

            bpc = pdfVisualImage.BitsPerComponent;

            // 8 / bpc gives 8, 4, 2 or 1 samples per byte for 1, 2, 4 or 8 bits.
            samplesPerByte = 8 / bpc;

            switch (bpc)
            {
                case 1:
                    {
                        valueMask = 1;
                        // Rows are padded to whole bytes, so a width of 10 needs (10 + 7) / 8 = 2
                        // bytes.
                        bytesPerRow = (previousPath + 7) / 8;
                    }
                    break;
                case 2:
                    {
                        valueMask = 3;
                        // A width of 10 needs (10 + 3) / 4 = 3 bytes.
                        bytesPerRow = (previousPath + 3) / 4;
                    }
                    break;
                case 4:
                    {
                        valueMask = 15;
                        // A width of 10 needs (10 + 1) / 2 = 5 bytes.
                        bytesPerRow = (previousPath + 1) / 2;
                    }
                    break;
                default:
                    {
                        valueMask = 255;
                    }
                    break;
            }
        }

        /// <summary>
        /// Get component value color
        /// </summary>
        /// <param name="x">x index</param>
        /// <param name="y">y index</param>
        /// <returns></returns>
        internal override int InsertPartition(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (x >= previousPath)
                x = previousPath - 1;

            if (y < 0)
                y = 0;
            if (y >= versionHandle)
                y = versionHandle - 1;

            // Sample x lives in byte x / samplesPerByte of its row. With bpc 2 and x = 5 this is
            // byte 1 at position 1, with shift (3 - 1) * 2 = 4, so bits 5..4 are returned.
            var index = y * bytesPerRow + x / samplesPerByte;
            var colorIndex = x % samplesPerByte;

            var shift = ((samplesPerByte - 1) - colorIndex) * bpc;

            return (rootCategory[index] >> shift) & valueMask;
        }

        /// <summary>
        /// Read a block of samples into the buffer, repeating the edge samples outside the image
        /// </summary>
        /// <param name="x">x index</param>
        /// <param name="y">y index</param>
        /// <param name="maskWidth">buffer width</param>
        /// <param name="maskHeight">buffer height</param>
        /// <param name="maskBuffer">buffer</param>
        internal override void AllocateView(int x, int y, int maskWidth, int maskHeight, byte[] maskBuffer)
        {
            int xi, yi, index, mi, shift;

            // Fills maskBuffer row-major with maskWidth columns, so the buffer must hold maskWidth
            // * maskHeight bytes.
            for (int row = 0; row < maskHeight; row++)
            {
                yi = y + row;
                if (yi < 0)
                    yi = 0;
                if (yi >= versionHandle)
                    yi = versionHandle - 1;

                for (int column = 0; column < maskWidth; column++)
                {
                    xi = x + column;

                    if (xi < 0)
                        xi = 0;
                    if (xi >= previousPath)
                        xi = previousPath - 1;

                    index = yi * bytesPerRow + xi / samplesPerByte;
                    mi = xi % samplesPerByte;
                    shift = ((samplesPerByte - 1) - mi) * bpc;

                    maskBuffer[row * maskWidth + column] = (byte)((rootCategory[index] >> shift) & valueMask);
                }
            }
        }
    }
}
