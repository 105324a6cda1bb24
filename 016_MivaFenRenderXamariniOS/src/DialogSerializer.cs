/*
 * Blends source pixels into a destination pixel buffer in place, weighting each pixel by a
 * per-pixel coverage byte and by the source alpha. Each operation comes as a pair of overrides:
 * one reads a run of source pixels from an array at an offset, and the other spreads one packed
 * int color across the whole run. Destination layouts are packed 32-bit ints with alpha in bits 24
 * to 31, four bytes with alpha last, one gray byte, two bytes of value then alpha, and three bytes
 * with no alpha. The class has no fields, so calls share no state. Each call touches only the span
 * that starts at firstColor and runs for generatorList pixels.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// The overrides implement blend operations declared on ProcessHelper. Because there are no
    /// fields, one instance can serve any number of calls.
    /// </summary>
    internal class DialogSerializer : ProcessHelper
    {
        public DialogSerializer()
        {
        }

        /// <summary>
        /// For each of generatorList pixels, the source is the packed int at
        /// queryInstance[nextCategory + i] and the coverage is managerCollection[cancelHandle + i].
        /// The result replaces previousMessage[firstColor + i]. A pixel whose weight comes out zero
        /// keeps its old destination value.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int i;
            for (i = 0; i < generatorList; ++i)
            {
                // Source alpha is multiplied by coverage and divided by 256, with +255 so the
                // result rounds up. For example, alpha 200 and coverage 128 give (25600 + 255) >>
                // 8 = 100. The & 0xff after >> 24 strips the sign bits that the arithmetic shift
                // copies down for negative ints. Zero coverage gives (0 + 255) >> 8 = 0, so that
                // pixel is skipped without a separate coverage test.
                byte mask = (byte)(((((queryInstance[nextCategory + i] >> 24) & 0xff) * managerCollection[cancelHandle + i]) + 0xff) >> 8);
                mask >>= 1;
                if (mask != 0)
                {
                    if (mask == 0xff)
                    {
                        previousMessage[firstColor + i] = queryInstance[nextCategory + i];
                        continue;
                    }
                    else
                    {
                        // Bits 16 to 23, 8 to 15 and 0 to 7 of the source return to the same bit
                        // positions in the result, whatever the local names suggest.
                        byte destFactor = (byte)((queryInstance[nextCategory + i] >> 16) & 0xff);
                        byte sourceFactor = (byte)((queryInstance[nextCategory + i] >> 8) & 0xff);
                        byte color0 = (byte)(queryInstance[nextCategory + i] & 0xff);

                        byte alpha = (byte)((previousMessage[firstColor + i] >> 24) & 0xff);
                        byte color2 = (byte)((previousMessage[firstColor + i] >> 16) & 0xff);
                        byte color1 = (byte)((previousMessage[firstColor + i] >> 8) & 0xff);
                        byte color3 = (byte)(previousMessage[firstColor + i] & 0xff);

                        double coef = mask / 255.0;

                        // For a non-opaque destination, the alphas combine as a + c - a*c. Then
                        // coef is divided by that sum, so the colors, stored without premultiplied
                        // alpha, are weighted by the share of the final alpha that comes from the
                        // source. For example, destination alpha 128 (0.502) and coef 0.4 give
                        // 0.7012, stored as (byte)178.8 = 178, and coef becomes about 0.570. With
                        // destination alpha 0 the sum equals coef, so coef becomes 1 and the
                        // source color replaces the old one.
                        if (alpha != 0xff)
                        {
                            double destCoef = alpha / 255.0;
                            destCoef = destCoef + coef - destCoef * coef;
                            alpha = (byte)(destCoef * 255);
                            coef = coef / destCoef;
                        }

                        // Each channel is a linear mix, dest*(1-coef) + src*coef, truncated by the
                        // byte cast. For example, dest 100, src 200 and coef 0.25 give 75 + 50 =
                        // 125.
                        double icoef = 1 - coef;
                        color3 = (byte)(color3 * icoef + color0 * coef);
                        color1 = (byte)(color1 * icoef + sourceFactor * coef);
                        color2 = (byte)(color2 * icoef + destFactor * coef);

                        // Shifting a byte into the top position can give a negative int, which is
                        // simply the signed form of the same bit pattern. The four fields do not
                        // overlap, so + gives the same result as |.
                        previousMessage[firstColor + i] = (alpha << 24) + (color2 << 16) + (color1 << 8) + color3;
                    }
                }
            }
        }

        /// <summary>
        /// This is the same blend as the array overload, but one packed color, queryInstance, is
        /// applied to every pixel and only the coverage varies. Coverage is read from
        /// nextCategory[managerCollection + i]. The color's channels are unpacked once, before the
        /// loop.
        /// </summary>
        internal override void ResolveVector(int[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte alpha;
            byte color0;
            byte color1;
            byte color2;

            byte factor = (byte)((queryInstance >> 24) & 0xff);
            byte destFactor = (byte)((queryInstance >> 16) & 0xff);
            byte sourceFactor = (byte)((queryInstance >> 8) & 0xff);
            byte color3 = (byte)(queryInstance & 0xff);

            byte mask;
            int i;
            for (i = 0; i < generatorList; ++i)
            {
                // The color's alpha, held in factor, is scaled by each pixel's coverage with the
                // same round-up divide by 256. A zero coverage byte therefore yields zero, and
                // that pixel is left alone.
                mask = (byte)((factor * nextCategory[managerCollection + i] + 0xff) >> 8);
                mask >>= 1;
                if (mask != 0)
                {
                    if (mask == 0xff)
                    {
                        previousMessage[firstColor + i] = queryInstance;
                        continue;
                    }
                    else
                    {
                        alpha = (byte)((previousMessage[firstColor + i] >> 24) & 0xff);
                        color0 = (byte)((previousMessage[firstColor + i] >> 16) & 0xff);
                        color1 = (byte)((previousMessage[firstColor + i] >> 8) & 0xff);
                        color2 = (byte)(previousMessage[firstColor + i] & 0xff);

                        double coef = mask / 255.0;

                        // This uses the same alpha sum and coef rescaling as the other packed-int
                        // overload. An opaque destination keeps alpha 255 and uses coef unchanged.
                        if (alpha != 0xff)
                        {
                            double destCoef = alpha / 255.0;
                            destCoef = destCoef + coef - destCoef * coef;
                            alpha = (byte)(destCoef * 255);
                            coef = coef / destCoef;
                        }

                        double icoef = 1 - coef;
                        color2 = (byte)(color2 * icoef + color3 * coef);
                        color1 = (byte)(color1 * icoef + sourceFactor * coef);
                        color0 = (byte)(color0 * icoef + destFactor * coef);

                        previousMessage[firstColor + i] = (alpha << 24) + (color0 << 16) + (color1 << 8) + color2;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels at queryInstance[nextCategory + 4*i] into four-byte
        /// destination pixels at previousMessage[firstColor + 4*i], with alpha in the fourth byte
        /// of each. Coverage is one byte per pixel at managerCollection[cancelHandle + i]. Source
        /// bytes 0 to 2 mix into destination bytes 0 to 2 in the same order.
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int i;
            for (i = 0; i < generatorList; ++i)
            {
                // Zero coverage skips the pixel before any source byte is read.
                if (managerCollection[cancelHandle + i] != 0)
                {
                    byte mask = queryInstance[nextCategory + 4 * i + 3];
                    mask >>= 1;
                    if (mask != 0)
                    {
                        byte factor = queryInstance[nextCategory + 4 * i];
                        byte color1 = queryInstance[nextCategory + 4 * i + 1];
                        byte color2 = queryInstance[nextCategory + 4 * i + 2];

                        byte color0_p = previousMessage[firstColor + 4 * i];
                        byte color1_p = previousMessage[firstColor + 4 * i + 1];
                        byte color2_p = previousMessage[firstColor + 4 * i + 2];
                        byte a_p = previousMessage[firstColor + 4 * i + 3];

                        // Unlike the packed-int overloads, coverage and alpha combine in double
                        // precision with no rounding to a byte. For example, coverage 255 and mask
                        // 100 give 25500 / 65025 ≈ 0.392.
                        double coef = managerCollection[cancelHandle + i] * mask / 255.0 / 255.0;

                        // A destination alpha below 255 is merged with the source weight, and coef
                        // is rescaled the same way as in the packed-int blends. This keeps the
                        // stored colors non-premultiplied.
                        if (a_p != 0xff)
                        {
                            double destCoef = a_p / 255.0;
                            destCoef = destCoef + coef - destCoef * coef;
                            a_p = (byte)(destCoef * 255);
                            coef = coef / destCoef;
                        }

                        double icoef = 1 - coef;
                        color2_p = (byte)(color2_p * icoef + color2 * coef);
                        color1_p = (byte)(color1_p * icoef + color1 * coef);
                        color0_p = (byte)(color0_p * icoef + factor * coef);

                        previousMessage[firstColor + 4 * i] = color0_p;
                        previousMessage[firstColor + 4 * i + 1] = color1_p;
                        previousMessage[firstColor + 4 * i + 2] = color2_p;
                        previousMessage[firstColor + 4 * i + 3] = a_p;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the four-byte blend. Bits 16 to 23, 8 to 15 and 0 to 7 of
        /// queryInstance go to bytes 0, 1 and 2 of each destination pixel, and bits 24 to 31 give
        /// the alpha. Coverage comes from nextCategory[managerCollection + i].
        /// </summary>
        internal override void ResolveVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte color0_p;
            byte color1_p;
            byte color2_p;
            byte a_p;

            byte color0 = (byte)((queryInstance >> 16) & 0xff);
            byte color1 = (byte)((queryInstance >> 8) & 0xff);
            byte color2 = (byte)(queryInstance & 0xff);

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (nextCategory[managerCollection + i] != 0)
                {
                    // The color's alpha is read again for each covered pixel, though it does not
                    // change between iterations.
                    byte mask = (byte)((queryInstance >> 24) & 0xff);
                    mask >>= 1;
                    if (mask != 0)
                    {
                        // Here the weight is rounded to a byte first, using the +255 >> 8 divide,
                        // and only then turned into coef as mask / 255. This makes it coarser than
                        // in the array overload. For example, mask 100 and coverage 255 give
                        // (25500 + 255) >> 8 = 100, so coef ≈ 0.392.
                        mask = (byte)((mask * nextCategory[managerCollection + i] + 0xff) >> 8);
                        if (mask == 0xff)
                        {
                            previousMessage[firstColor + 4 * i] = color0;
                            previousMessage[firstColor + 4 * i + 1] = color1;
                            previousMessage[firstColor + 4 * i + 2] = color2;
                            previousMessage[firstColor + 4 * i + 3] = mask;
                        }
                        else
                        {
                            color0_p = previousMessage[firstColor + 4 * i];
                            color1_p = previousMessage[firstColor + 4 * i + 1];
                            color2_p = previousMessage[firstColor + 4 * i + 2];
                            a_p = previousMessage[firstColor + 4 * i + 3];

                            double coef = mask / 255.0;

                            // A transparent destination (alpha 0) ends with coef equal to 1 after
                            // the rescale, so it takes the color outright. Its alpha becomes the
                            // weight itself.
                            if (a_p != 0xff)
                            {
                                double destCoef = a_p / 255.0;
                                destCoef = destCoef + coef - destCoef * coef;
                                a_p = (byte)(destCoef * 255);
                                coef = coef / destCoef;
                            }

                            double icoef = 1 - coef;
                            color2_p = (byte)(color2_p * icoef + color2 * coef);
                            color1_p = (byte)(color1_p * icoef + color1 * coef);
                            color0_p = (byte)(color0_p * icoef + color0 * coef);

                            previousMessage[firstColor + 4 * i] = color0_p;
                            previousMessage[firstColor + 4 * i + 1] = color1_p;
                            previousMessage[firstColor + 4 * i + 2] = color2_p;
                            previousMessage[firstColor + 4 * i + 3] = a_p;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends two-byte source pixels (value, then alpha) at queryInstance[nextCategory + 2*i]
        /// into a one-byte gray destination at previousMessage[firstColor + i]. The destination has
        /// no alpha, so coef is used directly with no alpha merge, and the output just moves toward
        /// the source value.
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            byte color0_p;
            byte color0;
            byte mask;

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (managerCollection[cancelHandle + i] != 0)
                {
                    mask = queryInstance[nextCategory + 2 * i + 1];
                    mask >>= 1;
                    if (mask != 0)
                    {
                        color0 = queryInstance[nextCategory + 2 * i];
                        color0_p = previousMessage[firstColor + i];

                        // coef is coverage * mask / 65025. For example, coverage 128 and mask 64
                        // give about 0.126, so destination 0 and source 255 become (byte)32.1 =
                        // 32.
                        double coef = managerCollection[cancelHandle + i] * mask / 255.0 / 255.0;

                        double icoef = 1 - coef;
                        color0_p = (byte)(color0_p * icoef + color0 * coef);
                        previousMessage[firstColor + i] = color0_p;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color gray blend. Bits 0 to 7 of queryInstance are the value and bits 8 to 15 the
        /// alpha, so only the low 16 bits are read. Coverage comes from
        /// nextCategory[managerCollection + i].
        /// </summary>
        internal override void ShowVector(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte color0_p;

            byte alpha = (byte)((queryInstance >> 8) & 0xff);
            byte color0 = (byte)(queryInstance & 0xff);

            byte mask;

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (nextCategory[managerCollection + i] != 0)
                {
                    mask = alpha;
                    mask >>= 1;
                    if (mask != 0)
                    {
                        color0_p = previousMessage[firstColor + i];

                        // The weight is coverage times alpha over 65025, as in the array overload.
                        // The alpha is the same for every pixel; only the coverage changes the
                        // weight.
                        double coef = nextCategory[managerCollection + i] * mask / 255.0 / 255.0;

                        double icoef = 1 - coef;
                        color0_p = (byte)(color0_p * icoef + color0 * coef);

                        previousMessage[firstColor + i] = color0_p;
                    }
                }
            }
        }

        /// <summary>
        /// Gray with alpha: source and destination are both two bytes per pixel, value then alpha,
        /// at nextCategory + 2*i and firstColor + 2*i. Coverage is one byte per pixel at
        /// managerCollection[cancelHandle + i]. The destination alpha is merged and the value
        /// reweighted the same way as in the four-channel blends.
        /// </summary>
        internal override void AttachNode(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            byte color0_p;
            byte a_p;
            byte color0;
            byte mask;

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (managerCollection[cancelHandle + i] != 0)
                {
                    mask = queryInstance[nextCategory + 2 * i + 1];
                    mask >>= 1;
                    if (mask != 0)
                    {
                        color0 = queryInstance[nextCategory + 2 * i];
                        color0_p = previousMessage[firstColor + 2 * i];
                        a_p = previousMessage[firstColor + 2 * i + 1];

                        double coef = managerCollection[cancelHandle + i] * mask / 255.0 / 255.0;

                        // The alpha merge lets a transparent destination take the source value
                        // outright, since coef divided by itself is 1. The division cannot hit
                        // zero, because both coverage and mask are nonzero here.
                        if (a_p != 0xff)
                        {
                            double destCoef = a_p / 255.0;
                            destCoef = destCoef + coef - destCoef * coef;
                            a_p = (byte)(destCoef * 255);
                            coef = coef / destCoef;
                        }

                        double icoef = 1 - coef;
                        color0_p = (byte)(color0_p * icoef + color0 * coef);

                        previousMessage[firstColor + 2 * i] = color0_p;
                        previousMessage[firstColor + 2 * i + 1] = a_p;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color form of the gray-with-alpha blend. It reads the value from bits 0 to 7 and
        /// the alpha from bits 8 to 15 of queryInstance, and the coverage from
        /// nextCategory[managerCollection + i].
        /// </summary>
        internal override void AttachNode(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte color0_p;
            byte a_p;

            byte alpha = (byte)((queryInstance >> 8) & 0xff);
            byte color0 = (byte)(queryInstance & 0xff);

            byte mask;

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (nextCategory[managerCollection + i] != 0)
                {
                    mask = alpha;
                    mask >>= 1;
                    if (mask != 0)
                    {
                        color0_p = previousMessage[firstColor + 2 * i];
                        a_p = previousMessage[firstColor + 2 * i + 1];

                        double coef = nextCategory[managerCollection + i] * mask / 255.0 / 255.0;
                        if (a_p != 0xff)
                        {
                            double destCoef = a_p / 255.0;
                            destCoef = destCoef + coef - destCoef * coef;
                            a_p = (byte)(destCoef * 255);
                            coef = coef / destCoef;
                        }

                        double icoef = 1 - coef;
                        color0_p = (byte)(color0_p * icoef + color0 * coef);

                        previousMessage[firstColor + 2 * i] = color0_p;
                        previousMessage[firstColor + 2 * i + 1] = a_p;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels (alpha in byte 3) into a three-byte destination at
        /// previousMessage[firstColor + 3*i], so the source stride is 4 and the destination stride
        /// is 3. With no destination alpha there is no merge step. The destination is treated as
        /// opaque and each channel is mixed by coef directly.
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, byte[] queryInstance, int nextCategory, byte[] managerCollection, int cancelHandle)
        {
            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (managerCollection[cancelHandle + i] != 0)
                {
                    byte mask = queryInstance[nextCategory + 4 * i + 3];
                    mask >>= 1;
                    if (mask != 0)
                    {
                        byte factor = queryInstance[nextCategory + 4 * i];
                        byte color1 = queryInstance[nextCategory + 4 * i + 1];
                        byte color2 = queryInstance[nextCategory + 4 * i + 2];

                        byte color0_p = previousMessage[firstColor + 3 * i];
                        byte color1_p = previousMessage[firstColor + 3 * i + 1];
                        byte color2_p = previousMessage[firstColor + 3 * i + 2];

                        // For example, coverage 255 and mask 127 give coef ≈ 0.498, so channel
                        // values 0 and 200 mix to (byte)99.6 = 99.
                        double coef = managerCollection[cancelHandle + i] * mask / 255.0 / 255.0;

                        double icoef = 1 - coef;
                        color2_p = (byte)(color2_p * icoef + color2 * coef);
                        color1_p = (byte)(color1_p * icoef + color1 * coef);
                        color0_p = (byte)(color0_p * icoef + factor * coef);

                        previousMessage[firstColor + 3 * i] = color0_p;
                        previousMessage[firstColor + 3 * i + 1] = color1_p;
                        previousMessage[firstColor + 3 * i + 2] = color2_p;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color three-byte blend. Bits 24 to 31 of queryInstance are the alpha, and bits 16
        /// to 23, 8 to 15 and 0 to 7 go to bytes 0, 1 and 2 of each pixel. Coverage comes from
        /// nextCategory[managerCollection + i].
        /// </summary>
        internal override void ProcessAction(byte[] previousMessage, int firstColor, int generatorList, int queryInstance, byte[] nextCategory, int managerCollection)
        {
            byte color0_p;
            byte color1_p;
            byte color2_p;

            byte factor = (byte)((queryInstance >> 24) & 0xff);
            byte color0 = (byte)((queryInstance >> 16) & 0xff);
            byte color1 = (byte)((queryInstance >> 8) & 0xff);
            byte color2 = (byte)(queryInstance & 0xff);

            byte mask;

            int i;
            for (i = 0; i < generatorList; ++i)
            {
                if (nextCategory[managerCollection + i] != 0)
                {
                    mask = factor;
                    mask >>= 1;
                    if (mask != 0)
                    {
                        color0_p = previousMessage[firstColor + 3 * i];
                        color1_p = previousMessage[firstColor + 3 * i + 1];
                        color2_p = previousMessage[firstColor + 3 * i + 2];

                        // The alpha held in factor is the same for every pixel; only the coverage
                        // byte changes the weight from one pixel to the next.
                        double coef = nextCategory[managerCollection + i] * mask / 255.0 / 255.0;

                        double icoef = 1 - coef;
                        color2_p = (byte)(color2_p * icoef + color2 * coef);
                        color1_p = (byte)(color1_p * icoef + color1 * coef);
                        color0_p = (byte)(color0_p * icoef + color0 * coef);

                        previousMessage[firstColor + 3 * i] = color0_p;
                        previousMessage[firstColor + 3 * i + 1] = color1_p;
                        previousMessage[firstColor + 3 * i + 2] = color2_p;
                    }
                }
            }
        }
    }
}
