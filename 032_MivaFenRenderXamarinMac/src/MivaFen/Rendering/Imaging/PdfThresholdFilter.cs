/*
 * Binarizes 8-bit grey at a single fixed level: a pixel at or above the threshold sets its bit in
 * the 1-bit output, most significant bit first, and a lower one leaves that bit as it was. A
 * threshold of 0 makes every pixel white. One overload reads a flat bitmap using Width as its row
 * length, the other separate row arrays.
 */
using MivaFen.Rendering.RenderingSurfaces;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfThresholdFilter : PdfBinarizationFilter
    {
        private byte threshold;

        public PdfThresholdFilter(byte threshold)
        {
            this.threshold = threshold;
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
                    // Example: threshold 128 with value 128 gives 1, and value 127 gives 0.
                    v1 = (source.Bitmap[y * source.Width + x] < this.threshold) ? (byte)0 : (byte)1;

                    if (v1 == 1)
                    {
                        c = destination.Bitmap[y * stride + x / 8];
                        // x = 10 lands in byte 1 at bit 5, mask 0x20.
                        c = c | (v1 << (7 - (x % 8)));
                        destination.Bitmap[y * stride + x / 8] = (byte)c;
                    }
                }
            }
        }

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
                    v1 = (srcBitmap[y][x] < this.threshold) ? (byte)0 : (byte)1;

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
