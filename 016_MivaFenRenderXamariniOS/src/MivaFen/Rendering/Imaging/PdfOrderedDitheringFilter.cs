/*
 * Binarizes an 8-bit grayscale surface by comparing each pixel with an entry of a threshold matrix
 * tiled over the image, indexed by y and x modulo the matrix size. Unlike error diffusion, no
 * neighbour is changed and the source is only read, so each output bit depends only on one pixel
 * and its position. Target bits are only set, never cleared, so the target must start cleared.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    public class PdfOrderedDitheringFilter : PdfBinarizationFilter
    {
        protected byte[,] matrix;

        private int matrixHeight;
        private int matrixWidth;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public PdfOrderedDitheringFilter()
        {
            // In the default 4x4 matrix, a bit is set where the pixel is at or above the entry. A
            // pixel of 100 sets its bit at x 1, y 1 (entry 79) but not at x 1, y 0 (entry 143);
            // the entry 255 lets only the value 255 through.
            matrix = new byte[,] { { 15, 143, 47, 175}, 
                       { 207, 79, 239, 111 },
                       { 63, 191, 31, 159 },
                       { 255, 127, 223, 95 } };

            matrixHeight = matrix.GetLength(0);
            matrixWidth = matrix.GetLength(1);
        }

        /// <summary>
        /// The caller's matrix is stored by reference. Both of its dimensions must be at least 1
        /// because they serve as modulo divisors.
        /// </summary>
        internal PdfOrderedDitheringFilter(byte[,] matrix)
        {
            this.matrix = matrix;
            this.matrixHeight = matrix.GetLength(0);
            this.matrixWidth = matrix.GetLength(1);
        }

        internal override void Binarize(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
        {
            int x, y;

            byte bit;

            byte data = 0;

            int blackWhiteWidth = (target.Width + 7) / 8;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    // The matrix repeats every matrixWidth columns and every matrixHeight rows, so
                    // in the 4x4 case pixel x 5, y 6 uses entry [2, 1].
                    if (source.Bitmap[y * source.Width + x] < matrix[y % matrixHeight, x % matrixWidth])
                        bit = 0;
                    else
                        bit = 1;

                    if (bit == 1)
                    {
                        data = target.Bitmap[y * blackWhiteWidth + (x / 8)];
                        data = (byte)(data | (bit << (7 - (x % 8))));
                        target.Bitmap[y * blackWhiteWidth + (x / 8)] = data;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same test to the strip layout, where each row is its own byte array and
        /// output rows are packed the same way.
        /// </summary>
        internal override void Binarize(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
        {
            int x, y;

            byte bit1;

            byte val;

            int blackWhiteWidth = (target.Width + 7) / 8;

            byte[][] sourceData = source.Bitmap;
            byte[][] targetData = target.Bitmap;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    if (sourceData[y][x] < matrix[y % matrixHeight, x % matrixWidth])
                        bit1 = 0;
                    else
                        bit1 = 1;

                    if (bit1 == 1)
                    {
                        val = targetData[y][x / 8];
                        val = (byte)(val | (bit1 << (7 - (x % 8))));
                        targetData[y][x / 8] = val;
                    }
                }
            }
        }
    }
}
