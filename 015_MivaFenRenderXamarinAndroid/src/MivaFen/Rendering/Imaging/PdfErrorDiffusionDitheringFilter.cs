/*
 * Turns an 8-bit grey surface into a 1-bit surface by error diffusion. Each pixel is compared with
 * a threshold of 128. At or above it, the output bit is set and the error is the pixel minus 255;
 * otherwise the bit stays clear and the error is the pixel itself. The ExtractDisk overloads scan
 * top to bottom and left to right, and call the matching EnableMenu for every pixel. EnableMenu
 * adds weighted shares of the error into neighbours not yet visited, writing them back into the
 * source bitmap, so the source is altered in place. Subclasses only supply the kernel.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents base class for error diffusion dithering filters.
    /// </summary>
    public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// Fixed at 0x80 (128) by the private constructor; pixels of 128 and above become 1 bits.
        /// </summary>
        private byte threshold;
        /// <summary>
        /// Row 0 holds weights for the pixels right of the current one, starting at x + 1; each
        /// later row applies one line further down and is centred on x.
        /// </summary>
        private int[][] kernel;
        private int kernelSum;

        /// <summary>
        /// For internal use.
        /// </summary>
        private PdfErrorDiffusionDitheringFilter()
        {
            threshold = 0x80;
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        protected PdfErrorDiffusionDitheringFilter(int[][] coefficients)
            : this()
        {
            kernel = coefficients;
            kernelSum = 0;

            // Every share is divided by the sum of all weights, e.g. 7+3+5+1 = 16 for the
            // Floyd-Steinberg kernel, so the shares add up to about the whole error; the sum must
            // not be zero.
            for (int i = 0; i < coefficients.Length; ++i)
            {
                for (int j = 0; j < coefficients[i].Length; ++j)
                {
                    kernelSum += coefficients[i][j];
                }
            }
        }

        internal override void ExtractDisk(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
            int x, y;
            byte outpixel = 0, inpixel = 0, correction = 0;
            int error = 0;

            // Bytes per packed output row, rounded up: width 10 gives 2.
            int outstride = (destination.Width + 7) / 8;


            for (y = 0; y < source.Height; ++y)
            {
                for (x = 0; x < source.Width; ++x)
                {
                    inpixel = source.Bitmap[y * source.Width + x];
                    if (inpixel >= threshold)
                    {
                        correction = 1;
                        error = inpixel - 0xff;
                    }
                    else
                    {
                        correction = 0;
                        error = inpixel;
                    }
                    // Diffusion must happen before the loop moves on, because the next pixel's
                    // value already depends on it.
                    EnableMenu(error, source.Bitmap, x, y, source.Width, source.Height);
                    if (correction == 1)
                    {
                        // Bits are packed most significant first, so x % 8 == 0 maps to 0x80. Only
                        // 1 bits are written; 0 bits keep what the destination byte held, so it
                        // must start cleared.
                        outpixel = destination.Bitmap[y * outstride + x / 8];
                        outpixel = (byte)(outpixel | (correction << (7 - x % 8)));
                        destination.Bitmap[y * outstride + x / 8] = outpixel;
                    }
                }
            }
        }

        internal void EnableMenu(int error, byte[] bitmap, int x, int y, int width, int height)
        {
            int value;
            int[] row = kernel[0];

            int index = 1;
            for (int arrayIndex = 0, length = row.Length; arrayIndex < length; ++arrayIndex,++index)
            {
                if (x + index >= width)
                {
                    break;
                }
                else
                {
                    // Integer division truncates toward zero: with Floyd-Steinberg and pixel 200,
                    // error -55 gives the right neighbour -385 / 16 = -24.
                    value = bitmap[y * width + x + index] + (error * row[arrayIndex]) / kernelSum;
                    // Clamping to 0..255 drops any part of the error that would push a byte out of
                    // range.
                    value = (value < 0) ? 0 : ((value > 0xFF) ? 0xFF : value);
                    bitmap[y * width + x + index] = (byte)value;
                }
            }

            for (int i = 1; i < kernel.Length; ++i)
            {
                if (y + i >= height)
                {
                    break;
                }

                // The local y is advanced so that kernel row i writes to the line i below the
                // current pixel.
                ++y;
                row = kernel[i];
                int arrayIndex = 0, length = row.Length;
                // Centres the row on x: a length of 5 gives offsets -2..2, a length of 3 gives
                // -1..1.
                int start = -(length >> 1);
                for (; arrayIndex < length; ++arrayIndex, ++start)
                {
                    if (x + start >= width)
                    {
                        break;
                    }

                    // Columns left of the image edge are skipped, while passing the right edge
                    // ends the row.
                    if (x + start >= 0)
                    {
                        value = bitmap[y * width + x + start] + (error * row[arrayIndex]) / kernelSum;
                        value = (value < 0) ? 0 : ((value > 0xFF) ? 0xFF : value);
                        bitmap[y * width + x + start] = (byte)value;
                    }
                }
            }
        }

        /// <summary>
        /// Same algorithm as the flat overload, but both surfaces hold one array per row, indexed
        /// [y][x].
        /// </summary>
        internal override void ExtractDisk(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface destination)
        {
            int x, y;
            byte outpixel, inpixel, correction;
            int error;

            int outstride = (destination.Width + 7) / 8;

            byte[][] inarray = source.Bitmap;
            byte[][] outarray = destination.Bitmap;

            for (y = 0; y < source.Height; ++y)
            {
                for (x = 0; x < source.Width; ++x)
                {
                    inpixel = inarray[y][x];
                    if (inpixel >= threshold)
                    {
                        correction = 1;
                        error = inpixel - 0xff;
                    }
                    else
                    {
                        correction = 0;
                        error = inpixel;
                    }
                    EnableMenu(error, inarray, x, y, source.Width, source.Height);
                    if (correction == 1)
                    {
                        outpixel = outarray[y][x / 8];
                        outpixel = (byte)(outpixel | (correction << (7 - x % 8)));
                        outarray[y][x / 8] = outpixel;
                    }
                }
            }
        }

        /// <summary>
        /// Same diffusion as the flat EnableMenu, addressing bitmap[y][column] instead of y * width
        /// + column.
        /// </summary>
        internal void EnableMenu(int error, byte[][] bitmap, int x, int y, int width, int height)
        {
            int value;
            int[] row = kernel[0];

            int index = 1;
            for (int arrayIndex = 0, length = row.Length; arrayIndex < length; ++arrayIndex, ++index)
            {
                if (x + index >= width)
                {
                    break;
                }
                else
                {
                    value = bitmap[y][x + index] + (error * row[arrayIndex]) / kernelSum;
                    value = (value < 0) ? 0 : ((value > 0xFF) ? 0xFF : value);
                    bitmap[y][x + index] = (byte)value;
                }
            }

            for (int i = 1; i < kernel.Length; ++i)
            {
                if (y + i >= height)
                {
                    break;
                }

                ++y;
                row = kernel[i];
                int arrayIndex = 0, length = row.Length;
                int start = -(length >> 1);
                for (; arrayIndex < length; ++arrayIndex, ++start)
                {
                    if (x + start >= width)
                    {
                        break;
                    }

                    if (x + start >= 0)
                    {
                        value = bitmap[y][x + start] + (error * row[arrayIndex]) / kernelSum;
                        value = (value < 0) ? 0 : ((value > 0xFF) ? 0xFF : value);
                        bitmap[y][x + start] = (byte)value;
                    }
                }
            }
        }
    }
}
