/*
 * Performs a straight-alpha over blend in floating point for ten pixel layouts. It halves the
 * source alpha first, so a source covers at most 127 / 255 of a pixel. Every overload walks count
 * pixels with one mask byte per pixel, folds the mask and the halving into the source weight, and
 * mixes each channel as destination times (1 - alpha) plus source times alpha, truncated to a
 * byte. Where the destination carries an alpha below 255, the alphas are combined first and alpha
 * is rescaled to the source's share of that coverage. Layouts without alpha use the plain mix, and
 * the overloads share no state.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Blends source pixels over destination pixels at half of their opacity.
    /// </summary>
    class DialogQueue : ActivityStack
    {
        /// <summary>
        /// Forms a new instance of the <see cref="DialogQueue" /> class.
        /// </summary>
        public DialogQueue()
        {
        }

        /// <summary>
        /// Blends 32-bit ARGB source pixels into 32-bit ARGB destination pixels.
        /// </summary>
        /// <param name="destination">The destination pixels.</param>
        /// <param name="destinationOffset">The index of the first destination pixel.</param>
        /// <param name="count">The number of pixels.</param>
        /// <param name="source">The source pixels.</param>
        /// <param name="sourceOffset">The index of the first source pixel.</param>
        /// <param name="mask">The mask values.</param>
        /// <param name="maskOffset">The index of the first mask value.</param>
        internal override void PrintForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstR;
            byte dstG;
            byte dstA;
            byte dstB;
            byte srcR;
            byte srcG;
            byte srcA;
            byte srcB;
            double alpha;
            double inverseAlpha;
            double combinedAlpha;

            // There is no early test on the mask here: a zero mask makes srcA (0 + 255) >> 8 = 0,
            // and the srcA != 0 test skips the pixel instead.
            for (Int32 i = 0; i < count; i++)
            {
                // Scales the source alpha by the mask with the (a * m + 255) >> 8 rounding before
                // halving it. Alpha 255 with mask 255 stays 255 here.
                srcA = (Byte)((((source[sourceOffset + i] >> 24) & 0xFF) * (((Int32)mask[maskOffset + i]) & 0xFF) + 255) >> 8);

                // Halving caps srcA at 127, so the source weight is always just under 0.5.
                srcA = (byte)(srcA >> 1);

                if (srcA != 0)
                {
                    if (srcA == 255)
                    {
                        destination[destinationOffset + i] = source[sourceOffset + i];

                        continue;
                    }

                    // The byte casts keep the low eight bits, so the channels need no & 0xFF.
                    srcR = (Byte)(source[sourceOffset + i] >> 16);
                    srcG = (Byte)(source[sourceOffset + i] >> 8);
                    srcB = (Byte)(source[sourceOffset + i]);

                    dstA = (Byte)(destination[destinationOffset + i] >> 24);

                    dstR = (Byte)(destination[destinationOffset + i] >> 16);
                    dstG = (Byte)(destination[destinationOffset + i] >> 8);
                    dstB = (Byte)(destination[destinationOffset + i]);

                    alpha = srcA / 255.0;

                    // Over an opaque destination, alpha stays 255 and the weight is used as is.
                    // Otherwise the alphas are combined and the weight becomes the source's share
                    // of the combined coverage.
                    if (dstA != 255)
                    {
                        combinedAlpha = dstA / 255.0;
                        // da + a - da * a is the over coverage. With a transparent destination it
                        // equals a, so alpha / combinedAlpha is exactly 1 and the pixel takes the
                        // source color.
                        combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                        // The cast truncates, so the stored alpha can end up one below the rounded
                        // value, for example 63.5 becomes 63.
                        dstA = (byte)(combinedAlpha * 255.0);

                        // combinedAlpha exceeds alpha by da * (1 - a) and is never below it, and
                        // alpha is nonzero here, so the quotient stays between 0 and 1.
                        alpha = alpha / combinedAlpha;
                    }

                    inverseAlpha = 1.0 - alpha;

                    // Worked example over an opaque pixel: source alpha 255 and mask 255 give srcA
                    // 127 and alpha ≈ 0.498. Destination blue 0 and source blue 200 then give
                    // 99.6, truncated to 99.
                    dstB = (byte)(dstB * inverseAlpha + srcB * alpha);
                    dstG = (byte)(dstG * inverseAlpha + srcG * alpha);
                    dstR = (byte)(dstR * inverseAlpha + srcR * alpha);

                    // Repacks in the ARGB int layout. Alpha changes only when the destination was
                    // translucent.
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }

        /// <summary>
        /// Blends a solid color into 32-bit ARGB destination pixels.
        /// </summary>
        /// <param name="destination">The destination pixels.</param>
        /// <param name="destinationOffset">The index of the first destination pixel.</param>
        /// <param name="count">The number of pixels.</param>
        /// <param name="color">The color.</param>
        /// <param name="mask">The mask values.</param>
        /// <param name="maskOffset">The index of the first mask value.</param>
        internal override void PrintForm(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte dstA;
            Byte dstR;
            Byte dstG;
            Byte dstB;

            //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
            Byte colorA = (Byte)(color >> 24);
            Byte colorR = (Byte)(color >> 16);
            Byte colorG = (Byte)(color >> 8);
            Byte colorB = (Byte)color;

            Byte srcA;

            for (Int32 i = 0; i < count; i++)
            {
                // Operator precedence makes this (colorA * mask + 255) >> 8, the same rounding as
                // the source overload, applied before halving.
                srcA = (byte)(colorA * mask[maskOffset + i] + 255 >> 8);

                srcA = (byte)(srcA >> 1);

                if (srcA != 0)
                {
                    if (srcA == 255)
                    {
                        destination[destinationOffset + i] = color;

                        continue;
                    }

                    //Fetch the original alpha, red, green, blue.
                    dstA = (Byte)(destination[destinationOffset + i] >> 24);

                    dstR = (Byte)(destination[destinationOffset + i] >> 16);

                    dstG = (Byte)(destination[destinationOffset + i] >> 8);

                    dstB = (Byte)(destination[destinationOffset + i]);

                    //Perform alpha blending calculation.
                    Double alpha = srcA / 255.0;

                    if (dstA != 255)
                    {
                        Double combinedAlpha = dstA / 255.0;

                        combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                        dstA = (Byte)(combinedAlpha * 255.0);

                        alpha /= combinedAlpha;
                    }

                    Double inverseAlpha = 1 - alpha;

                    dstB = (Byte)((dstB * inverseAlpha) + (colorB * alpha));
                    dstG = (Byte)((dstG * inverseAlpha) + (colorG * alpha));
                    dstR = (Byte)((dstR * inverseAlpha) + (colorR * alpha));

                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }

        /// <summary>
        /// Handles RGBA bytes, four per pixel with red first, with offsets counted in bytes. A zero
        /// mask is skipped up front, and the mask is applied later in floating point.
        /// </summary>
        internal override void PrintForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstR;
                byte dstG;
                byte dstB;
                byte dstA;
                byte srcR;
                byte srcG;
                byte srcB;
                byte srcA;
                double alpha;
                double inverseAlpha;
                double combinedAlpha;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcA = source[sourceOffset + (i << 2) + 3];

                    // The compound shift halves srcA in place and tests the halved value, so a
                    // source alpha of 1 already counts as transparent.
                    if ((srcA >>= 1) == 0)
                    {
                        continue;
                    }

                    srcR = source[sourceOffset + (i << 2)];
                    srcG = source[sourceOffset + (i << 2) + 1];
                    srcB = source[sourceOffset + (i << 2) + 2];

                    dstR = destination[destinationOffset + (i << 2)];
                    dstG = destination[destinationOffset + (i << 2) + 1];
                    dstB = destination[destinationOffset + (i << 2) + 2];
                    dstA = destination[destinationOffset + (i << 2) + 3];

                    // Forms the integer product first, then divides twice by 255.0: mask 255 and
                    // halved alpha 127 give 32385 / 65025 ≈ 0.498.
                    alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;

                    if (dstA != 255)
                    {
                        combinedAlpha = dstA / 255.0;
                        combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                        dstA = (byte)(combinedAlpha * 255.0);

                        alpha = alpha / combinedAlpha;
                    }

                    inverseAlpha = 1.0 - alpha;

                    dstB = (byte)(dstB * inverseAlpha + srcB * alpha);
                    dstG = (byte)(dstG * inverseAlpha + srcG * alpha);
                    dstR = (byte)(dstR * inverseAlpha + srcR * alpha);


                    // All four bytes are rewritten, including alpha.
                    destination[destinationOffset + (i << 2)] = dstR;
                    destination[destinationOffset + (i << 2) + 1] = dstG;
                    destination[destinationOffset + (i << 2) + 2] = dstB;
                    destination[destinationOffset + (i << 2) + 3] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends a solid ARGB color into RGBA bytes. Alpha is halved first and then scaled by the
        /// mask with integer rounding, whereas the source overload scales in floating point.
        /// </summary>
        internal override void PrintForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte dstA;
            Byte dstR;
            Byte dstG;
            Byte dstB;

            //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
            Byte colorR = (Byte)(color >> 16);
            Byte colorG = (Byte)(color >> 8);
            Byte colorB = (Byte)color;

            Byte srcA;

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                srcA = (Byte)(color >> 24);

                srcA = (byte)(srcA >> 1);

                if (srcA == 0)
                {
                    continue;
                }

                // Halved alpha 127 with mask 128 gives (16256 + 255) >> 8 = 64. Any nonzero
                // product stays at least 1, so the weight below is never zero.
                srcA = (byte)((srcA * mask[maskOffset + i]) + 255 >> 8);

                if (srcA == 255)
                {
                    destination[destinationOffset + (i << 2)] = colorR;
                    destination[destinationOffset + (i << 2) + 1] = colorG;
                    destination[destinationOffset + (i << 2) + 2] = colorB;
                    destination[destinationOffset + (i << 2) + 3] = srcA;

                    continue;
                }

                //Fetch the original alpha, red, green, blue.
                dstR = destination[destinationOffset + (i << 2)];
                dstG = destination[destinationOffset + (i << 2) + 1];
                dstB = destination[destinationOffset + (i << 2) + 2];
                dstA = destination[destinationOffset + (i << 2) + 3];

                //Perform alpha blending calculation.
                Double alpha = srcA / 255.0;

                if (dstA != 255)
                {
                    Double combinedAlpha = dstA / 255.0;

                    combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                    dstA = (Byte)(combinedAlpha * 255.0);

                    alpha /= combinedAlpha;
                }

                Double inverseAlpha = 1 - alpha;

                dstB = (Byte)((dstB * inverseAlpha) + (colorB * alpha));
                dstG = (Byte)((dstG * inverseAlpha) + (colorG * alpha));
                dstR = (Byte)((dstR * inverseAlpha) + (colorR * alpha));

                destination[destinationOffset + (i << 2)] = dstR;
                destination[destinationOffset + (i << 2) + 1] = dstG;
                destination[destinationOffset + (i << 2) + 2] = dstB;
                destination[destinationOffset + (i << 2) + 3] = dstA;
            }
        }

        /// <summary>
        /// Blends a gray-alpha source (two bytes per pixel, gray first) onto one-byte gray pixels
        /// without alpha, so the plain mix is used with no coverage step.
        /// </summary>
        internal override void ShowStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte srcGray;
                byte srcA;
                byte dstGray;
                double alpha;
                double inverseAlpha;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcA = source[sourceOffset + (i << 1) + 1];

                    if ((srcA >>= 1) == 0)
                    {
                        continue;
                    }

                    srcGray = source[sourceOffset + (i << 1)];
                    dstGray = destination[destinationOffset + i];

                    // Uses the same floating-point mask scaling as the RGBA overload, so the
                    // weight is at most 127 / 255.
                    alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;

                    inverseAlpha = 1.0 - alpha;

                    dstGray = (byte)(dstGray * inverseAlpha + srcGray * alpha);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// The color packs alpha in bits 8 to 15 and gray in the low byte. Alpha is halved once,
        /// before the loop, because it is the same for every pixel.
        /// </summary>
        internal override void ShowStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte dstGray;

            //Color model is (alpha << 8) + gray.
            Byte srcA = (Byte)(color >> 8);
            Byte colorGray = (Byte)color;

            srcA = (byte)(srcA >> 1);

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // srcA is fixed for the whole call, so a color alpha of 0 or 1 leaves every pixel
                // untouched.
                if (srcA == 0)
                {
                    continue;
                }

                dstGray = destination[destinationOffset + i];

                // Example with mask 128 and halved alpha 127: the weight is 16256 / 65025 ≈
                // 0.249996, so gray 200 over 0 gives 49.999, truncated to 49.
                Double alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                Double inverseAlpha = 1 - alpha;

                dstGray = (Byte)((dstGray * inverseAlpha) + (colorGray * alpha));

                destination[destinationOffset + i] = dstGray;
            }
        }

        /// <summary>
        /// Blends a gray-alpha source onto gray-alpha pixels, two bytes per pixel on both sides,
        /// applying the RGBA overload's coverage step to the single gray channel.
        /// </summary>
        internal override void ConnectPath(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstGray;
                byte dstA;
                byte srcA;
                byte srcGray;
                double alpha;
                double inverseAlpha;
                double combinedAlpha;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcA = source[sourceOffset + (i << 1) + 1];

                    if ((srcA >>= 1) == 0)
                    {
                        continue;
                    }

                    srcGray = source[sourceOffset + (i << 1)];
                    dstGray = destination[destinationOffset + (i << 1)];
                    dstA = destination[destinationOffset + (i << 1) + 1];

                    alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;

                    if (dstA != 255)
                    {
                        combinedAlpha = dstA / 255.0;
                        combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                        dstA = (byte)(combinedAlpha * 255.0);

                        alpha = alpha / combinedAlpha;
                    }

                    inverseAlpha = 1.0 - alpha;

                    dstGray = (byte)(dstGray * inverseAlpha + srcGray * alpha);


                    // Writes gray and then alpha, in the order they were read.
                    destination[destinationOffset + (i << 1)] = dstGray;
                    destination[destinationOffset + (i << 1) + 1] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends a solid color packed as (alpha &lt;&lt; 8) + gray onto gray-alpha pixels. The
        /// halved alpha is computed once, and the mask is applied per pixel in floating point.
        /// </summary>
        internal override void ConnectPath(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte dstGray;
            Byte dstA;

            //Color model is (alpha << 8) + gray.
            Byte srcA = (Byte)(color >> 8);
            Byte colorGray = (Byte)color;

            srcA = (byte)(srcA >> 1);

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                if (srcA == 0)
                {
                    continue;
                }

                //Fetch the original gray and alpha.
                dstGray = destination[destinationOffset + (i << 1)];
                dstA = destination[destinationOffset + (i << 1) + 1];

                Double alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;

                // A transparent destination pixel (dstA 0) takes the color's gray and an alpha
                // near the masked half alpha.
                if (dstA != 255)
                {
                    Double combinedAlpha = dstA / 255d;

                    combinedAlpha = combinedAlpha + alpha - (combinedAlpha * alpha);

                    dstA = (Byte)(combinedAlpha * 255.0);

                    alpha /= combinedAlpha;
                }

                Double inverseAlpha = 1 - alpha;

                dstGray = (Byte)((dstGray * inverseAlpha) + (colorGray * alpha));

                destination[destinationOffset + (i << 1)] = dstGray;
                destination[destinationOffset + (i << 1) + 1] = dstA;
            }
        }

        /// <summary>
        /// Blends an RGBA source (stride 4) onto RGB pixels (stride 3) that have no alpha, so only
        /// the plain mix applies.
        /// </summary>
        internal override void SortImage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstR;
                byte dstG;
                byte dstB;
                byte srcA;
                byte srcR;
                byte srcG;
                byte srcB;
                double alpha;
                double inverseAlpha;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcA = source[sourceOffset + (i << 2) + 3];

                    if ((srcA >>= 1) == 0)
                    {
                        continue;
                    }

                    srcR = source[sourceOffset + (i << 2)];
                    srcG = source[sourceOffset + (i << 2) + 1];
                    srcB = source[sourceOffset + (i << 2) + 2];

                    dstR = destination[destinationOffset + 3 * i];
                    dstG = destination[destinationOffset + 3 * i + 1];
                    dstB = destination[destinationOffset + 3 * i + 2];

                    alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                    inverseAlpha = 1.0 - alpha;

                    dstB = (byte)(dstB * inverseAlpha + srcB * alpha);
                    dstG = (byte)(dstG * inverseAlpha + srcG * alpha);
                    dstR = (byte)(dstR * inverseAlpha + srcR * alpha);


                    // Only red, green and blue are written back.
                    destination[destinationOffset + 3 * i] = dstR;
                    destination[destinationOffset + 3 * i + 1] = dstG;
                    destination[destinationOffset + 3 * i + 2] = dstB;
                }
            }
        }

        /// <summary>
        /// Blends a solid ARGB color onto RGB bytes. The color's alpha is halved once, before the
        /// loop, and red, green and blue come from the low three bytes of the packed int.
        /// </summary>
        internal override void SortImage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            Byte dstR;
            Byte dstG;
            Byte dstB;

            //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
            Byte srcA = (Byte)(color >> 24);
            Byte colorR = (Byte)(color >> 16);
            Byte colorG = (Byte)(color >> 8);
            Byte colorB = (Byte)color;

            srcA = (byte)(srcA >> 1);

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                // srcA is fixed for the call, so a color alpha below 2 skips every pixel.
                if (srcA == 0)
                {
                    continue;
                }

                //Fetch the original red, green, blue.
                dstR = destination[destinationOffset + 3 * i];
                dstG = destination[destinationOffset + 3 * i + 1];
                dstB = destination[destinationOffset + 3 * i + 2];

                Double alpha = mask[maskOffset + i] * srcA / 255.0 / 255.0;
                Double inverseAlpha = 1 - alpha;

                // The old channel keeps the 1 - alpha share. At the largest weight of about 0.498,
                // destination 255 under source 0 becomes 128.
                dstB = (Byte)((dstB * inverseAlpha) + (colorB * alpha));
                dstG = (Byte)((dstG * inverseAlpha) + (colorG * alpha));
                dstR = (Byte)((dstR * inverseAlpha) + (colorR * alpha));

                destination[destinationOffset + 3 * i] = dstR;
                destination[destinationOffset + 3 * i + 1] = dstG;
                destination[destinationOffset + 3 * i + 2] = dstB;
            }
        }
    }
}
