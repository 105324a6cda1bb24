/*
 * Turns an 8-bit grey surface into a 1-bit surface with one fixed threshold: a pixel at or above
 * it sets its output bit, and every other pixel leaves it clear. The two ExtractDisk overloads
 * differ only in layout, a flat array with stride equal to width versus one array per row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents thresholding filter. This filter is also known as a fixed-thresholding algorithm.
    /// </summary>
    public class PdfThresholdFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// With 128, pixel 127 gives 0 and 128 gives 1; a threshold of 0 sets every bit, since no
        /// byte is below it.
        /// </summary>
        private byte threshold;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfThresholdFilter" /> class.
        /// </summary>
        /// <param name="threshold">The threshold value.</param>
        public PdfThresholdFilter(byte threshold)
        {
            this.threshold = threshold;
        }

        internal override void ExtractDisk(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
            int x, y;
            byte outpixel = 0, inpixel = 0;
            // Packed row length in bytes, rounded up so a partial last byte still counts: width 9
            // gives 2.
            int outstride = (destination.Width + 7) / 8;

            for (y = 0; y < source.Height; ++y)
            {
                for (x = 0; x < source.Width; ++x)
                {
                    inpixel = (byte)((source.Bitmap[y * source.Width + x] >= threshold) ? 1 : 0);
                    if (inpixel == 1)
                    {
                        // Bit 7 - x % 8 keeps the leftmost pixel in the high bit; 0 bits are never
                        // written, so the destination must start cleared.
                        outpixel = destination.Bitmap[y * outstride + x / 8];
                        outpixel = (byte)(outpixel | (inpixel << (7 - x % 8)));
                        destination.Bitmap[y * outstride + x / 8] = outpixel;
                    }
                }
            }
        }

        internal override void ExtractDisk(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface destination)
        {
            int x, y;
            byte outpixel, inpixel;
            int outstride = (destination.Width + 7) / 8;

            byte[][] inarray = source.Bitmap;
            byte[][] outarray = destination.Bitmap;

            for (y = 0; y < source.Height; ++y)
            {
                for (x = 0; x < source.Width; ++x)
                {
                    inpixel = (byte)((inarray[y][x] >= threshold) ? 1 : 0);
                    if (inpixel == 1)
                    {
                        outpixel = outarray[y][x / 8];
                        outpixel = (byte)(outpixel | (inpixel << (7 - x % 8)));
                        outarray[y][x / 8] = outpixel;
                    }
                }
            }
        }
    }
}
