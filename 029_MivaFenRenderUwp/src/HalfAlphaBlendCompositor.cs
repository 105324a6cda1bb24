/*
 * Blends a source into a destination span at half the source's opacity, one pixel at a time, under
 * a per-pixel coverage mask. The source is either a pixel span or one solid color. Each overload
 * handles one pixel format: packed ARGB ints, RGBA bytes, gray bytes, gray/alpha byte pairs or RGB
 * bytes. The source alpha is halved and combined with the mask into a weight of at most 127/255,
 * and the destination color is linearly mixed toward the source color by that weight. Where the
 * destination has alpha, the new alpha is the union of both coverages and the weight is rescaled
 * to it. Formats without destination alpha are mixed as if opaque, and pixels whose mask or halved
 * alpha is zero are left as they were.
 */
namespace MivaFen.Render.Uwp
{
    
    /// <summary>
    /// Overrides of BlendCompositor's per-format blend hooks; it keeps no fields, so each call
    /// depends only on its arguments.
    /// </summary>
    internal class HalfAlphaBlendCompositor : BlendCompositor
    {
        
        public HalfAlphaBlendCompositor()
        {
        }
        
        /// <summary>
        /// Blends count packed ARGB source ints into packed ARGB destination ints, with alpha in
        /// bits 24–31, red in 16–23, green in 8–15 and blue in 0–7; pixel i reads
        /// source[sourceOffset + i] and mask[maskOffset + i] and writes
        /// destination[destinationOffset + i].
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                // Scales the source alpha by the mask with (a * m + 255) >> 8, which approximates
                // a * m / 255: a = 255 and m = 128 give (32640 + 255) >> 8 = 128, and m = 0 gives
                // 0, so a masked-out pixel is skipped below.
                srcAlpha = (byte)((source[sourceOffset + i] >> 24 & 255) * mask[maskOffset + i] + 255 >> 8);
                // Halving makes this a half-strength blend; integer division turns 255 into 127
                // and 1 into 0, so a faintly covered pixel drops out at the next test.
                srcAlpha /= 2;
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        destination[destinationOffset + i] = source[sourceOffset + i];
                    }
                    else
                    {
                        srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                        srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                        srcBlue = (byte)(source[sourceOffset + i] & 255);
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        // Source weight in 0..1; with an opaque destination it is used as is, at
                        // most 127/255, about 0.498.
                        srcWeight = srcAlpha / 255d;
                        // For a translucent destination the combined coverage is ad + w - ad * w,
                        // and the source weight is divided by it so each color counts in
                        // proportion to what it adds; a destination alpha of 0 gives resultAlpha =
                        // w, a weight of 1, and the pixel takes the source color with alpha about
                        // w * 255.
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        // The two weights sum to 1, so each mixed channel stays within 0..255.
                        destWeight = 1d - srcWeight;
                        // The byte casts truncate: source blue 200 at weight 127/255 over
                        // destination blue 0 gives 99.6, stored as 99.
                        destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
                        // Repacks the four bytes into ARGB by shifting and adding; each value sits
                        // in its own 8-bit field, so the additions never carry between channels.
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same blend as the span overload, with one ARGB color as the source; its channels are
        /// unpacked once before the loop and only its alpha is re-masked per pixel.
        /// </summary>
        internal override void BlendRgba(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue;
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte srcAlpha;
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                // Mask first, then halve, as in the span overload, so color alpha 255 under mask
                // 255 ends at 127.
                srcAlpha = (byte)(colorAlpha * mask[maskOffset + i] + 255 >> 8);
                srcAlpha /= 2;
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        destination[destinationOffset + i] = color;
                    }
                    else
                    {
                        destAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        destRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        destGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        destBlue = (byte)(destination[destinationOffset + i] & 255);
                        srcWeight = srcAlpha / 255d;
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        destWeight = 1d - srcWeight;
                        destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + colorRed * srcWeight);
                        destination[destinationOffset + i] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                    }
                }
            }
        }
        
        /// <summary>
        /// Byte layout: source and destination hold four bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + 4 * i, while the mask still has one byte per pixel.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                // A zero mask skips the pixel before any channel is read.
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];
                        destRed = destination[destinationOffset + 4 * i];
                        destGreen = destination[destinationOffset + 4 * i + 1];
                        destBlue = destination[destinationOffset + 4 * i + 2];
                        destAlpha = destination[destinationOffset + 4 * i + 3];
                        // Mask and halved alpha are combined in floating point here instead of by
                        // shifting: mask 128 with source alpha 255, halved to 127, gives 128 * 127
                        // / 65025, about 0.25.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        destWeight = 1d - srcWeight;
                        destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
                        destination[destinationOffset + 4 * i] = destRed;
                        destination[destinationOffset + 4 * i + 1] = destGreen;
                        destination[destinationOffset + 4 * i + 2] = destBlue;
                        destination[destinationOffset + 4 * i + 3] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends one color into RGBA bytes; the color still arrives as a packed ARGB int, with its
        /// red, green and blue unpacked once before the loop.
        /// </summary>
        internal override void BlendRgba(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha;
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Unlike the int overloads, this one halves the color alpha before the mask is
                    // applied, so the zero test below depends only on the color: color alpha 1
                    // halves to 0 and nothing is drawn.
                    srcAlpha = (byte)(color >> 24 & 255);
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        // Applies the mask by shift: halved alpha 127 under mask 255 gives (32385
                        // + 255) >> 8 = 127, and under mask 128 gives (16256 + 255) >> 8 = 64.
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                        if (srcAlpha == 255)
                        {
                            destination[destinationOffset + 4 * i] = colorRed;
                            destination[destinationOffset + 4 * i + 1] = colorGreen;
                            destination[destinationOffset + 4 * i + 2] = colorBlue;
                            destination[destinationOffset + 4 * i + 3] = srcAlpha;
                        }
                        else
                        {
                            destRed = destination[destinationOffset + 4 * i];
                            destGreen = destination[destinationOffset + 4 * i + 1];
                            destBlue = destination[destinationOffset + 4 * i + 2];
                            destAlpha = destination[destinationOffset + 4 * i + 3];
                            // Weight from the masked alpha, followed by the same coverage union
                            // and rescaling as the other RGBA overloads.
                            srcWeight = srcAlpha / 255d;
                            if (destAlpha != 255)
                            {
                                resultAlpha = destAlpha / 255d;
                                resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                                destAlpha = (byte)(resultAlpha * 255d);
                                srcWeight /= resultAlpha;
                            }
                            destWeight = 1d - srcWeight;
                            destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
                            destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
                            destRed = (byte)(destRed * destWeight + colorRed * srcWeight);
                            destination[destinationOffset + 4 * i] = destRed;
                            destination[destinationOffset + 4 * i + 1] = destGreen;
                            destination[destinationOffset + 4 * i + 2] = destBlue;
                            destination[destinationOffset + 4 * i + 3] = destAlpha;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gray destination with one byte per pixel and no alpha, blended from a source of
        /// gray/alpha byte pairs (gray at 2 * i, alpha at 2 * i + 1); the destination is treated as
        /// opaque, so only a linear mix is done.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destGray, srcAlpha, srcGray;
            double srcWeight, destWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        destGray = destination[destinationOffset + i];
                        // Example: mask 255 with source alpha 200, halved to 100, gives weight
                        // 100/255, about 0.392; destination gray 50 and source gray 250 give 30.4
                        // + 98.0 = 128.4, stored as 128.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }
        
        /// <summary>
        /// For gray formats the color int carries alpha in bits 8–15 and gray in bits 0–7.
        /// </summary>
        internal override void BlendGray(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destGray;
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte colorGray = (byte)(color & 255);
            double srcWeight, destWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The halved color alpha is the same for every pixel; only the mask changes
                    // the weight from one pixel to the next.
                    byte srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + i];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
                        destination[destinationOffset + i] = destGray;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gray/alpha pairs in both source and destination, two bytes per pixel; the destination
        /// alpha is blended along with the gray.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destAlpha, destGray, srcAlpha, srcGray;
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        // Same coverage union as the RGBA overloads: destination alpha 128 with
                        // weight 0.25 gives 0.502 + 0.25 - 0.125, about 0.627, stored as alpha
                        // 159, and the gray weight becomes 0.25 / 0.627, about 0.40.
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
                        destination[destinationOffset + 2 * i] = destGray;
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// One gray/alpha color, with alpha in bits 8–15 and gray in bits 0–7, blended into
        /// gray/alpha pairs with the destination alpha updated.
        /// </summary>
        internal override void BlendGrayAlpha(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destGray;
            byte colorAlpha = (byte)(color >> 8 & 255);
            byte colorGray = (byte)(color & 255);
            double srcWeight, destWeight, resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        destGray = destination[destinationOffset + 2 * i];
                        destAlpha = destination[destinationOffset + 2 * i + 1];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
                        destination[destinationOffset + 2 * i] = destGray;
                        destination[destinationOffset + 2 * i + 1] = destAlpha;
                    }
                }
            }
        }
        
        /// <summary>
        /// Source of RGBA bytes (four per pixel) into an RGB destination of three bytes per pixel
        /// with no alpha, so the destination is treated as opaque and the mix is linear.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            double srcWeight, destWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        // Weight combines mask and halved alpha as in the RGBA byte overload;
                        // there is no destination alpha to rescale by.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }
        
        /// <summary>
        /// One ARGB color into RGB bytes; only the color's halved alpha and the per-pixel mask set
        /// the weight.
        /// </summary>
        internal override void BlendRgb(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destRed, destGreen, destBlue;
            byte colorAlpha = (byte)(color >> 24 & 255);
            byte colorRed = (byte)(color >> 16 & 255);
            byte colorGreen = (byte)(color >> 8 & 255);
            byte colorBlue = (byte)(color & 255);
            double srcWeight, destWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    byte srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        destRed = destination[destinationOffset + 3 * i];
                        destGreen = destination[destinationOffset + 3 * i + 1];
                        destBlue = destination[destinationOffset + 3 * i + 2];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + colorRed * srcWeight);
                        destination[destinationOffset + 3 * i] = destRed;
                        destination[destinationOffset + 3 * i + 1] = destGreen;
                        destination[destinationOffset + 3 * i + 2] = destBlue;
                    }
                }
            }
        }
    }
}
