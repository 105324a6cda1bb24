namespace MivaFen.Render.Uwp
{
    internal partial class ActivityTable : BlendCompositor
    {

        /// <summary>
        /// Single-channel destination from a 2-byte source, where byte 0 is the value and byte 1 is
        /// alpha. The destination has no alpha of its own, so this is a plain linear mix.
        /// </summary>
        internal override void BlendGray(byte[] versionID, int lastData, int colorInitialized, byte[] reasonHeader, int currentData, byte[] pathInstance, int firstOptions)
        {
            byte sourceAlpha, alpha, destinationAlpha;
            double a, s;

            for (int i = 0; i < colorInitialized; i++)
            {
                if (pathInstance[firstOptions + i] != 0)
                {
                    destinationAlpha = reasonHeader[currentData + (2 * i) + 1];
                    if (destinationAlpha != 0)
                    {
                        sourceAlpha = reasonHeader[currentData + (2 * i)];
                        alpha = versionID[lastData + i];

                        // For example, coverage 255 and alpha 128 give a = 0.502, so the output is
                        // roughly halfway between the two values.
                        a = (pathInstance[firstOptions + i] * destinationAlpha / 255.0) / 255.0;
                        s = 1.0 - a;

                        alpha = (byte)(alpha * s + sourceAlpha * a);
                        versionID[lastData + i] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// The fill packs the value in bits 8..15 and the alpha in bits 0..7; note the alpha test
        /// uses the high byte.
        /// </summary>
        internal override void BlendGray(byte[] versionID, int lastData, int colorInitialized, int reasonHeader, byte[] currentData, int pathInstance)
        {
            byte alpha;
            byte sourceAlpha = (byte)((reasonHeader >> 8) & 0xFF);
            byte destinationAlpha = (byte)(reasonHeader & 0xFF);

            for (int i = 0; i < colorInitialized; i++)
            {
                if (currentData[pathInstance + i] != 0)
                {
                    if (sourceAlpha != 0)
                    {
                        alpha = versionID[lastData + i];
                        double a = (currentData[pathInstance + i] * sourceAlpha / 255.0) / 255.0;
                        double s = 1.0 - a;

                        alpha = (byte)(alpha * s + destinationAlpha * a);
                        versionID[lastData + i] = alpha;
                    }
                }
            }
        }
    }
}
