/*
 * Binarizes 8-bit grey by comparing each pixel with a threshold from a matrix tiled over the
 * image, row y % h and column x % w. Nothing is carried between pixels and the source is left
 * unchanged; a pixel at or above its threshold sets its bit, and a lower one leaves the bit as it
 * was.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.Mac;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfOrderedDitheringFilter : PdfBinarizationFilter
    {
        protected byte[,] matrix;
        private int h;
        private int w;

        public PdfOrderedDitheringFilter()
        {
            matrix = new byte[,]
            {
                { 15, 143,  47, 175},
                {207,  79, 239, 111},
                { 63, 191,  31, 159},
                {255, 127, 223,  95}
            };
            h = 4;
            w = 4;
        }

        /// <summary>
        /// h is the first dimension, indexed by y, and w the second, indexed by x; both must be
        /// nonzero for the modulo lookups.
        /// </summary>
        internal PdfOrderedDitheringFilter(byte[,] m)
        {
            matrix = m;
            h = m.GetLength(0);
            w = m.GetLength(1);
        }

        internal override void DoFilter(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
            int x, y;
            byte v1;
            int c;
            int stride = (destination.Width + 7) / 8;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    // Example: pixel (5, 6) reads matrix[2, 1], which is 191 in the default table,
                    // so only values of 191 or more become white.
                    v1 = (source.Bitmap[y * source.Width + x] < this.matrix[y % h, x % w]) ? (byte)0 : (byte)1;

                    if (v1 == 1)
                    {
                        c = destination.Bitmap[y * stride + x / 8];
                        c = c | (v1 << (7 - (x % 8)));
                        destination.Bitmap[y * stride + x / 8] = (byte)c;
                    }
                }
            }
        }

        /// <summary>
        /// Same test as the flat overload, on separate row arrays.
        /// </summary>
        internal override void DoFilter(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface destination)
        {
            int x, y;
            byte c, v1;
            int stride = (destination.Width + 7) / 8;
			byte[][] srcBitmap = source.Bitmap;
			byte[][] destBitmap = destination.Bitmap;

			for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    v1 = (srcBitmap[y][x] < this.matrix[y % h, x % w]) ? (byte)0 : (byte)1;

                    if (v1 == 1)
                    {
						c = destBitmap[y][x / 8];
                        c = (byte)(c | (v1 << (7 - (x % 8))));
						destBitmap[y][x / 8] = (byte)c;
                    }
                }
            }
        }
    }
}
