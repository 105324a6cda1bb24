/*
 * Converts 8-bit gray to 1-bit by comparing each pixel with a matrix threshold tiled across the
 * image. The result depends only on the pixel and its position, so no error carries between
 * pixels. Set bits are ORed in most significant bit first.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Ordered dithering filter.
    /// </summary>
    public class PdfOrderedDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// Gets default dithering matrix 4x4.
        /// </summary>
        protected byte[,] matrix;
        /// <summary>
        /// Matrix dimensions, cached for the modulo tiling.
        /// </summary>
        int rows;
        int columns;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOrderedDitheringFilter"/> class.
        /// </summary>
        public PdfOrderedDitheringFilter()
        {
            // Thresholds 15..255 in steps of 16: pixel 255 passes every cell, and pixel 14 passes
            // none.
            matrix = new byte[,] { { 15, 143, 47, 175 }, 
                                   { 207, 79, 239, 111 }, 
                                   { 63, 191, 31, 159 },
                                   { 255, 127, 223, 95 } };
            rows = 4;
            columns = 4;
        }

        internal PdfOrderedDitheringFilter(byte[,] matrix)
        {
            // Used as given; its dimensions set the tile size.
            this.matrix = matrix;
            this.rows = matrix.GetLength(0);
            this.columns = matrix.GetLength(1);
        }

        internal override void Binarize(PdfByteRenderingSurface rfsrc, PdfBlackWhiteRenderingSurface rfdst)
        {
            int k, l;

            byte temp = 0;

            byte oplid = 0;

            int stride = (rfdst.Width + 7) / 8;

            for (l = 0; l < rfsrc.Height; l++)
            {
                for (k = 0; k < rfsrc.Width; k++)
                {
                    // Pixel 100 meets threshold 15 at (0,0) and gives 1; at k=1, l=0 it meets 143
                    // and gives 0.
                    oplid = (byte)((rfsrc.Bitmap[l * rfsrc.Width + k] >= matrix[l % rows, k % columns]) ? 1 : 0);

                    if (oplid == 1)
                    {
                        temp = rfdst.Bitmap[l * stride + k / 8];
                        temp = (byte)(temp | (oplid << (7 - k % 8)));
                        rfdst.Bitmap[l * stride + k / 8] = temp;
                    }
                }
            }
        }


        internal override void Binarize(PdfGray8StripRenderingSurface rfsrc, PdfBlackWhiteStripRenderingSurface rfdst)
        {
            int stride = (rfdst.Width + 7) / 8;

            int k, l;

            byte temp, oplid;

            byte[][] srcPixels = rfsrc.Bitmap;
            byte[][] dstPixels = rfdst.Bitmap;

            for (l = 0; l < rfsrc.Height; l++)
            {
                for (k = 0; k < rfsrc.Width; k++)
                {
                    oplid = (byte)((srcPixels[l][k] >= matrix[l % rows, k % columns]) ? 1 : 0);

                    if (oplid == 1)
                    {
                        temp = dstPixels[l][k / 8];
                        temp = (byte)(temp | (oplid << (7 - k % 8)));
                        dstPixels[l][k / 8] = temp;
                    }
                }
            }
        }
    }
}
