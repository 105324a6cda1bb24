/*
 * Draws pixels into the destination array reasonSet, starting at index wrapperSet for queryID
 * pixels, weighting each pixel by a byte mask and by a source alpha that every overload halves, so
 * one call covers a pixel at most about half way. Each pair of overloads reads either a source
 * array with its offset or one packed int color. The pairs differ by pixel layout: packed ints,
 * four-byte RGBA, two-byte source into one-byte destination, two-byte value plus alpha, and
 * four-byte source into three-byte RGB. Pixels whose mask or halved alpha is zero are left
 * untouched, and the methods share no state.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Blends source pixels into destination buffers at half the source opacity.
    /// </summary>
    internal class DirectoryContext : ViewCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryContext"/> class.
        /// </summary>
        public DirectoryContext()
        {
        }      

        ///	<summary>
        ///	Blends an array of source pixels into destination pixels, weighted by individual mask alphas (http://www.w3.org/TR/SVGCompositing/#feblendmodeimplementation).
        ///	</summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            int i;
            int srcA;
            byte dstAlpha;
            byte outAlpha;
            byte srcR;
            byte srcG;
            byte srcB;
            byte outR;
            byte outG;
            byte outB;
            double alpha;
            double beta;
            double or2;
            // reasonSet and wrapperSet are the destination and its start, queryID the pixel count,
            // containerHeader and valuesSet the source and its start, and dataPosition and
            // messageMap the mask and its start. A count of zero or less writes nothing, and an
            // index past any array throws IndexOutOfRangeException.
            for (i = 0; i < queryID; i++)
            {
                // Scales the source's top byte by the mask with (a*m+255)>>8, which approximates
                // a*m/255 without a division. For example, alpha 255 and mask 128 give
                // (32640+255)>>8 = 128, and halving on the next line gives 64.
                srcA = (((containerHeader[valuesSet + i] >> 24) & 0xff) * (dataPosition[messageMap + i]) + 0xff) >> 8;
                srcA /= 2;
                // A zero weight leaves the destination pixel as it was, and it also keeps or2
                // below from being zero, which would put a division by zero into the color weight.
                if (srcA != 0)
                {
                    if (srcA == 255)
                    {
                        reasonSet[wrapperSet + i] = containerHeader[valuesSet + i];
                    }
                    else
                    {
                        // Channels sit at bits 24–31 (alpha), 16–23, 8–15 and 0–7 in both the
                        // source and the destination ints.
                        srcR = (byte)((containerHeader[valuesSet + i] >> 16) & 0xff);
                        srcG = (byte)((containerHeader[valuesSet + i] >> 8) & 0xff);
                        srcB = (byte)((containerHeader[valuesSet + i]) & 0xff);
                        outAlpha = (byte)((reasonSet[wrapperSet + i] >> 24) & 0xff);
                        outR = (byte)((reasonSet[wrapperSet + i] >> 16) & 0xff);
                        outG = (byte)((reasonSet[wrapperSet + i] >> 8) & 0xff);
                        outB = (byte)((reasonSet[wrapperSet + i]) & 0xff);
                        alpha = srcA / 255.0;
                        // A destination that is not fully opaque gets the source-over coverage da
                        // + a − da·a, and the source weight is divided by it so the color mix is
                        // relative to the new coverage. For example, a transparent destination (da
                        // 0) makes or2 equal a and the weight 1, so the source color replaces the
                        // old one and takes the source's halved alpha.
                        if (outAlpha != 255)
                        {
                            //composite
                            dstAlpha = outAlpha;
                            or2 = (dstAlpha / 255.0 + alpha) - ((dstAlpha / 255.0) * alpha);
                            // The cast truncates rather than rounds the combined alpha.
                            outAlpha = (byte)(or2 * 255);
                            alpha = (alpha / or2);
                        }
                        // An opaque destination keeps alpha 255 and gets a plain linear mix. For
                        // example, weight 64/255 ≈ 0.251 with destination channel 0 and source
                        // channel 200 gives 200 × 0.251 ≈ 50.2, truncated to 50.
                        beta = 1 - alpha;
                        outB = (byte)(outB * beta + srcB * alpha);
                        outG = (byte)(outG * beta + srcG * alpha);
                        outR = (byte)(outR * beta + srcR * alpha);

                        // Repacks in the same bit layout; an alpha of 128 or more sets the sign
                        // bit, so the int holds a negative value.
                        reasonSet[wrapperSet + i] = (int)((outAlpha << 24) + (outR << 16) + (outG << 8) + outB);
                    }
                }
            }
        }

        ///	<summary>
        ///	Blends a single source color into destination pixels, weighted by individual mask alphas (http://www.w3.org/TR/SVGCompositing/#feblendmodeimplementation).
        ///	</summary>
        internal override void AttachEditor(int[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte dstR;
            byte dstG;
            byte dstB;
            byte dstAlpha;
            // Here containerHeader is the color and valuesSet with dataPosition the mask and its
            // start, as in every single-color overload below. The color is unpacked once because
            // only the mask changes from pixel to pixel.
            byte srcAlpha = (byte)(((containerHeader >> 24) & 0xff));
            byte srcR = (byte)((containerHeader >> 16) & 0xff);
            byte srcG = (byte)((containerHeader >> 8) & 0xff);
            byte srcB = (byte)((containerHeader) & 0xff);
            byte outAlpha;
            for (int k = 0; k < queryID; k++)
            {
                // The product fits in a byte because it never exceeds (255×255+255)>>8 = 255. The
                // halving then caps it at 127.
                outAlpha = (byte)(((srcAlpha * valuesSet[dataPosition + k]) + 0xff) >> 8);
                outAlpha /= 2;
                if (outAlpha != 0)
                {
                    if (outAlpha == 255)
                    {
                        reasonSet[wrapperSet + k] = containerHeader;
                    }
                    else
                    {
                        //composite
                        dstAlpha = (byte)((reasonSet[wrapperSet + k] >> 24) & 0xff);
                        dstR = (byte)((reasonSet[wrapperSet + k] >> 16) & 0xff);
                        dstG = (byte)((reasonSet[wrapperSet + k] >> 8) & 0xff);
                        dstB = (byte)((reasonSet[wrapperSet + k]) & 0xff);
                        double alpha = (outAlpha / 255.0);
                        // This is the same coverage step as the array overload; an opaque
                        // destination skips it and keeps alpha 255.
                        if (dstAlpha != 255)
                        {
                            double or2 = ((dstAlpha / 255.0) + alpha) - ((dstAlpha / 255.0) * alpha);
                            dstAlpha = (byte)(or2 * 255);
                            alpha = (alpha / or2);
                        }
                        double beta = 1 - alpha;
                        dstB = (byte)(dstB * beta + srcB * alpha);
                        dstG = (byte)(dstG * beta + srcG * alpha);
                        dstR = (byte)(dstR * beta + srcR * alpha);

                        reasonSet[wrapperSet + k] = (dstAlpha << 24) + (dstR << 16) + (dstG << 8) + dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination pixels are four bytes in the order read below (channels at
        /// offsets 0–2, alpha at 3), stepping by 4*i, while the mask steps one byte per pixel.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte outR;
            byte outG;
            byte outB;
            byte outAlpha;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcAlpha;
            double alpha;
            double beta;
            double or2;
            for (int i = 0; i < queryID; i++)
            {
                // Testing the mask first skips reading the source wherever nothing would be drawn.
                if (dataPosition[messageMap + i] != 0)
                {
                    srcAlpha = (byte)containerHeader[valuesSet + 4 * i + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcR = (byte)containerHeader[valuesSet + 4 * i];
                        srcG = (byte)containerHeader[valuesSet + 4 * i + 1];
                        srcB = (byte)containerHeader[valuesSet + 4 * i + 2];
                        outR = reasonSet[wrapperSet + 4 * i];
                        outG = reasonSet[wrapperSet + 4 * i + 1];
                        outB = reasonSet[wrapperSet + 4 * i + 2];
                        outAlpha = reasonSet[wrapperSet + 4 * i + 3];
                        // The weight is mask × halved alpha / 65025, computed in floating point
                        // rather than with the integer rounding of the packed overloads. For
                        // example, mask 255 and source alpha 200 (halved to 100) give 25500 /
                        // 65025 ≈ 0.392.
                        alpha = ((dataPosition[messageMap + i]) * srcAlpha) / 255.0 / 255.0;
                        if (outAlpha != 255)
                        {
                            //composite
                            or2 = (outAlpha / 255.0 + alpha) - ((outAlpha / 255.0) * alpha);
                            outAlpha = (byte)(or2 * 255);
                            alpha = (alpha / or2);
                        }
                        beta = 1 - alpha;
                        outB = (byte)(outB * beta + srcB * alpha);
                        outG = (byte)(outG * beta + srcG * alpha);
                        outR = (byte)(outR * beta + srcR * alpha);

                        // Channels go back to the positions they were read from, with alpha
                        // written last.
                        reasonSet[wrapperSet + 4 * i] = outR;
                        reasonSet[wrapperSet + 4 * i + 1] = outG;
                        reasonSet[wrapperSet + 4 * i + 2] = outB;
                        reasonSet[wrapperSet + 4 * i + 3] = outAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one int color into four-byte destination pixels: bits 16–23 go to byte 0, bits
        /// 8–15 to byte 1 and bits 0–7 to byte 2, while bits 24–31 set the weight.
        /// </summary>
        internal override void AttachEditor(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte outR;
            byte outG;
            byte outB;
            byte outAlpha;
            byte srcR = (byte)((containerHeader >> 16) & 0xff);
            byte srcG = (byte)((containerHeader >> 8) & 0xff);
            byte srcB = (byte)((containerHeader) & 0xff);
            byte tmp;
            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    // The halved color alpha is recomputed for each pixel with a nonzero mask, and
                    // it is tested for zero before the mask is applied.
                    tmp = (byte)((containerHeader >> 24) & 0xff);
                    tmp /= 2;
                    if (tmp != 0)
                    {
                        // Applies the mask with the same (a*m+255)>>8 rounding, but after halving.
                        // Color alpha 255 halves to 127, and mask 255 then gives (32385+255)>>8 =
                        // 127. Because both factors are at least 1 here, the result is never zero.
                        tmp = (byte)((tmp * valuesSet[dataPosition + i]
                                                + 0xff) >> 8);
                        if (tmp == 255)
                        {
                            reasonSet[wrapperSet + 4 * i] = srcR;
                            reasonSet[wrapperSet + 4 * i + 1] = srcG;
                            reasonSet[wrapperSet + 4 * i + 2] = srcB;
                            reasonSet[wrapperSet + 4 * i + 3] = tmp;
                        }
                        else
                        {
                            //composite
                            outR = reasonSet[wrapperSet + 4 * i];
                            outG = reasonSet[wrapperSet + 4 * i + 1];
                            outB = reasonSet[wrapperSet + 4 * i + 2];
                            outAlpha = reasonSet[wrapperSet + 4 * i + 3];
                            double alpha = (tmp / 255.0);
                            double beta;
                            double or2;
                            // tmp is nonzero here, so or2 is positive and the division below is
                            // defined.
                            if (outAlpha != 255)
                            {
                                or2 = (outAlpha / 255.0 + alpha) - ((outAlpha / 255.0) * alpha);
                                outAlpha = (byte)(or2 * 255);
                                alpha = (alpha / or2);
                            }
                            beta = 1 - alpha;
                            outB = (byte)(outB * beta + srcB * alpha);
                            outG = (byte)(outG * beta + srcG * alpha);
                            outR = (byte)(outR * beta + srcR * alpha);

                            reasonSet[wrapperSet + 4 * i] = outR;
                            reasonSet[wrapperSet + 4 * i + 1] = outG;
                            reasonSet[wrapperSet + 4 * i + 2] = outB;
                            reasonSet[wrapperSet + 4 * i + 3] = outAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source pixels are two bytes, a value followed by its alpha, while the destination holds
        /// one byte per pixel with no alpha. The value is mixed in by weight alone and no coverage
        /// is tracked.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte outAlpha;
            byte srcAlpha;
            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    srcAlpha = containerHeader[valuesSet + 2 * i + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        outAlpha = containerHeader[valuesSet + 2 * i];
                        //dest
                        byte alpha = reasonSet[wrapperSet + i];

                        // For example, mask 255 and alpha 254 (halved to 127) give 32385 / 65025 ≈
                        // 0.498. A destination of 100 under a source value of 200 becomes 100 ×
                        // 0.502 + 200 × 0.498 ≈ 149.8, truncated to 149.
                        double alphaPerc = ((dataPosition[messageMap + i]) * srcAlpha) / 255.0 / 255.0;
                        double beta = 1 - alphaPerc;
                        alpha = (byte)(alpha * beta + outAlpha * alphaPerc);
                        reasonSet[wrapperSet + i] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// The int color carries the weight in bits 8–15, held in the local alpha, and the drawn
        /// value in bits 0–7, held in srcAlpha; higher bits are ignored.
        /// </summary>
        internal override void JoinLine(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte outAlpha;
            byte alpha = (byte)((containerHeader >> 8) & 0xff);
            byte srcAlpha = (byte)((containerHeader) & 0xff);
            alpha /= 2;
            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    // A weight byte of 0 or 1 halves to zero, so nothing is drawn.
                    if (alpha != 0)
                    {

                        outAlpha = reasonSet[wrapperSet + i];

                        double alphaPerc = (valuesSet[dataPosition + i] * alpha) / 255.0 / 255.0;
                        double beta = 1 - alphaPerc;
                        outAlpha = (byte)(outAlpha * beta + srcAlpha * alphaPerc);
                        reasonSet[wrapperSet + i] = outAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination are both two-byte pixels, a value followed by its alpha. Unlike
        /// JoinLine, the destination alpha is combined with the source coverage and written back as
        /// the second byte.
        /// </summary>
        internal override void SortTeltanex(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte outAlpha;
            byte outAlpha2;
            byte srcAlpha;
            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    srcAlpha = containerHeader[valuesSet + 2 * i + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        outAlpha = containerHeader[valuesSet + 2 * i];

                        outAlpha2 = reasonSet[wrapperSet + 2 * i];
                        byte alpha = reasonSet[wrapperSet + 2 * i + 1];

                        double alphaPerc = ((dataPosition[messageMap + i]) * srcAlpha) / 255.0 / 255.0;
                        // For a destination that is not opaque, its alpha grows to da + a − da·a
                        // and the value weight becomes a divided by that sum. A destination alpha
                        // of 0 makes the weight 1, so the source value replaces the old one.
                        if (alpha != 255)
                        {
                            double or2 = ((alpha / 255.0) + alphaPerc) - ((alpha / 255.0) * alphaPerc);
                            alpha = (byte)(or2 * 255);
                            alphaPerc = (alphaPerc / or2);
                        }
                        double beta = 1 - alphaPerc;
                        outAlpha2 = (byte)(outAlpha2 * beta + outAlpha * alphaPerc);

                        reasonSet[wrapperSet + 2 * i] = outAlpha2;
                        reasonSet[wrapperSet + 2 * i + 1] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// The int color holds the alpha in bits 8–15 and the value in bits 0–7 (tmp), matching the
        /// two-byte layout of the array overload.
        /// </summary>
        internal override void SortTeltanex(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte outAlpha;
            byte alpha;
            byte srcAlpha = (byte)((containerHeader >> 8) & 0xff);
            byte tmp = (byte)((containerHeader) & 0xff);

            srcAlpha /= 2;
            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        outAlpha = reasonSet[wrapperSet + 2 * i];
                        alpha = reasonSet[wrapperSet + 2 * i + 1];

                        double alphaPerc = (valuesSet[dataPosition + i] * srcAlpha) / 255.0 / 255.0;
                        if (alpha != 255)
                        {
                            double or2 = ((alpha / 255.0) + alphaPerc) - ((alpha / 255.0) * alphaPerc);
                            alpha = (byte)(or2 * 255);
                            alphaPerc = (alphaPerc / (or2));
                        }
                        double beta = 1 - alphaPerc;
                        outAlpha = (byte)(outAlpha * beta + tmp * alphaPerc);

                        reasonSet[wrapperSet + 2 * i] = outAlpha;
                        reasonSet[wrapperSet + 2 * i + 1] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte source pixels (stepping 4*i) are drawn over three-byte destination pixels
        /// (stepping 3*i). With no destination alpha, the colors are only mixed by weight and the
        /// source alpha is not stored.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, byte[] containerHeader, int valuesSet, byte[] dataPosition, int messageMap)
        {
            byte outR;
            byte outG;
            byte outB;
            byte srcAlpha;
            byte srcR;
            byte srcG;
            byte srcB;
            for (int i = 0; i < queryID; i++)
            {
                if (dataPosition[messageMap + i] != 0)
                {
                    srcAlpha = (byte)containerHeader[valuesSet + 4 * i + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcR = (byte)containerHeader[valuesSet + 4 * i];
                        srcG = (byte)containerHeader[valuesSet + 4 * i + 1];
                        srcB = (byte)containerHeader[valuesSet + 4 * i + 2];
                        outR = reasonSet[wrapperSet + 3 * i];
                        outG = reasonSet[wrapperSet + 3 * i + 1];
                        outB = reasonSet[wrapperSet + 3 * i + 2];
                        double alpha = ((dataPosition[messageMap + i]) * srcAlpha) / 255.0 / 255.0;
                        double beta = 1 - alpha;
                        outB = (byte)(outB * beta + srcB * alpha);
                        outG = (byte)(outG * beta + srcG * alpha);
                        outR = (byte)(outR * beta + srcR * alpha);

                        reasonSet[wrapperSet + 3 * i] = outR;
                        reasonSet[wrapperSet + 3 * i + 1] = outG;
                        reasonSet[wrapperSet + 3 * i + 2] = outB;
                    }
                }
            }
        }

        /// <summary>
        /// The color's alpha is halved once, before the loop, and then applied per pixel through
        /// the mask in floating point, as in the array overload.
        /// </summary>
        internal override void CloneStore(byte[] reasonSet, int wrapperSet, int queryID, int containerHeader, byte[] valuesSet, int dataPosition)
        {
            byte outR;
            byte outG;
            byte outB;
            byte alpha = (byte)((containerHeader >> 24) & 0xff);
            byte srcR = (byte)((containerHeader >> 16) & 0xff);
            byte srcG = (byte)((containerHeader >> 8) & 0xff);
            byte srcB = (byte)((containerHeader) & 0xff);
            alpha /= 2;
            for (int i = 0; i < queryID; i++)
            {
                if (valuesSet[dataPosition + i] != 0)
                {
                    if (alpha != 0)
                    {
                        outR = reasonSet[wrapperSet + 3 * i];
                        outG = reasonSet[wrapperSet + 3 * i + 1];
                        outB = reasonSet[wrapperSet + 3 * i + 2];
                        // For example, color alpha 255 (halved to 127) and mask 64 give 8128 /
                        // 65025 ≈ 0.125, which moves each channel about an eighth of the way
                        // toward the color.
                        double alphaPerc = (valuesSet[dataPosition + i] * alpha) / 255.0 / 255.0;
                        double beta = 1 - alphaPerc;
                        outB = (byte)(outB * beta + srcB * alphaPerc);
                        outG = (byte)(outG * beta + srcG * alphaPerc);
                        outR = (byte)(outR * beta + srcR * alphaPerc);

                        reasonSet[wrapperSet + 3 * i] = outR;
                        reasonSet[wrapperSet + 3 * i + 1] = outG;
                        reasonSet[wrapperSet + 3 * i + 2] = outB;
                    }
                }
            }
        }
    }
}
