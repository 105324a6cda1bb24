/*
 * Blends a span of pixels into a destination buffer through a per-pixel 0..255 coverage mask, for
 * packed ARGB ints, four-byte R, G, B, A runs, one-byte gray, two-byte gray plus alpha, and
 * three-byte R, G, B. Each layout has one override that reads colors from a parallel source span
 * and one that paints a single packed color. Each override walks count pixels from the given
 * offsets and rewrites covered destination pixels in place. Coverage and source alpha combine into
 * a weight, and each color becomes a weighted mix of old and new. Where the destination keeps
 * alpha, the result alpha is the union of both and the weight is rescaled by it.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Overrides of PartitionSet with no fields, so one instance can serve any span. In every
    /// override a mask byte of 0 or a zero source alpha leaves that destination pixel untouched. An
    /// index past an array end throws IndexOutOfRangeException partway through the span, after
    /// earlier pixels are already written, so callers must size each span for count pixels in its
    /// layout.
    /// </summary>
    internal class DockingPaneScope : PartitionSet
    {
        public DockingPaneScope() { }

        /// <summary>
        /// Source and destination hold one pixel per int, with alpha in bits 24-31 followed by red,
        /// green and blue. The mask scales source alpha to a coverage alpha. Zero skips the pixel,
        /// 255 copies the source int, and anything between blends in floating point.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            double weight;
            double inverseWeight;
            double blendedAlpha;
            int index = default(int);
            for (; index < count; ++index)
            {
                // The >> 24 sign-extends pixels whose alpha is 128 or more, so the & 0xFF is what
                // keeps alpha in 0..255. Adding 255 before >> 8 rounds the product: both at 255
                // give (65025 + 255) >> 8 = 255, a mask of 0 gives 0, and alpha 255 with mask 128
                // gives 32895 >> 8 = 128.
                sourceAlpha = (byte)((((source[sourceOffset + index] >> 24) & 0xFF) * ((int)mask[maskOffset + index]) + 0xFF) >> 8);
                if (sourceAlpha != 0x0)
                {
                    // Coverage reaches 255 only when the mask and the source alpha are both 255,
                    // so the source int can be stored unchanged with its alpha already opaque.
                    if (sourceAlpha == 0xFF)
                    {
                        destination[destinationOffset + index] = source[sourceOffset + index];
                    }
                    else
                    {
                        sourceRed = (byte)((source[sourceOffset + index] >> 0x10) & 0xFF);
                        sourceGreen = (byte)((source[sourceOffset + index] >> 8) & 0xFF);
                        sourceBlue = (byte)(source[sourceOffset + index] & 0xFF);
                        destinationAlpha = (byte)((destination[destinationOffset + index] >> 0x18) & 0xFF);
                        destinationRed = (byte)((destination[destinationOffset + index] >> 0x10) & 0xFF);
                        destinationGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
                        destinationBlue = (byte)(destination[destinationOffset + index] & 0xFF);
                        // The weight is coverage as a fraction; 128 gives about 0.502.
                        weight = sourceAlpha / (double)0xFF;
                        // An opaque destination stays opaque and keeps the plain weight. Otherwise
                        // the result alpha is a + w - a*w: destination 128 and weight 0.502 give
                        // about 0.752, stored truncated as 191. The weight then becomes 0.502 /
                        // 0.752, about 0.668, so the new color counts for its share of the
                        // combined alpha.
                        if (destinationAlpha != 0xFF)
                        {
                            blendedAlpha = destinationAlpha / (double)0xFF;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            destinationAlpha = (byte)(blendedAlpha * 0xFF);
                            // blendedAlpha is at least weight, and weight is above zero on this
                            // path, so the division never meets zero and the rescaled weight stays
                            // within 0..1. Over a fully transparent destination it becomes 1, and
                            // the source color replaces the old one.
                            weight /= blendedAlpha;
                        }
                        inverseWeight = 1.0 - weight;
                        // Each channel is a linear mix truncated to a byte; old 0, new 200 and
                        // weight 0.668 give 133.
                        destinationBlue = (byte)(destinationBlue * inverseWeight + sourceBlue * weight);
                        destinationGreen = (byte)(destinationGreen * inverseWeight + sourceGreen * weight);
                        destinationRed = (byte)(destinationRed * inverseWeight + sourceRed * weight);
                        // The fields don't overlap, so the additions act as a bitwise OR. An alpha
                        // of 128 or more sets the sign bit and yields a negative int, which the
                        // masked reads above handle.
                        destination[destinationOffset + index] = (destinationAlpha << 0x18) + (destinationRed << 0x10) + (destinationGreen << 8) + destinationBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same blend as the int-span overload, but every pixel takes the one packed
        /// ARGB color, so only coverage varies from pixel to pixel.
        /// </summary>
        internal override void ViewPage(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            // The color's alpha and channels are unpacked once before the loop because they are
            // identical for every pixel.
            byte colorAlpha = (byte)((color >> 24) & 0xFF);
            byte sourceAlpha;
            byte colorRed = (byte)((color >> 0x10) & 0xFF);
            byte colorGreen = (byte)((color >> 8) & 0xFF);
            byte colorBlue = (byte)(color & 0xFF);
            {
                double weight;
                double inverseWeight;
                double blendedAlpha;
                int index = default(int);
                for (; index < count; ++index)
                {
                    // Coverage is color alpha times mask with the same +255 rounding. A
                    // transparent color gives 0 for every pixel, and nothing is written.
                    sourceAlpha = (byte)((colorAlpha * ((int)mask[maskOffset + index]) + 0xFF) >> 8);
                    if (sourceAlpha != 0x0)
                    {
                        if (sourceAlpha == 0xFF)
                        {
                            // Full coverage means the color alpha and the mask are both 255, so
                            // the packed color itself is the finished pixel.
                            destination[destinationOffset + index] = color;
                        }
                        else
                        {
                            destinationAlpha = (byte)((destination[destinationOffset + index] >> 0x18) & 0xFF);
                            destinationRed = (byte)((destination[destinationOffset + index] >> 0x10) & 0xFF);
                            destinationGreen = (byte)((destination[destinationOffset + index] >> 8) & 0xFF);
                            destinationBlue = (byte)(destination[destinationOffset + index] & 0xFF);
                            weight = sourceAlpha / (double)0xFF;
                            if (destinationAlpha != 0xFF)
                            {
                                blendedAlpha = destinationAlpha / (double)0xFF;
                                blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                                destinationAlpha = (byte)(blendedAlpha * 0xFF);
                                weight /= blendedAlpha;
                            }
                            inverseWeight = 1.0 - weight;
                            destinationBlue = (byte)(destinationBlue * inverseWeight + colorBlue * weight);
                            destinationGreen = (byte)(destinationGreen * inverseWeight + colorGreen * weight);
                            destinationRed = (byte)(destinationRed * inverseWeight + colorRed * weight);
                            destination[destinationOffset + index] = (destinationAlpha << 0x18) + (destinationRed << 0x10) + (destinationGreen << 8) + destinationBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both spans hold four bytes per pixel in R, G, B, A order, so pixel index starts at
        /// offset + index * 4 (index &lt;&lt; 2). Unlike the int overloads there is no
        /// full-coverage copy, so every covered pixel goes through the blend.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            {
                byte destinationRed;
                byte destinationGreen;
                byte destinationBlue;
                byte destinationAlpha;
                double weight;
                double inverseWeight;
                double blendedAlpha;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        sourceAlpha = source[sourceOffset + (index << 2) + 3];
                        if (sourceAlpha != 0x0)
                        {
                            sourceRed = source[sourceOffset + (index << 2)];
                            sourceGreen = source[sourceOffset + (index << 2) + 0x1];
                            sourceBlue = source[sourceOffset + (index << 2) + 2];
                            destinationRed = destination[destinationOffset + (index << 2)];
                            destinationGreen = destination[destinationOffset + (index << 2) + 0x1];
                            destinationBlue = destination[destinationOffset + (index << 2) + 2];
                            destinationAlpha = destination[destinationOffset + (index << 2) + 3];
                            // Mask and source alpha multiply as ints (at most 65025) and divide
                            // twice by 255 in double, so coverage keeps its fraction instead of
                            // first rounding to a byte. Mask 128 with alpha 255 gives about 0.502,
                            // and mask and alpha both at 255 give a weight of exactly 1.
                            weight = mask[maskOffset + index] * sourceAlpha / (double)0xFF / (double)0xFF;
                            if (destinationAlpha != 0xFF)
                            {
                                blendedAlpha = destinationAlpha / (double)0xFF;
                                blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                                destinationAlpha = (byte)(blendedAlpha * 0xFF);
                                weight /= blendedAlpha;
                            }
                            inverseWeight = 1.0 - weight;
                            destinationBlue = (byte)(destinationBlue * inverseWeight + sourceBlue * weight);
                            destinationGreen = (byte)(destinationGreen * inverseWeight + sourceGreen * weight);
                            destinationRed = (byte)(destinationRed * inverseWeight + sourceRed * weight);
                            // Channels are written back in the same R, G, B, A byte order they
                            // were read, with the union alpha last.
                            destination[destinationOffset + (index << 2)] = destinationRed;
                            destination[destinationOffset + (index << 2) + 0x1] = destinationGreen;
                            destination[destinationOffset + (index << 2) + 2] = destinationBlue;
                            destination[destinationOffset + (index << 2) + 3] = destinationAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one packed ARGB color over a four-byte R, G, B, A span; only its red, green and
        /// blue fields are unpacked ahead of the loop.
        /// </summary>
        internal override void ViewPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte sourceAlpha;
            byte colorRed = (byte)((color >> 0x10) & 0xFF);
            byte colorGreen = (byte)((color >> 8) & 0xFF);
            byte colorBlue = (byte)(color & 0xFF);
            {
                byte destinationRed;
                byte destinationGreen;
                byte destinationBlue;
                byte destinationAlpha;
                double weight;
                double inverseWeight;
                double blendedAlpha;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        // The color's alpha is taken again for each covered pixel; if it is zero
                        // the color adds nothing and the pixel is skipped.
                        sourceAlpha = (byte)((color >> 0x18) & 0xFF);
                        if (sourceAlpha != 0x0)
                        {
                            // The alpha is scaled by the mask with the same rounding as the int
                            // overloads: alpha 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                            sourceAlpha = (byte)((sourceAlpha * mask[maskOffset + index] + 0xFF) >> 8);
                            if (sourceAlpha == 0xFF)
                            {
                                destination[destinationOffset + (index << 2)] = colorRed;
                                destination[destinationOffset + (index << 2) + 0x1] = colorGreen;
                                destination[destinationOffset + (index << 2) + 2] = colorBlue;
                                // sourceAlpha is 255 on this path, so the pixel becomes fully
                                // opaque with the color's channels.
                                destination[destinationOffset + (index << 2) + 3] = sourceAlpha;
                            }
                            else
                            {
                                destinationRed = destination[destinationOffset + (index << 2)];
                                destinationGreen = destination[destinationOffset + (index << 2) + 0x1];
                                destinationBlue = destination[destinationOffset + (index << 2) + 2];
                                destinationAlpha = destination[destinationOffset + (index << 2) + 3];
                                weight = sourceAlpha / (double)0xFF;
                                if (destinationAlpha != 0xFF)
                                {
                                    blendedAlpha = destinationAlpha / (double)0xFF;
                                    blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                                    destinationAlpha = (byte)(blendedAlpha * 0xFF);
                                    weight /= blendedAlpha;
                                }
                                inverseWeight = 1.0 - weight;
                                destinationBlue = (byte)(destinationBlue * inverseWeight + colorBlue * weight);
                                destinationGreen = (byte)(destinationGreen * inverseWeight + colorGreen * weight);
                                destinationRed = (byte)(destinationRed * inverseWeight + colorRed * weight);
                                destination[destinationOffset + (index << 2)] = destinationRed;
                                destination[destinationOffset + (index << 2) + 0x1] = destinationGreen;
                                destination[destinationOffset + (index << 2) + 2] = destinationBlue;
                                destination[destinationOffset + (index << 2) + 3] = destinationAlpha;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends into a one-byte gray destination that has no alpha of its own, from a source of
        /// two bytes per pixel, gray then alpha. The destination is treated as opaque, so only the
        /// gray value moves and no alpha is computed.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destinationGray;
                byte sourceAlpha;
                byte sourceGray;
                double weight;
                double inverseWeight;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        // Source pixel index sits at byte 2*index (gray) and 2*index+1 (alpha),
                        // while the destination steps by one byte.
                        sourceAlpha = source[sourceOffset + (index << 1) + 0x1];
                        if (sourceAlpha != 0x0)
                        {
                            sourceGray = source[sourceOffset + (index << 1)];
                            destinationGray = destination[destinationOffset + index];
                            // The weight is mask times source alpha over 255 squared. Mask 255 and
                            // alpha 51 give 0.2, and gray 100 under source gray 200 then becomes
                            // 100*0.8 + 200*0.2 = 120.
                            weight = mask[maskOffset + index] * sourceAlpha / (double)0xFF / (double)0xFF;
                            inverseWeight = 1.0 - weight;
                            destinationGray = (byte)(destinationGray * inverseWeight + sourceGray * weight);
                            destination[destinationOffset + index] = destinationGray;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one color over a one-byte gray span. The color's low byte is the gray and the
        /// next byte is its alpha; higher bits are ignored.
        /// </summary>
        internal override void UpdateDrive(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationGray;
            byte colorAlpha = (byte)((color >> 8) & 0xFF);
            byte colorGray = (byte)(color & 0xFF);
            {
                double weight;
                double inverseWeight;
                int index = default(int);
                for (; index < count; ++index)
                {
                    // A transparent color or an uncovered pixel leaves the gray as it is. The
                    // color's alpha is tested on every pixel even though it never changes.
                    if (mask[maskOffset + index] != 0x0 && colorAlpha != 0x0)
                    {
                        destinationGray = destination[destinationOffset + index];
                        weight = mask[maskOffset + index] * colorAlpha / (double)0xFF / (double)0xFF;
                        inverseWeight = 1.0 - weight;
                        destinationGray = (byte)(destinationGray * inverseWeight + colorGray * weight);
                        destination[destinationOffset + index] = destinationGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a two-byte gray-plus-alpha source into a destination of the same layout, with
        /// pixel index at offset + index * 2. Unlike the gray-only overloads it keeps the
        /// destination alpha, combines it as a union and uses it to rescale the weight.
        /// </summary>
        internal override void DetachPage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte destinationAlpha;
                byte destinationGray;
                byte sourceAlpha;
                byte sourceGray;
                double weight;
                double inverseWeight;
                double blendedAlpha;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        sourceAlpha = source[sourceOffset + (index << 1) + 0x1];
                        if (sourceAlpha != 0x0)
                        {
                            sourceGray = source[sourceOffset + (index << 1)];
                            destinationGray = destination[destinationOffset + (index << 1)];
                            destinationAlpha = destination[destinationOffset + (index << 1) + 0x1];
                            weight = mask[maskOffset + index] * sourceAlpha / (double)0xFF / (double)0xFF;
                            // An opaque destination keeps alpha 255 and the plain weight; a
                            // transparent one (alpha 0) ends with union alpha equal to the weight
                            // and takes the source gray whole.
                            if (destinationAlpha != 0xFF)
                            {
                                blendedAlpha = destinationAlpha / (double)0xFF;
                                blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                                destinationAlpha = (byte)(blendedAlpha * 0xFF);
                                weight /= blendedAlpha;
                            }
                            inverseWeight = 1.0 - weight;
                            destinationGray = (byte)(destinationGray * inverseWeight + sourceGray * weight);
                            destination[destinationOffset + (index << 1)] = destinationGray;
                            // Alpha goes to the second byte of the pixel, after the gray in the
                            // first.
                            destination[destinationOffset + (index << 1) + 0x1] = destinationAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one color, gray in the low byte and alpha in the next, into a gray-plus-alpha
        /// span using the same union-alpha blend.
        /// </summary>
        internal override void DetachPage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationAlpha;
            byte destinationGray;
            byte colorAlpha = (byte)((color >> 8) & 0xFF);
            byte colorGray = (byte)(color & 0xFF);
            {
                double weight;
                double inverseWeight;
                double blendedAlpha;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0 && colorAlpha != 0x0)
                    {
                        destinationGray = destination[destinationOffset + (index << 1)];
                        destinationAlpha = destination[destinationOffset + (index << 1) + 0x1];
                        // The weight uses the color's alpha in place of a per-pixel source alpha;
                        // mask 255 with color alpha 255 gives 1.
                        weight = mask[maskOffset + index] * colorAlpha / (double)0xFF / (double)0xFF;
                        if (destinationAlpha != 0xFF)
                        {
                            blendedAlpha = destinationAlpha / (double)0xFF;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            destinationAlpha = (byte)(blendedAlpha * 0xFF);
                            weight /= blendedAlpha;
                        }
                        inverseWeight = 1.0 - weight;
                        destinationGray = (byte)(destinationGray * inverseWeight + colorGray * weight);
                        destination[destinationOffset + (index << 1)] = destinationGray;
                        destination[destinationOffset + (index << 1) + 0x1] = destinationAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends an R, G, B, A source into a three-byte R, G, B destination that carries no alpha.
        /// The destination is treated as opaque, so only the colors mix, weighted by the source's
        /// coverage.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte sourceAlpha;
            byte sourceRed;
            byte sourceGreen;
            byte sourceBlue;
            {
                byte destinationRed;
                byte destinationGreen;
                byte destinationBlue;
                double weight;
                double inverseWeight;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0)
                    {
                        sourceAlpha = source[sourceOffset + (index << 2) + 3];
                        if (sourceAlpha != 0x0)
                        {
                            sourceRed = source[sourceOffset + (index << 2)];
                            sourceGreen = source[sourceOffset + (index << 2) + 0x1];
                            sourceBlue = source[sourceOffset + (index << 2) + 2];
                            // (index << 1) + index is index * 3, the start of a three-byte
                            // destination pixel; the source still steps by four.
                            destinationRed = destination[destinationOffset + ((index << 1) + index)];
                            destinationGreen = destination[destinationOffset + ((index << 1) + index) + 0x1];
                            destinationBlue = destination[destinationOffset + ((index << 1) + index) + 2];
                            weight = mask[maskOffset + index] * sourceAlpha / (double)0xFF / (double)0xFF;
                            inverseWeight = 1.0 - weight;
                            destinationBlue = (byte)(destinationBlue * inverseWeight + sourceBlue * weight);
                            destinationGreen = (byte)(destinationGreen * inverseWeight + sourceGreen * weight);
                            destinationRed = (byte)(destinationRed * inverseWeight + sourceRed * weight);
                            destination[destinationOffset + ((index << 1) + index)] = destinationRed;
                            destination[destinationOffset + ((index << 1) + index) + 0x1] = destinationGreen;
                            // No alpha byte exists here, so only the three color bytes are written
                            // back.
                            destination[destinationOffset + ((index << 1) + index) + 2] = destinationBlue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paints one ARGB color over a three-byte R, G, B span. The color's alpha times the mask
        /// gives the weight, and the alpha itself is never written.
        /// </summary>
        internal override void RebuildTreeNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte destinationRed;
            byte destinationGreen;
            byte destinationBlue;
            byte colorAlpha = (byte)((color >> 0x18) & 0xFF);
            byte colorRed = (byte)((color >> 0x10) & 0xFF);
            byte colorGreen = (byte)((color >> 8) & 0xFF);
            byte colorBlue = (byte)(color & 0xFF);
            {
                double weight;
                double inverseWeight;
                int index = default(int);
                for (; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0x0 && colorAlpha != 0x0)
                    {
                        // Destination pixel index starts at offset + index * 3; index 2 reads
                        // bytes 6, 7 and 8.
                        destinationRed = destination[destinationOffset + ((index << 1) + index)];
                        destinationGreen = destination[destinationOffset + ((index << 1) + index) + 0x1];
                        destinationBlue = destination[destinationOffset + ((index << 1) + index) + 2];
                        weight = mask[maskOffset + index] * colorAlpha / (double)0xFF / (double)0xFF;
                        inverseWeight = 1.0 - weight;
                        destinationBlue = (byte)(destinationBlue * inverseWeight + colorBlue * weight);
                        destinationGreen = (byte)(destinationGreen * inverseWeight + colorGreen * weight);
                        destinationRed = (byte)(destinationRed * inverseWeight + colorRed * weight);
                        destination[destinationOffset + ((index << 1) + index)] = destinationRed;
                        destination[destinationOffset + ((index << 1) + index) + 0x1] = destinationGreen;
                        destination[destinationOffset + ((index << 1) + index) + 2] = destinationBlue;
                    }
                }
            }
        }
    }
}
