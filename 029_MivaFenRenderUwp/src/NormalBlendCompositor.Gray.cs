namespace MivaFen.Render.Uwp
{
    internal partial class NormalBlendCompositor : BlendCompositor
    {

        /// <summary>
        /// Single-channel destination from a 2-byte source, where byte 0 is the value and byte 1 is
        /// alpha. The destination has no alpha of its own, so this is a plain linear mix.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte sourceAlpha, alpha, destinationAlpha;
            double a, s;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    destinationAlpha = src[srcOffset + (2 * i) + 1];
                    if (destinationAlpha != 0)
                    {
                        sourceAlpha = src[srcOffset + (2 * i)];
                        alpha = dst[dstOffset + i];

                        // For example, coverage 255 and alpha 128 give a = 0.502, so the output is
                        // roughly halfway between the two values.
                        a = (mask[maskOffset + i] * destinationAlpha / 255.0) / 255.0;
                        s = 1.0 - a;

                        alpha = (byte)(alpha * s + sourceAlpha * a);
                        dst[dstOffset + i] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// The fill packs the value in bits 8..15 and the alpha in bits 0..7; note the alpha test
        /// uses the high byte.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte alpha;
            byte sourceAlpha = (byte)((color >> 8) & 0xFF);
            byte destinationAlpha = (byte)(color & 0xFF);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {
                        alpha = dst[dstOffset + i];
                        double a = (mask[maskOffset + i] * sourceAlpha / 255.0) / 255.0;
                        double s = 1.0 - a;

                        alpha = (byte)(alpha * s + destinationAlpha * a);
                        dst[dstOffset + i] = alpha;
                    }
                }
            }
        }
    }
}
