/*
 * Converts 8-bit gray to 1-bit by error diffusion: each pixel is thresholded at 128, and its error
 * is spread onto unvisited neighbours with kernel weights divided by their sum. Source pixels are
 * overwritten in place with the accumulated error. Destination bits are only ORed in, so it must
 * start cleared. The two Binarize/DiffuseError pairs differ only in flat versus per-row storage.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Error diffusion dithering filter.
    /// </summary>
    public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// Set to 128 by the private constructor; pixels at or above it become 1 bits.
        /// </summary>
        byte blacknessThreshold;
        /// <summary>
        /// Row 0 weights pixels right of the current one; row i weights row y+i, centred on x.
        /// </summary>
        int[][] coefficients;
        int dividor;

        PdfErrorDiffusionDitheringFilter()
        {
            this.blacknessThreshold = 128;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfErrorDiffusionDitheringFilter"/> class.
        /// </summary>
        /// <param name="coefficients">Coefficients.</param>
        protected PdfErrorDiffusionDitheringFilter(int[][] coefficients) : this()
        {
            this.coefficients = coefficients;

            // Sums every weight: {7},{3,5,1} gives 16.
            this.dividor = 0;

            for (int i = 0; i < coefficients.Length; i++)
            {
                for (int j = 0; j < coefficients[i].Length; j++)
                {
                    this.dividor = this.dividor + coefficients[i][j];
                }
            }
        }

        internal override void Binarize(PdfByteRenderingSurface rfsrc, PdfBlackWhiteRenderingSurface rfdst)
        {
            int k, l;

            byte temp = 0;

            byte oplid = 0;
            byte kint = 0;

            int x = 0;

            // Bytes per destination row, rounded up: width 10 gives 2.
            int stride = (rfdst.Width + 7) / 8;

            for (l = 0; l < rfsrc.Height; l++)
            {

                for (k = 0; k < rfsrc.Width; k++)
                {
                    kint = rfsrc.Bitmap[l * rfsrc.Width + k];


                    // The error is kint-255 (zero or negative) for a 1 bit and kint for a 0 bit.
                    if (kint >= this.blacknessThreshold)
                    {
                        oplid = 1;
                        x = kint - 255;
                    }
                    else
                    {
                        oplid = 0;
                        x = kint;
                    }

                    // Diffusing before moving on lets later pixels read the adjusted values.
                    DiffuseError(x, rfsrc.Bitmap, k, l, rfsrc.Width, rfsrc.Height);

                    if (oplid == 1)
                    {
                        temp = rfdst.Bitmap[l * stride + k / 8];
                        // Packs most significant bit first: k=10 sets bit 5 of byte 1.
                        temp = (byte)(temp | (oplid << (7 - k % 8)));
                        rfdst.Bitmap[l * stride + k / 8] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Adds blackness*weight/dividor, truncated and clamped to 0..255. With Floyd–Steinberg and
        /// error 100: right +43, below-left +18, below +31, below-right +6.
        /// </summary>
        internal void DiffuseError(int blackness, byte[] bitmap, int x, int y, int width, int height)
        {
            int diff;

            int[] currentKernelArray = coefficients[0];

            int start = 1;
            int end = currentKernelArray.Length;

            for (int i = 0; i < end; i++)
            {
                // Stops at the right edge, since later entries lie further right.
                if (x + start >= width) break;

                diff = bitmap[y * width + (x + start)] + blackness * currentKernelArray[i] / this.dividor;

                diff = (diff < 0) ? 0 : (diff > 255) ? 255 : diff;

                bitmap[y * width + (x + start)] = (byte)diff;

                start++;
            }



            for (int i = 1; i < coefficients.Length; i++)
            {
                if (y + i >= height) break;

                // Advancing y makes each kernel row write one row lower.
                y = y + 1;
                currentKernelArray = coefficients[i];
                end = currentKernelArray.Length;
                // Centres odd rows: length 5 starts at x-2, length 3 at x-1.
                start = -(end >> 1);

                for (int j = 0; j < end; j++)
                {

                    if (x + start >= width) break;

                    // Skipped left-edge entries still advance start, keeping later weights
                    // aligned.
                    if (x + start >= 0)
                    {
                        diff = bitmap[y * width + (x + start)] + blackness * currentKernelArray[j] / this.dividor;

                        diff = (diff < 0) ? 0 : (diff > 255) ? 255 : diff;

                        bitmap[y * width + (x + start)] = (byte)diff;
                    }

                    start++;
                }
            }
        }

        /// <summary>
        /// Same algorithm as the flat overload, on one array per row.
        /// </summary>
        internal override void Binarize(PdfGray8StripRenderingSurface rfsrc, PdfBlackWhiteStripRenderingSurface rfdst)
        {
            int k, l;

            byte temp;
            byte oplid;
            byte kint;

            int x;

            int stride = (rfdst.Width + 7) / 8;

            byte[][] srcPixels = rfsrc.Bitmap;
            byte[][] dstPixels = rfdst.Bitmap;

            for (l = 0; l < rfsrc.Height; l++)
            {
                for (k = 0; k < rfsrc.Width; k++)
                {
                    kint = srcPixels[l][k];

                    if (kint >= this.blacknessThreshold)
                    {
                        oplid = 1;
                        x = kint - 255;
                    }
                    else
                    {
                        oplid = 0;
                        x = kint;
                    }

                    DiffuseError(x, srcPixels, k, l, rfsrc.Width, rfsrc.Height);

                    if (oplid == 1)
                    {
                        temp = dstPixels[l][k / 8];
                        temp = (byte)(temp | (oplid << (7 - k % 8)));
                        dstPixels[l][k / 8] = temp;
                    }
                }
            }
        }

        /// <summary>
        /// Row-array twin of the flat DiffuseError.
        /// </summary>
        internal void DiffuseError(int blackness, byte[][] bitmap, int x, int y, int width, int height)
        {
            int diff;

            int[] currentKernelArray = coefficients[0];

            int start = 1;
            int end = currentKernelArray.Length;

            for (int i = 0; i < end; i++)
            {
                if (x + start >= width) break;

                diff = bitmap[y][x + start] + blackness * currentKernelArray[i] / this.dividor;

                diff = (diff < 0) ? 0 : (diff > 255) ? 255 : diff;

                bitmap[y][x + start] = (byte)diff;

                start++;
            }



            for (int i = 1; i < coefficients.Length; i++)
            {
                if (y + i >= height) break;

                y = y + 1;
                currentKernelArray = coefficients[i];
                end = currentKernelArray.Length;
                start = -(end >> 1);

                for (int j = 0; j < end; j++)
                {

                    if (x + start >= width) break;

                    if (x + start >= 0)
                    {
                        diff = bitmap[y][x + start] + blackness * currentKernelArray[j] / this.dividor;

                        diff = (diff < 0) ? 0 : (diff > 255) ? 255 : diff;

                        bitmap[y][x + start] = (byte)diff;
                    }

                    start++;
                }
            }
        }
    }
}
