/*
 * Turns an 8-bit grey surface into a 1-bit surface by ordered dithering. Each pixel is compared
 * with the entry of a threshold matrix tiled over the image, chosen by y modulo the row count and
 * x modulo the column count. The pixel's bit is set when it is at or above that entry. Both
 * ExtractDisk overloads do the same test, one on a flat array with stride equal to width, the
 * other on per-row strip arrays.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Represents ordered dithering filter.
    /// </summary>
    public class PdfOrderedDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// For internal use.
        /// </summary>
        protected byte[,] matrix;
        private int rows;
        private int columns;

        /// <summary>
        /// Initializes a new instance of the <see cref = "PdfOrderedDitheringFilter" /> class.
        /// </summary>
        /// <remarks>
        /// Uses the default threshold map.
        /// </remarks>
        public PdfOrderedDitheringFilter()
        {
            // The 16 entries are 15, 31, …, 255, each once, so a flat input v sets floor((v + 1) /
            // 16) bits of each 4×4 tile: v = 100 sets 6 bits, v = 14 sets none.
            matrix = new byte[,]
                         {
                             {15, 143, 47, 175},
                             {207, 79, 239, 111},
                             {63, 191, 31, 159},
                             {255, 127, 223, 95}
                         };
            rows = 4;
            columns = 4;
        }

        internal PdfOrderedDitheringFilter(byte[,] thresholdMap)
        {
            matrix = thresholdMap;
            // The map's own dimensions set the tile size, so any rectangular map works.
            rows = thresholdMap.GetLength(0);
            columns = thresholdMap.GetLength(1);
        }

        internal override void ExtractDisk(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
            int x, y;
            byte outpixel = 0, inpixel = 0;
            int outstride = (destination.Width + 7) / 8;

            for (y = 0; y < source.Height; ++y)
            {
                for (x = 0; x < source.Width; ++x)
                {
                    // Pixel 100 at (0, 0) meets 15 and gives 1, while at (0, 1) it meets 143 and
                    // gives 0.
                    inpixel = (byte)((source.Bitmap[y * source.Width + x] >= matrix[y % rows, x % columns]) ? 1 : 0);
                    if (inpixel == 1)
                    {
                        // Only 1 bits are ORed in, most significant bit first; the destination
                        // must start cleared.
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
                    inpixel = (byte)((inarray[y][x] >= matrix[y % rows, x % columns]) ? 1 : 0);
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
