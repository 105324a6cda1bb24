/*
 * Composites a run of count pixels into a scanline buffer, weighting each pixel by one coverage
 * byte from mask. The source is either a second pixel buffer or one packed color. FileScope
 * declares ten virtual overloads, and ControlFactory overrides all ten with a normal alpha blend
 * of source over destination. The method name picks the destination layout: BatchBuildLine for
 * packed 32-bit ARGB ints or 4-byte RGBA, NavigateProcess for 1-byte gray, DisconnectForm for
 * 2-byte gray plus alpha, and ResolveServer for 3-byte RGB. Calls share no state; each reads
 * source and mask and rewrites only the destination pixels in its range.
 */
using System;
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Channels are treated as not premultiplied by alpha. Each color channel moves toward the
    /// source by a weight built from source alpha times coverage. Where the destination has an
    /// alpha channel, that alpha grows as a + b − a·b and the weight is rescaled by the new alpha.
    /// </summary>
    internal class ControlFactory : FileScope
    {
        #region Public Methods and Operators
        public ControlFactory()
        {
        }
        #endregion Public Methods and Operators
        #region Internal Methods and Operators
        /// <summary>
        /// Both buffers hold packed ARGB ints, with alpha in the top byte and blue in the lowest.
        /// Coverage is folded into source alpha with integer math first. A zero result skips the
        /// pixel, a full 255 copies the source int unchanged, and only partial alphas take the
        /// floating-point blend.
        /// </summary>
        internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                // count is a number of pixels, not bytes. Each array must hold its offset plus
                // count times its pixel stride, or the indexing throws IndexOutOfRangeException.
                for (; index < count; index++)
                {
                    // (alpha * mask + 255) >> 8 approximates alpha·mask/255, since the shift binds
                    // looser than the addition. For mask 255 it returns alpha exactly for every
                    // alpha from 0 to 255. For alpha 255 and mask 128 it gives (32640 + 255) >> 8
                    // = 128, and mask 0 always gives 0.
                    srcAlpha = (byte)(((source[sourceOffset + index] >> 24) & 255) * mask[maskOffset + index] + 255 >> 8);
                    if (srcAlpha != 0)
                    {
                        // The scaled alpha never exceeds the source alpha, and mask 254 already
                        // drops 255 to 254. So 255 here means an opaque source under full
                        // coverage, and storing the source pixel as is matches the blend.
                        if (srcAlpha == 255)
                        {
                            destination[destinationOffset + index] = source[sourceOffset + index];
                        }
                        else
                        {
                            srcRed = (byte)((source[sourceOffset + index] >> 16) & 255);
                            srcGreen = (byte)((source[sourceOffset + index] >> 8) & 255);
                            srcBlue = (byte)((source[sourceOffset + index] >> 0) & 255);
                            // Destination channels are read only for partial alphas, because the
                            // skip and copy cases do not depend on them.
                            destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
                            destRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
                            destGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
                            destBlue = (byte)((destination[destinationOffset + index] >> 0) & 255);
                            // With an opaque destination the weight is used directly. For example,
                            // alpha 128 gives about 0.502, so red 0 under source red 200 becomes
                            // (byte)(200 × 0.502) = 100.
                            srcWeight = srcAlpha / 255d;
                            // For a translucent destination the new alpha is da + sa − da·sa, and
                            // dividing the weight by it gives the source's share of the combined
                            // coverage. That alpha is at least the weight, which is above zero
                            // here, so the divisor is never zero. Over a fully transparent
                            // destination the weight becomes exactly 1: the source color is taken
                            // whole, and alpha ends close to the source alpha.
                            if (destAlpha != 255)
                            {
                                resultAlpha = destAlpha / 255d;
                                resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                                destAlpha = (byte)(resultAlpha * 255d);
                                srcWeight /= resultAlpha;
                            }
                            // The rescaled source weight stays at most 1 and the two weights sum
                            // to 1, so each mixed channel stays within 0..255 before the cast.
                            destWeight = 1d - srcWeight;
                            // The byte casts truncate rather than round, so a channel can end one
                            // below the exact mix.
                            destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
                            destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
                            destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
                            // Repacks the channels into the same ARGB layout they were read from.
                            destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same blend, with one packed ARGB color for every pixel. Its channels are unpacked once
        /// before the loop, so only the coverage varies per pixel.
        /// </summary>
        internal override void BatchBuildLine(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue;
            byte colorAlpha = (byte)((color >> 24) & 255);
            byte srcAlpha;
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)((color >> 0) & 255);
            {
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                for (; index < count; index++)
                {
                    // The effective alpha can never exceed the color's alpha. The 255 fast path
                    // below is therefore reached only for an opaque color under full coverage,
                    // where storing color unchanged is exact.
                    srcAlpha = (byte)(colorAlpha * mask[maskOffset + index] + 255 >> 8);
                    if (srcAlpha != 0)
                    {
                        if (srcAlpha == 255)
                        {
                            destination[destinationOffset + index] = color;
                        }
                        else
                        {
                            destAlpha = (byte)((destination[destinationOffset + index] >> 24) & 255);
                            destRed = (byte)((destination[destinationOffset + index] >> 16) & 255);
                            destGreen = (byte)((destination[destinationOffset + index] >> 8) & 255);
                            destBlue = (byte)((destination[destinationOffset + index] >> 0) & 255);
                            srcWeight = srcAlpha / 255d;
                            // Same coverage normalization as the per-pixel source overload: the
                            // translucent destination's alpha grows and the weight is divided by
                            // it.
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
                            destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Byte buffers with 4 bytes per pixel in R, G, B, A order, so pixel i starts at offset +
        /// 4·i in both arrays. Unlike the int overloads there is no opaque fast path: every
        /// covered, non-transparent pixel goes through the double blend.
        /// </summary>
        internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                for (; index < count; index++)
                {
                    // Pixels with zero coverage, or with zero source alpha, are left untouched.
                    if (mask[maskOffset + index] != 0)
                    {
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        if (srcAlpha != 0)
                        {
                            srcRed = source[sourceOffset + 4 * index + 0];
                            srcGreen = source[sourceOffset + 4 * index + 1];
                            srcBlue = source[sourceOffset + 4 * index + 2];
                            destRed = destination[destinationOffset + 4 * index + 0];
                            destGreen = destination[destinationOffset + 4 * index + 1];
                            destBlue = destination[destinationOffset + 4 * index + 2];
                            destAlpha = destination[destinationOffset + 4 * index + 3];
                            // Coverage and alpha are combined in double without first rounding to
                            // a byte. Mask 128 and alpha 255 give 32640 / 65025 ≈ 0.502. The int
                            // product is at most 65025, so it cannot overflow.
                            srcWeight = mask[maskOffset + index] * srcAlpha / 255d / 255d;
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
                            // Written back in the same R, G, B, A order the channels were read.
                            destination[destinationOffset + 4 * index + 0] = destRed;
                            destination[destinationOffset + 4 * index + 1] = destGreen;
                            destination[destinationOffset + 4 * index + 2] = destBlue;
                            destination[destinationOffset + 4 * index + 3] = destAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a packed ARGB color into the 4-byte R, G, B, A layout, so the color's channels
        /// are reordered on the way in.
        /// </summary>
        internal override void BatchBuildLine(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destRed, destGreen, destBlue, srcAlpha;
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)((color >> 0) & 255);
            {
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        // The color's alpha is extracted again for each pixel because srcAlpha is
                        // overwritten by the coverage-scaled value below.
                        srcAlpha = (byte)((color >> 24) & 255);
                        if (srcAlpha != 0)
                        {
                            srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
                            if (srcAlpha == 255)
                            {
                                // Full coverage of an opaque color: the channels are copied, and
                                // the stored alpha is 255.
                                destination[destinationOffset + 4 * index + 0] = colorRed;
                                destination[destinationOffset + 4 * index + 1] = colorGreen;
                                destination[destinationOffset + 4 * index + 2] = colorBlue;
                                destination[destinationOffset + 4 * index + 3] = srcAlpha;
                            }
                            else
                            {
                                destRed = destination[destinationOffset + 4 * index + 0];
                                destGreen = destination[destinationOffset + 4 * index + 1];
                                destBlue = destination[destinationOffset + 4 * index + 2];
                                destAlpha = destination[destinationOffset + 4 * index + 3];
                                srcWeight = srcAlpha / 255d;
                                // Same normalization as the other overloads: a translucent
                                // destination raises its alpha, and the source weight is rescaled
                                // by the new value.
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
                                destination[destinationOffset + 4 * index + 0] = destRed;
                                destination[destinationOffset + 4 * index + 1] = destGreen;
                                destination[destinationOffset + 4 * index + 2] = destBlue;
                                destination[destinationOffset + 4 * index + 3] = destAlpha;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gray-plus-alpha source (2 bytes per pixel, gray then alpha) onto a 1-byte gray
        /// destination with no alpha of its own. Each gray moves toward the source gray by mask ×
        /// alpha / 65025.
        /// </summary>
        internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destGray, srcAlpha, srcGray;
                double srcWeight, destWeight;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (srcAlpha != 0)
                        {
                            srcGray = source[sourceOffset + 2 * index + 0];
                            // The destination index uses stride 1, while the source uses stride 2.
                            destGray = destination[destinationOffset + index];
                            srcWeight = mask[maskOffset + index] * srcAlpha / 255d / 255d;
                            destWeight = 1d - srcWeight;
                            // Without a destination alpha there is no rescaling. For example,
                            // weight 0.5 mixes destination gray 100 and source gray 200 into 150.
                            destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
                            destination[destinationOffset + index] = destGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The color is packed with gray in the low byte and alpha in the next byte; the upper 16
        /// bits are ignored.
        /// </summary>
        internal override void NavigateProcess(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destGray;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte colorGray = (byte)((color >> 0) & 255);
            {
                double srcWeight, destWeight;
                int index = 0;
                for (; index < count; index++)
                {
                    // Zero coverage or a fully transparent color leaves the pixel as it was.
                    if (mask[maskOffset + index] != 0 && colorAlpha != 0)
                    {
                        destGray = destination[destinationOffset + index];
                        // Mask 255 with alpha 255 gives weight 1, which replaces the gray
                        // outright.
                        srcWeight = mask[maskOffset + index] * colorAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
                        destination[destinationOffset + index] = destGray;
                    }
                }
            }
        }
        /// <summary>
        /// Both buffers are gray plus alpha, 2 bytes per pixel. Destination alpha accumulates by
        /// the same a + b − a·b rule, and the gray weight is rescaled by the new alpha.
        /// </summary>
        internal override void DisconnectForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destAlpha, destGray, srcAlpha, srcGray;
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcAlpha = source[sourceOffset + 2 * index + 1];
                        if (srcAlpha != 0)
                        {
                            srcGray = source[sourceOffset + 2 * index + 0];
                            destGray = destination[destinationOffset + 2 * index + 0];
                            destAlpha = destination[destinationOffset + 2 * index + 1];
                            srcWeight = mask[maskOffset + index] * srcAlpha / 255d / 255d;
                            // An opaque destination stays opaque and uses the weight directly.
                            // Otherwise the new alpha is at least the positive weight, so the
                            // divisor is never zero.
                            if (destAlpha != 255)
                            {
                                resultAlpha = destAlpha / 255d;
                                resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                                destAlpha = (byte)(resultAlpha * 255d);
                                srcWeight /= resultAlpha;
                            }
                            destWeight = 1d - srcWeight;
                            destGray = (byte)(destGray * destWeight + srcGray * srcWeight);
                            destination[destinationOffset + 2 * index + 0] = destGray;
                            destination[destinationOffset + 2 * index + 1] = destAlpha;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Color variant for the 2-byte gray-plus-alpha layout, using the same gray and alpha
        /// packing as the color overload of NavigateProcess.
        /// </summary>
        internal override void DisconnectForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destAlpha, destGray;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte colorGray = (byte)((color >> 0) & 255);
            {
                double srcWeight, destWeight, resultAlpha;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0 && colorAlpha != 0)
                    {
                        destGray = destination[destinationOffset + 2 * index + 0];
                        destAlpha = destination[destinationOffset + 2 * index + 1];
                        // Example: mask 255 and color alpha 128 over destination alpha 0 give
                        // weight about 0.502 and a new alpha about 128. After the division the
                        // weight is 1, so the gray becomes the color's gray.
                        srcWeight = mask[maskOffset + index] * colorAlpha / 255d / 255d;
                        if (destAlpha != 255)
                        {
                            resultAlpha = destAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            destAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        destWeight = 1d - srcWeight;
                        destGray = (byte)(destGray * destWeight + colorGray * srcWeight);
                        destination[destinationOffset + 2 * index + 0] = destGray;
                        destination[destinationOffset + 2 * index + 1] = destAlpha;
                    }
                }
            }
        }
        /// <summary>
        /// RGBA source (4 bytes per pixel) onto a 3-byte RGB destination with no alpha. The
        /// source's alpha only sets the mixing weight and is not stored.
        /// </summary>
        internal override void ResolveServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destRed, destGreen, destBlue, srcAlpha, srcRed, srcGreen, srcBlue;
                double srcWeight, destWeight;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        srcAlpha = source[sourceOffset + 4 * index + 3];
                        if (srcAlpha != 0)
                        {
                            srcRed = source[sourceOffset + 4 * index + 0];
                            srcGreen = source[sourceOffset + 4 * index + 1];
                            srcBlue = source[sourceOffset + 4 * index + 2];
                            // Destination pixels are 3 bytes apart, while source pixels are 4
                            // bytes apart.
                            destRed = destination[destinationOffset + 3 * index + 0];
                            destGreen = destination[destinationOffset + 3 * index + 1];
                            destBlue = destination[destinationOffset + 3 * index + 2];
                            srcWeight = mask[maskOffset + index] * srcAlpha / 255d / 255d;
                            // No rescaling step, because the destination carries no alpha to
                            // combine with.
                            destWeight = 1d - srcWeight;
                            destBlue = (byte)(destBlue * destWeight + srcBlue * srcWeight);
                            destGreen = (byte)(destGreen * destWeight + srcGreen * srcWeight);
                            destRed = (byte)(destRed * destWeight + srcRed * srcWeight);
                            destination[destinationOffset + 3 * index + 0] = destRed;
                            destination[destinationOffset + 3 * index + 1] = destGreen;
                            destination[destinationOffset + 3 * index + 2] = destBlue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Blends a packed ARGB color into 3-byte RGB. Pixels are skipped when coverage is zero or
        /// the color is fully transparent.
        /// </summary>
        internal override void ResolveServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destRed, destGreen, destBlue;
            byte colorAlpha = (byte)((color >> 24) & 255);
            byte colorRed = (byte)((color >> 16) & 255);
            byte colorGreen = (byte)((color >> 8) & 255);
            byte colorBlue = (byte)((color >> 0) & 255);
            {
                double srcWeight, destWeight;
                int index = 0;
                for (; index < count; index++)
                {
                    if (mask[maskOffset + index] != 0 && colorAlpha != 0)
                    {
                        destRed = destination[destinationOffset + 3 * index + 0];
                        destGreen = destination[destinationOffset + 3 * index + 1];
                        destBlue = destination[destinationOffset + 3 * index + 2];
                        // Weight example: mask 64 and alpha 255 give 16320 / 65025 ≈ 0.251.
                        srcWeight = mask[maskOffset + index] * colorAlpha / 255d / 255d;
                        destWeight = 1d - srcWeight;
                        destBlue = (byte)(destBlue * destWeight + colorBlue * srcWeight);
                        destGreen = (byte)(destGreen * destWeight + colorGreen * srcWeight);
                        destRed = (byte)(destRed * destWeight + colorRed * srcWeight);
                        destination[destinationOffset + 3 * index + 0] = destRed;
                        destination[destinationOffset + 3 * index + 1] = destGreen;
                        destination[destinationOffset + 3 * index + 2] = destBlue;
                    }
                }
            }
        }
        #endregion Internal Methods and Operators
    }
    /// <summary>
    /// Base of the blenders: ten scanline entry points, keyed by destination layout and by source
    /// kind (buffer or packed color). Most of them throw NotSupportedException, so a subclass has
    /// to override each overload it is called through.
    /// </summary>
    internal class FileScope
    {
        #region Public Methods and Operators
        public FileScope()
        {
        }
        #endregion Public Methods and Operators
        #region Internal Methods and Operators
        internal virtual void BatchBuildLine(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void BatchBuildLine(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void BatchBuildLine(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void BatchBuildLine(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void NavigateProcess(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void NavigateProcess(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void DisconnectForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void DisconnectForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void ResolveServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            throw new System.NotSupportedException();
        }
        internal virtual void ResolveServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
        #endregion Internal Methods and Operators
    }
}
