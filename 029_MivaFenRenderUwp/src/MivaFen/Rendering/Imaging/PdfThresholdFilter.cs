using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
    /// <summary>
    /// Threshold filter.
    /// </summary>
    public class PdfThresholdFilter : PdfBinarizationFilter
    {
#if !PORT

        byte blacknessThreshold;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfThresholdFilter"/> class.
        /// </summary>
        /// <param name="threshold">Threshold.</param>
        public PdfThresholdFilter(byte threshold)
        {
            blacknessThreshold = threshold;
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
                    oplid = (byte)((rfsrc.Bitmap[l * rfsrc.Width + k] >= this.blacknessThreshold) ? 1 : 0);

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
                    oplid = (byte)((srcPixels[l][k] >= this.blacknessThreshold) ? 1 : 0);

                    if (oplid == 1)
                    {
                        temp = dstPixels[l][k / 8];
                        temp = (byte)(temp | (oplid << (7 - k % 8)));
                        dstPixels[l][k / 8] = temp;
                    }
                }
            }
        }
#endif
    }
}
