/*
 * Binarizes an 8-bit grayscale surface with one fixed cut-off: a pixel sets its bit when its value
 * is at or above the threshold. The source is only read, and target bits are only ever set, so the
 * target must start cleared. Both overloads apply the same test, one on a flat byte array and one
 * on an array of row arrays.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    public class PdfThresholdFilter : PdfBinarizationFilter
    {
        private byte threshold;

        /// <summary>
        /// Any byte value works: 0 sets every bit, and 255 sets bits only for pixels equal to 255.
        /// </summary>
        public PdfThresholdFilter(byte threshold)
        {
            this.threshold = threshold;
        }

        internal override void Binarize(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
        {
            int x, y;

            byte data = 0;
            byte bit = 0;

            int blackWhiteWidth = (target.Width + 7) / 8;

            for (y = 0; y < source.Height; y++)
            {
                for (x = 0; x < source.Width; x++)
                {
                    if (source.Bitmap[y * source.Width + x] < threshold)
                        bit = 0;
                    else
                        bit = 1;

                    if (bit == 1)
                    {
                        data = target.Bitmap[y * blackWhiteWidth + (x / 8)];
                        // Bits pack most significant first within a byte, with each row padded to
                        // whole bytes: x = 9 goes to byte 1 at shift 6.
                        data = (byte)(data | (bit << (7 - (x % 8))));
                        target.Bitmap[y * blackWhiteWidth + (x / 8)] = data;
                    }
                }
            }
        }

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
                    if (sourceData[y][x] < threshold)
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
