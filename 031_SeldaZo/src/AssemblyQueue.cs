/*
 * Blends a run of source pixels into a destination buffer in place, one pixel per loop step. Each
 * pixel's weight is the source alpha times a per-pixel mask byte, and a mask value of 0 leaves
 * that pixel alone. Every method takes a destination array and start offset, then a pixel count,
 * then either a source array and offset or one packed colour int, then a mask array and offset.
 * The overloads differ only in pixel layout: packed ARGB ints, four-byte R, G, B, A, one-byte
 * value, two-byte value and alpha, and three-byte R, G, B. Where the destination keeps alpha,
 * colour weights are rescaled by the combined alpha; where it has none, a plain linear mix is
 * used.
 */
namespace SeldaZo
{
    internal class AssemblyQueue : AspectSet
    {
        public AssemblyQueue()
        {
        }

        /// <summary>
        /// Destination and source are packed ints with alpha in bits 24–31, then red, green and
        /// blue, and the mask is one byte per pixel. Each of the three arrays must hold filterID
        /// entries past its offset (keywordsDisposed, handlerCollection, lockCount).
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                // Source alpha times mask, rounded to a byte as (a*m+255)>>8. With a=255 and m=128
                // this is (32640+255)>>8 = 128. Only a=255 with m=255 reaches 255, since 65025+255
                // = 65280 and 65280>>8 is 255.
                byte alpha = (byte)((((cancelCollection[handlerCollection + i] >> 24) & 0xff) * activeVariable[lockCount + i] + 0xff) >> 8);
                // A zero weight leaves the destination untouched, which is also how a zero mask
                // byte is skipped in this overload.
                if (alpha != 0)
                {
                    // Full weight copies the source int whole, so its alpha byte, necessarily 255
                    // here, replaces the destination's.
                    if (alpha == 255)
                    {
                        activeName[keywordsDisposed + i] = cancelCollection[handlerCollection + i];
                    }
                    else
                    {
                        byte r1 = (byte)((cancelCollection[handlerCollection + i] >> 16) & 0xff);
                        byte g1 = (byte)((cancelCollection[handlerCollection + i] >> 8) & 0xff);
                        byte b1 = (byte)((cancelCollection[handlerCollection + i]) & 0xff);

                        byte alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                        byte r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                        byte g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                        byte b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                        double factor1 = (double)alpha / 255.0;

                        // Against a partly transparent destination, alpha combines as a + b − ab,
                        // and the source weight is divided by that combined alpha so colour
                        // follows the source's share of the coverage. The weight is above zero
                        // here, so newAlpha is at least that weight and the division never divides
                        // by zero. With a fully transparent destination, newAlpha equals factor1,
                        // the weight becomes 1 and the result colour is the source colour.
                        if (alpha2 != 0xff)
                        {
                            double newAlpha = (double)alpha2 / 255.0;
                            newAlpha = newAlpha + factor1 - newAlpha * factor1;
                            // The byte cast truncates, so the combined alpha rounds down.
                            alpha2 = (byte)(newAlpha * 255.0);
                            factor1 /= newAlpha;
                        }

                        // Each channel becomes dest*(1−w) + src*w and is truncated toward zero by
                        // the byte cast. For example, a weight near 0.2 moves a destination red of
                        // 200 toward a source red of 0, to about 160.
                        double factor2 = 1.0 - factor1;
                        b2 = (byte)(b2 * factor2 + b1 * factor1);
                        g2 = (byte)(g2 * factor2 + g1 * factor1);
                        r2 = (byte)(r2 * factor2 + r1 * factor1);

                        // The shifted fields don't overlap, so adding them equals OR-ing them. An
                        // alpha of 128 or more makes the packed int negative.
                        activeName[keywordsDisposed + i] = (alpha2 << 24)
                            + (r2 << 16)
                            + (g2 << 8)
                            + (b2);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but every pixel draws from the one packed ARGB colour
        /// in cancelCollection, with handlerCollection as the mask starting at activeVariable.
        /// </summary>
        internal override void DisableSolution(int[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            // The colour never changes across the loop, so it is unpacked once beforehand.
            byte alpha1 = (byte)((cancelCollection >> 24) & 0xff);
            byte r1 = (byte)((cancelCollection >> 16) & 0xff);
            byte g1 = (byte)((cancelCollection >> 8) & 0xff);
            byte b1 = (byte)((cancelCollection) & 0xff);

            byte alpha;
            byte r2, g2, b2, alpha2;

            for (int i = 0; i < filterID; i++)
            {
                // The weight for each pixel is the colour's alpha scaled by that pixel's mask
                // byte, rounded as (a*m+255)>>8.
                alpha = (byte)((alpha1 * handlerCollection[activeVariable + i] + 0xff) >> 8);

                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        // Full weight writes the colour int unchanged.
                        activeName[keywordsDisposed + i] = cancelCollection;
                    }
                    else
                    {
                        alpha2 = (byte)((activeName[keywordsDisposed + i] >> 24) & 0xff);
                        r2 = (byte)((activeName[keywordsDisposed + i] >> 16) & 0xff);
                        g2 = (byte)((activeName[keywordsDisposed + i] >> 8) & 0xff);
                        b2 = (byte)((activeName[keywordsDisposed + i]) & 0xff);

                        double factor1 = (double)alpha / 255.0;

                        // Same alpha union and weight rescaling as in the array overload.
                        if (alpha2 != 255)
                        {
                            double newAlpha = (double)alpha2 / 255.0;
                            newAlpha = newAlpha + factor1 - newAlpha * factor1;
                            alpha2 = (byte)(newAlpha * 255.0);
                            factor1 /= newAlpha;
                        }

                        double factor2 = 1.0 - factor1;
                        b2 = (byte)(b2 * factor2 + b1 * factor1);
                        g2 = (byte)(g2 * factor2 + g1 * factor1);
                        r2 = (byte)(r2 * factor2 + r1 * factor1);

                        activeName[keywordsDisposed + i] = (alpha2 << 24)
                            + (r2 << 16)
                            + (g2 << 8)
                            + (b2);
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffers with four bytes per pixel in R, G, B, A order. Pixel i starts at offset +
        /// 4*i in both destination and source, while the mask advances one byte per pixel.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                // A zero mask or a zero source alpha skips the pixel before the destination is
                // read.
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte alpha = cancelCollection[handlerCollection + 4 * i + 3];

                if (alpha == 0)
                    continue;

                byte r1 = cancelCollection[handlerCollection + 4 * i];
                byte g1 = cancelCollection[handlerCollection + 4 * i + 1];
                byte b1 = cancelCollection[handlerCollection + 4 * i + 2];

                byte r2 = activeName[keywordsDisposed + 4 * i];
                byte g2 = activeName[keywordsDisposed + 4 * i + 1];
                byte b2 = activeName[keywordsDisposed + 4 * i + 2];
                byte alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                // The weight is mask*alpha/65025 in floating point, with no rounding to a byte and
                // no full-weight shortcut. Mask 255 and alpha 255 give exactly 1, so an opaque
                // destination takes the source colour.
                double factor1 = ((double)(activeVariable[lockCount + i] * alpha) / 255.0) / 255.0;

                if (alpha2 != 255)
                {
                    double newAlpha = (double)alpha2 / 255.0;
                    newAlpha = newAlpha + factor1 - newAlpha * factor1;
                    alpha2 = (byte)(newAlpha * 255.0);
                    factor1 /= newAlpha;
                }

                double factor2 = 1.0 - factor1;
                b2 = (byte)(b2 * factor2 + b1 * factor1);
                g2 = (byte)(g2 * factor2 + g1 * factor1);
                r2 = (byte)(r2 * factor2 + r1 * factor1);

                // Written back in the same R, G, B, A order the values were read.
                activeName[keywordsDisposed + 4 * i] = r2;
                activeName[keywordsDisposed + 4 * i + 1] = g2;
                activeName[keywordsDisposed + 4 * i + 2] = b2;
                activeName[keywordsDisposed + 4 * i + 3] = alpha2;
            }
        }

        /// <summary>
        /// A four-byte R, G, B, A destination blended with one packed ARGB colour: bits 16–23 go to
        /// byte 0, bits 8–15 to byte 1, and bits 0–7 to byte 2.
        /// </summary>
        internal override void DisableSolution(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            byte r1 = (byte)((cancelCollection >> 16) & 0xff);
            byte g1 = (byte)((cancelCollection >> 8) & 0xff);
            byte b1 = (byte)((cancelCollection) & 0xff);

            byte alpha;
            byte r2, g2, b2, alpha2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;

                // Reloaded from the colour for each pixel, because the mask scaling below
                // overwrites alpha.
                alpha = (byte)((cancelCollection >> 24) & 0xff);

                if (alpha == 0)
                    continue;

                // Rounded weight as (a*m+255)>>8, which reaches 255 only when both factors are
                // 255.
                alpha = (byte)((alpha * handlerCollection[activeVariable + i] + 0xff) >> 8);

                // Full weight writes the colour's channels and an alpha of 255 directly.
                if (alpha == 255)
                {
                    activeName[keywordsDisposed + 4 * i] = r1;
                    activeName[keywordsDisposed + 4 * i + 1] = g1;
                    activeName[keywordsDisposed + 4 * i + 2] = b1;
                    activeName[keywordsDisposed + 4 * i + 3] = alpha;
                }
                else
                {
                    r2 = activeName[keywordsDisposed + 4 * i];
                    g2 = activeName[keywordsDisposed + 4 * i + 1];
                    b2 = activeName[keywordsDisposed + 4 * i + 2];
                    alpha2 = activeName[keywordsDisposed + 4 * i + 3];

                    double factor1 = (double)alpha / 255.0;

                    // Same alpha union and weight rescaling as the other alpha-keeping overloads.
                    if (alpha2 != 255)
                    {
                        double newAlpha = (double)alpha2 / 255.0;
                        newAlpha = newAlpha + factor1 - newAlpha * factor1;
                        alpha2 = (byte)(newAlpha * 255.0);
                        factor1 /= newAlpha;
                    }

                    double factor2 = 1.0 - factor1;
                    b2 = (byte)(b2 * factor2 + b1 * factor1);
                    g2 = (byte)(g2 * factor2 + g1 * factor1);
                    r2 = (byte)(r2 * factor2 + r1 * factor1);

                    activeName[keywordsDisposed + 4 * i] = r2;
                    activeName[keywordsDisposed + 4 * i + 1] = g2;
                    activeName[keywordsDisposed + 4 * i + 2] = b2;
                    activeName[keywordsDisposed + 4 * i + 3] = alpha2;
                }
            }
        }

        /// <summary>
        /// A one-byte-per-pixel destination mixed from a two-byte source laid out as value then
        /// alpha. The destination carries no alpha, so the result is a plain linear mix with weight
        /// mask*alpha/65025. Mask 255 with alpha 255 gives a weight of 1 and copies the source
        /// value.
        /// </summary>
        internal override void EnableMenuItem(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte alpha = cancelCollection[handlerCollection + 2 * i + 1];

                if (alpha == 0)
                    continue;

                byte r1 = cancelCollection[handlerCollection + 2 * i];

                byte r2 = activeName[keywordsDisposed + i];

                double factor1 = ((double)(activeVariable[lockCount + i] * alpha) / 255.0) / 255.0;

                double factor2 = 1.0 - factor1;
                r2 = (byte)(r2 * factor2 + r1 * factor1);

                activeName[keywordsDisposed + i] = r2;
            }
        }

        /// <summary>
        /// A single colour for the one-byte layout: bits 8–15 of cancelCollection are the weight
        /// and bits 0–7 are the value.
        /// </summary>
        internal override void EnableMenuItem(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            byte alpha = (byte)((cancelCollection >> 8) & 0xff);
            byte r1 = (byte)((cancelCollection) & 0xff);

            byte r2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;
                // The colour's weight is the same for every pixel, so a zero weight skips them
                // all.
                if (alpha == 0)
                    continue;

                r2 = activeName[keywordsDisposed + i];

                double factor1 = ((double)(handlerCollection[activeVariable + i] * alpha) / 255.0) / 255.0;

                double factor2 = 1.0 - factor1;
                r2 = (byte)(r2 * factor2 + r1 * factor1);

                activeName[keywordsDisposed + i] = r2;
            }
        }

        /// <summary>
        /// Both destination and source use two bytes per pixel, value then alpha. The value mixes
        /// with the alpha-rescaled weight, as in the four-byte overload, and the alpha byte becomes
        /// the union a + b − ab.
        /// </summary>
        internal override void CloseAssistant(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte alpha = cancelCollection[handlerCollection + 2 * i + 1];

                if (alpha == 0)
                    continue;

                byte r1 = cancelCollection[handlerCollection + 2 * i];

                byte r2 = activeName[keywordsDisposed + 2 * i];
                byte alpha2 = activeName[keywordsDisposed + 2 * i + 1];

                double factor1 = ((double)(activeVariable[lockCount + i] * alpha) / 255.0) / 255.0;

                if (alpha2 != 255)
                {
                    double newAlpha = (double)alpha2 / 255.0;
                    newAlpha = newAlpha + factor1 - newAlpha * factor1;
                    alpha2 = (byte)(newAlpha * 255.0);
                    factor1 /= newAlpha;
                }

                double factor2 = 1.0 - factor1;
                r2 = (byte)(r2 * factor2 + r1 * factor1);

                activeName[keywordsDisposed + 2 * i] = r2;
                activeName[keywordsDisposed + 2 * i + 1] = alpha2;
            }
        }

        /// <summary>
        /// A single colour for the two-byte layout: r1 takes bits 8–15 and serves as the weight,
        /// and a1 takes bits 0–7 and is the value mixed into byte 0 of each pixel.
        /// </summary>
        internal override void CloseAssistant(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {
            byte r1 = (byte)((cancelCollection >> 8) & 0xff);
            byte a1 = (byte)((cancelCollection) & 0xff);

            byte r2, alpha2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;
                if (r1 == 0)
                    continue;

                r2 = activeName[keywordsDisposed + 2 * i];
                alpha2 = activeName[keywordsDisposed + 2 * i + 1];

                double factor1 = ((double)(handlerCollection[activeVariable + i] * r1) / 255.0) / 255.0;

                // The rescaling is needed only when the destination alpha is below 255; an opaque
                // destination keeps alpha 255 and uses the raw weight.
                if (alpha2 != 255)
                {
                    double newAlpha = (double)alpha2 / 255.0;
                    newAlpha = newAlpha + factor1 - newAlpha * factor1;
                    alpha2 = (byte)(newAlpha * 255.0);
                    factor1 /= newAlpha;
                }

                double factor2 = 1.0 - factor1;
                r2 = (byte)(r2 * factor2 + a1 * factor1);

                activeName[keywordsDisposed + 2 * i] = r2;
                activeName[keywordsDisposed + 2 * i + 1] = alpha2;
            }
        }

        /// <summary>
        /// A three-byte R, G, B destination (pixel i at offset + 3*i) blended from a four-byte R,
        /// G, B, A source (offset + 4*i). The destination has no alpha byte, so there is no alpha
        /// union and the weight mask*alpha/65025 is used directly.
        /// </summary>
        internal override void LoadImage(byte[] activeName, int keywordsDisposed, int filterID, byte[] cancelCollection, int handlerCollection, byte[] activeVariable, int lockCount)
        {
            for (int i = 0; i < filterID; i++)
            {
                if (activeVariable[lockCount + i] == 0)
                    continue;

                byte alpha = cancelCollection[handlerCollection + 4 * i + 3];

                if (alpha == 0)
                    continue;

                byte r1 = cancelCollection[handlerCollection + 4 * i];
                byte g1 = cancelCollection[handlerCollection + 4 * i + 1];
                byte b1 = cancelCollection[handlerCollection + 4 * i + 2];
                byte r2 = activeName[keywordsDisposed + 3 * i];
                byte g2 = activeName[keywordsDisposed + 3 * i + 1];
                byte b2 = activeName[keywordsDisposed + 3 * i + 2];

                double factor1 = ((double)(activeVariable[lockCount + i] * alpha) / 255.0) / 255.0;
                double factor2 = 1.0 - factor1;
                b2 = (byte)(b2 * factor2 + b1 * factor1);
                g2 = (byte)(g2 * factor2 + g1 * factor1);
                r2 = (byte)(r2 * factor2 + r1 * factor1);

                activeName[keywordsDisposed + 3 * i] = r2;
                activeName[keywordsDisposed + 3 * i + 1] = g2;
                activeName[keywordsDisposed + 3 * i + 2] = b2;
            }
        }

        /// <summary>
        /// A single colour for the three-byte layout: the top byte, held in r1, is the weight, and
        /// the next three bytes, held in g1, b1 and a1, go to destination bytes 0, 1 and 2.
        /// </summary>
        internal override void LoadImage(byte[] activeName, int keywordsDisposed, int filterID, int cancelCollection, byte[] handlerCollection, int activeVariable)
        {   
            byte r1 = (byte)((cancelCollection >> 24) & 0xff);
            byte g1 = (byte)((cancelCollection >> 16) & 0xff);
            byte b1 = (byte)((cancelCollection >> 8) & 0xff);
            byte a1 = (byte)((cancelCollection) & 0xff);

            byte r2, g2, b2;

            for (int i = 0; i < filterID; i++)
            {
                if (handlerCollection[activeVariable + i] == 0)
                    continue;
                // The weight byte is the same for every pixel, so zero skips them all.
                if (r1 == 0)
                    continue;

                r2 = activeName[keywordsDisposed + 3 * i];
                g2 = activeName[keywordsDisposed + 3 * i + 1];
                b2 = activeName[keywordsDisposed + 3 * i + 2];

                double factor1 = ((double)(handlerCollection[activeVariable + i] * r1) / 255.0) / 255.0;
                double factor2 = 1.0 - factor1;
                // Following the mapping above, byte 2 mixes with a1, byte 1 with b1 and byte 0
                // with g1.
                b2 = (byte)(b2 * factor2 + a1 * factor1);
                g2 = (byte)(g2 * factor2 + b1 * factor1);
                r2 = (byte)(r2 * factor2 + g1 * factor1);

                activeName[keywordsDisposed + 3 * i] = r2;
                activeName[keywordsDisposed + 3 * i + 1] = g2;
                activeName[keywordsDisposed + 3 * i + 2] = b2;
            }
        }
    }
}
