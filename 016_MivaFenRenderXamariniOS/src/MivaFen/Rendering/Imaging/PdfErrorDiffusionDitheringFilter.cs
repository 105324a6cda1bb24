/*
 * Converts an 8-bit grayscale surface to a packed 1-bit surface by error diffusion. Each pixel is
 * compared with a fixed threshold of 128, and the gap between its value and the chosen level is
 * spread onto neighbours not yet visited, weighted by a coefficient table that subclasses pass in.
 * Each Binarize overload handles one surface layout, a flat byte array or an array of row arrays,
 * and calls the DiffuseError overload for that layout. Source pixels are rewritten in place during
 * the scan, and target bits are only ever set, so the target must start cleared.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
    {
        private byte threshold;
        /// <summary>
        /// Coefficients
        /// </summary>
        private int[][] coefficients;
        /// <summary>
        /// Divider
        /// </summary>
        private int divider;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfErrorDiffusionDitheringFilter"/> class.
        /// </summary>
        private PdfErrorDiffusionDitheringFilter()
        {
            threshold = 128;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfErrorDiffusionDitheringFilter"/> class.
        /// </summary>
        protected PdfErrorDiffusionDitheringFilter(int[][] coefficients)
            : this()
        {
            // Row 0 holds weights for pixels to the right on the current row, starting at x + 1;
            // each later row j holds weights for row y + j, centred on x. The array is stored by
            // reference.
            this.coefficients = coefficients;

            int sum = 0;

            for (int i = 0; i < coefficients.Length; i++)
            {
                for (int t = 0; t < coefficients[i].Length; t++)
                {
                    sum += coefficients[i][t];
                }
            }

            // The divider is the sum of all weights, so the shares of one error add up to at most
            // the whole error; for a table of 7 and 3, 5, 1 it is 16.
            divider = sum;
        }

        internal override void Binarize(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
        {
            int x, y;

            byte data = 0;
            byte bit = 0;
            byte val = 0;
            int error = 0;

            // Each target row holds one bit per pixel, rounded up to whole bytes: width 10 gives 2
            // bytes.
            int blackWhiteWidth = (target.Width + 7) / 8;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    val = source.Bitmap[y * source.Width + x];

                    // At or above the threshold the pixel's bit is set and its error is val - 255,
                    // which is negative; below it the error is val itself. For 200 the error is
                    // -55, and for 100 it is 100.
                    if (val >= threshold)
                    {
                        bit = 1;
                        error = val - 255;
                    }
                    else
                    {
                        bit = 0;
                        error = val;
                    }

                    // Diffusion runs before x advances because it changes pixels the loop has not
                    // yet read, so later bits are decided by those adjusted values rather than the
                    // originals.
                    DiffuseError(error, source.Bitmap, x, y, source.Width, source.Height);

                    if (bit == 1)
                    {
                        // Bits are packed most significant first: x = 10 lands in byte 1 at shift
                        // 7 - 2 = 5, mask 0x20.
                        data = target.Bitmap[y * blackWhiteWidth + (x / 8)];
                        data = (byte)(data | (bit << (7 - (x % 8))));
                        target.Bitmap[y * blackWhiteWidth + (x / 8)] = data;
                    }
                }
            }
        }

        internal void DiffuseError(int error, byte[] pixels, int x, int y, int width, int height)
        {
            int value;

            // Integer division truncates toward zero. With weight 7 and divider 16, an error of
            // 100 adds 700 / 16 = 43 to the right neighbour, and an error of -55 adds -385 / 16 =
            // -24.
            int[] row = coefficients[0];

            int i = 1;

            for (int t = 0, len = row.Length; t < len; t++)
            {
                // Spreading along the current row stops at the right edge, and the remaining
                // weights of that row are dropped, not redistributed.
                if (x + i >= width)
                    break;

                value = pixels[y * width + x + i] + (error * row[t] / divider);
                // Sums are clamped to 0..255 before storing, so any error pushed past either limit
                // is lost.
                value = value < 0 ? 0 : value > byte.MaxValue ? byte.MaxValue : value;

                pixels[y * width + x + i] = (byte)value;
                i++;
            }

            for (int j = 1; j < coefficients.Length; j++)
            {
                if (y + j >= height)
                    break;

                // y is the parameter copy, so advancing it moves down a row without touching the
                // caller's loop variable.
                y++;
                row = coefficients[j];

                int k = 0;
                int length = row.Length;

                // Offsets start at -(length >> 1), so a row of 3 covers x - 1 to x + 1 and a row
                // of 5 covers x - 2 to x + 2. Positions left of column 0 are skipped but still use
                // up their weight.
                for (int m = -(length >> 1); k < length; k++)
                {
                    if (x + m >= width)
                        break;

                    if (x + m >= 0)
                    {
                        value = pixels[y * width + x + m] + (error * row[k] / divider);
                        value = value < 0 ? 0 : value > byte.MaxValue ? byte.MaxValue : value;

                        pixels[y * width + x + m] = (byte)value;
                    }
                    m++;
                }
            }
        }

        internal override void Binarize(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
        {
            int x, y;

            byte bit1;

            byte val;

            int error;

            int blackWhiteWidth = (target.Width + 7) / 8;

            byte[][] sourceData = source.Bitmap;
            byte[][] targetData = target.Bitmap;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    val = sourceData[y][x];

                    if (val >= threshold)
                    {
                        bit1 = 1;
                        error = val - 255;
                    }
                    else
                    {
                        bit1 = 0;
                        error = val;
                    }

                    // The per-pixel steps match the flat-array overload, with rows indexed as
                    // sourceData[y][x].
                    DiffuseError(error, sourceData, x, y, source.Width, source.Height);

                    if (bit1 == 1)
                    {
                        val = targetData[y][x / 8];
                        val = (byte)(val | (bit1 << (7 - (x % 8))));
                        targetData[y][x / 8] = val;
                    }
                }
            }
        }

        /// <summary>
        /// Diffusion matches the flat-array overload, with pixels addressed as pixels[y][x] instead
        /// of pixels[y * width + x].
        /// </summary>
        internal void DiffuseError(int error, byte[][] pixels, int x, int y, int width, int height)
        {
            int value;

            int[] row = coefficients[0];

            var i = 1;

            for (int t = 0, len = row.Length; t < len; t++)
            {
                if (x + i >= width)
                    break;

                value = pixels[y][x + i] + (error * row[t] / divider);
                value = value < 0 ? 0 : value > byte.MaxValue ? byte.MaxValue : value;

                pixels[y][x + i] = (byte)value;
                i++;
            }

            for (int j = 1; j < coefficients.Length; j++)
            {
                if (y + j >= height)
                    break;

                y++;
                row = coefficients[j];

                int k = 0;
                int length = row.Length;

                for (int m = -(length >> 1); k < length; k++)
                {
                    if (x + m >= width)
                        break;

                    if (x + m >= 0)
                    {
                        value = pixels[y][x + m] + (error * row[k] / divider);
                        value = value < 0 ? 0 : value > byte.MaxValue ? byte.MaxValue : value;

                        pixels[y][x + m] = (byte)value;
                    }
                    m++;
                }
            }
        }
    }
}
