/*
 * Blends source pixels or one packed color into runs of destination pixels under a byte coverage
 * mask, using the source's full alpha. It overrides every TemplateScope blend for five destination
 * layouts: packed 32-bit ARGB ints, 4-byte RGBA, 1-byte gray, 2-byte gray plus alpha, and 3-byte
 * RGB. Each method walks count pixels from its offsets, skips pixels whose mask or alpha is zero,
 * and writes results in place. Destinations that carry alpha take the union of old alpha and
 * source weight, with the color weight rescaled by that new alpha.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no fields, so every call depends only on its arguments. A count of zero or less leaves
    /// destination untouched, and a too-short array raises IndexOutOfRangeException after earlier
    /// pixels are already written.
    /// </summary>
    class MethodTable : TemplateScope
    {
        public MethodTable()
        {
        }

        /// <summary>
        /// Packed ARGB ints on both sides, alpha in bits 24 to 31; destination, source and mask all
        /// advance one element per pixel.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, srcAlpha, dstBlue, srcRed, srcGreen, srcBlue;
            double srcWeight, outAlpha, dstWeight;
            for (int i = 0; i < count; i++)
            {
                // Coverage is (a * m + 255) >> 8, roughly a * m / 255: alpha 200 under mask 128
                // gives 100, and a zero mask gives 0.
                srcAlpha = (byte)(((source[sourceOffset + i] >> 24) & 0xff) * (mask[maskOffset + i]) + 255 >> 8);
                if (srcAlpha != 0)
                {
                    // Full coverage copies the source int unchanged and skips the float math. Only
                    // alpha 255 with mask 255 lands here, since the scaled value reaches 255 only
                    // when a * m is at least 65025.
                    if (srcAlpha == 0xff)
                        destination[destinationOffset + i] = source[sourceOffset + i];
                    else
                    {
                        srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                        srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                        srcBlue = (byte)((source[sourceOffset + i]) & 0xff);

                        // The & 0xff strips sign-extension bits that >> leaves on ints whose alpha
                        // is 128 or more.
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        dstBlue = (byte)((destination[destinationOffset + i]) & 0xff);

                        srcWeight = srcAlpha / 255.0;

                        // An opaque destination keeps alpha 255 and the plain weight. Otherwise
                        // alpha becomes the union dstA + srcW - dstA * srcW.
                        if (dstAlpha != 0xff)
                        {
                            outAlpha = dstAlpha / 255.0;
                            // Example: destination alpha 128 (0.502) with srcW 0.251 gives 0.627,
                            // which is stored as 159.
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            // The new alpha is at least srcW, which is nonzero here, so the
                            // division is defined and leaves a weight of at most 1; over a
                            // transparent destination the weight becomes 1.
                            srcWeight = srcWeight / outAlpha;
                        }
                        // The weights sum to 1 and each lies in 0..1, so mixed channels fit a
                        // byte.
                        dstWeight = 1.0 - srcWeight;

                        // The byte cast truncates, so results are rounded down.
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                        // Shifts and + rebuild the int; alpha above 127 gives a negative value
                        // with the intended bits.
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB color for the whole run; only the mask changes per pixel.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            // The byte cast keeps the low 8 bits of color >> 24, which discards sign extension.
            byte colorAlpha = (byte)(color >> 24);
            byte srcAlpha;
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color) & 0xff);

            double srcWeight, outAlpha, dstWeight;

            for (int i = 0; i < count; i++)
            {
                // Example: colorAlpha 255 under mask 255 gives 255 and takes the copy path; under
                // mask 128 it gives 128.
                srcAlpha = (byte)((colorAlpha * mask[maskOffset + i] + 255) >> 8);

                if (srcAlpha != 0)
                {
                    // Copies the whole color int, so the color's own alpha byte is stored as is.
                    if (srcAlpha == 0xff)
                        destination[destinationOffset + i] = color;
                    else
                    {
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                        dstBlue = (byte)((destination[destinationOffset + i]) & 0xff);

                        srcWeight = srcAlpha / 255.0;

                        if (dstAlpha != 0xff)
                        {
                            outAlpha = dstAlpha / 255.0;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1.0 - srcWeight;

                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte buffers: four bytes per pixel in red, green, blue, alpha order, with pixel i
        /// at offset + 4 * i and one mask byte per pixel.
        /// </summary>
        internal override void SplitReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, srcAlpha, dstBlue, srcRed, srcGreen, srcBlue;
            double srcWeight, outAlpha, dstWeight;
            for (int i = 0; i < count; i++)
            {
                // Uncovered pixels are skipped before either buffer is read.
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];

                        dstRed = destination[destinationOffset + 4 * i];
                        dstGreen = destination[destinationOffset + 4 * i + 1];
                        dstBlue = destination[destinationOffset + 4 * i + 2];
                        dstAlpha = destination[destinationOffset + 4 * i + 3];

                        // Weight is mask * alpha / 65025, with the int product formed first; mask
                        // 128 with alpha 255 gives about 0.502.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        if (dstAlpha != 0xff)
                        {
                            outAlpha = dstAlpha / 255.0;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1.0 - srcWeight;

                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                        // All four bytes are written back, so the merged alpha is stored along
                        // with the colors.
                        destination[destinationOffset + 4 * i] = dstRed;
                        destination[destinationOffset + 4 * i + 1] = dstGreen;
                        destination[destinationOffset + 4 * i + 2] = dstBlue;
                        destination[destinationOffset + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one packed ARGB color onto RGBA bytes, unpacking red, green and blue once before
        /// the loop.
        /// </summary>
        internal override void SplitReference(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color) & 0xff);

            double srcWeight, outAlpha, dstWeight;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte) ((color >> 24) & 0xff);
                    if (srcAlpha != 0)
                    {
                        // The zero test before scaling suffices, because alpha and mask both at
                        // least 1 make (a * m + 255) >> 8 at least 1. Alpha 255 with mask 255
                        // gives 255; with mask 2 it gives 2.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

                        // Full coverage writes the color's channels straight in; srcAlpha is 255
                        // here, so the stored alpha is 255.
                        if (srcAlpha == 0xff)
                        {
                            destination[destinationOffset + 0 + 4 * i] = srcRed;
                            destination[destinationOffset + 1 + 4 * i] = srcGreen;
                            destination[destinationOffset + 2 + 4 * i] = srcBlue;
                            destination[destinationOffset + 3 + 4 * i] = srcAlpha;
                        }
                        else
                        {
                            dstRed = destination[destinationOffset + 0 + 4 * i];
                            dstGreen = destination[destinationOffset + 1 + 4 * i];
                            dstBlue = destination[destinationOffset + 2 + 4 * i];
                            dstAlpha = destination[destinationOffset + 3 + 4 * i];

                            // The mask is already inside srcAlpha, so the weight is a single
                            // division by 255.
                            srcWeight = srcAlpha / 255.0;

                            if (dstAlpha != 0xff)
                            {
                                outAlpha = dstAlpha / 255.0;
                                outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                                dstAlpha = (byte)(outAlpha * 255);
                                srcWeight = srcWeight / outAlpha;
                            }
                            dstWeight = 1.0 - srcWeight;

                            dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                            dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                            dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                            destination[destinationOffset + 0 + 4 * i] = dstRed;
                            destination[destinationOffset + 1 + 4 * i] = dstGreen;
                            destination[destinationOffset + 2 + 4 * i] = dstBlue;
                            destination[destinationOffset + 3 + 4 * i] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray destination of one byte per pixel, drawn from a source of two bytes per pixel (gray
        /// then alpha), so the strides differ.
        /// </summary>
        internal override void DeployAspect(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray, srcGray, srcAlpha;
            double srcWeight, dstWeight;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + i * 2 + 1];
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + i * 2];

                        dstGray = destination[destinationOffset + i];
                        // Mask 255 with source alpha 100 gives a weight of about 0.392.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        dstWeight = 1.0 - srcWeight;
                        // No destination alpha is kept, so this is a plain linear mix; destination
                        // gray 0 under source gray 255 at that weight becomes about 100.
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray color variant: the low byte of color is gray and the next byte is alpha; higher
        /// bits are ignored.
        /// </summary>
        internal override void DeployAspect(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte srcAlpha = (byte)((color >> 8) & 0xff);
            byte srcGray = (byte)((color) & 0xff);
            double srcWeight, dstWeight;

            for (int i = 0; i < count; i++)
            {
                // Both tests must pass, so an alpha byte of 0 makes the whole call leave
                // destination unchanged.
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstGray = destination[destinationOffset + i];
                    srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                    dstWeight = 1.0 - srcWeight;
                    dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// Two bytes per pixel, gray then alpha, in both source and destination; destination alpha
        /// is merged by the union rule.
        /// </summary>
        internal override void SplitDockingPane(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray, dstAlpha, srcAlpha, srcGray;
            double srcWeight, outAlpha, dstWeight;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + i * 2 + 1];
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + i * 2];

                        dstGray = destination[destinationOffset + i * 2];
                        dstAlpha = destination[destinationOffset + i * 2 + 1];


                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        // Over a destination alpha of 0 the rescaled weight becomes 1, so the
                        // source gray replaces the old value.
                        if(dstAlpha != 0xff)
                        {
                            outAlpha = dstAlpha / 255.0;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstAlpha = (byte)(outAlpha * 255);
                            srcWeight = srcWeight / outAlpha;
                        }
                        dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                        destination[destinationOffset + i * 2] = dstGray;
                        destination[destinationOffset + i * 2 + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// One gray-plus-alpha color drawn onto two-byte gray-plus-alpha pixels, with the color's
        /// gray in the low byte and alpha in the next byte.
        /// </summary>
        internal override void SplitDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray, dstAlpha;
            byte srcAlpha = (byte)((color >> 8) & 0xff);
            byte srcGray = (byte)((color) & 0xff);
            double srcWeight, outAlpha, dstWeight;

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstGray = destination[destinationOffset + i * 2];
                    dstAlpha = destination[destinationOffset + i * 2 + 1];


                    // Example: mask 128 with alpha 255 gives about 0.502 before any rescaling.
                    srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
                    if (dstAlpha != 0xff)
                    {
                        outAlpha = dstAlpha / 255.0;
                        outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                        dstAlpha = (byte)(outAlpha * 255);
                        srcWeight = srcWeight / outAlpha;
                    }
                    dstWeight = 1.0 - srcWeight;
                    dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                    destination[destinationOffset + i * 2] = dstGray;
                    destination[destinationOffset + i * 2 + 1] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Three-byte RGB destination at offset + 3 * i, drawn from four-byte RGBA source at offset
        /// + 4 * i; source alpha only weights the mix and is never stored.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
            double srcWeight, dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];

                        dstRed = destination[destinationOffset + 3 * i];
                        dstGreen = destination[destinationOffset + 3 * i + 1];
                        dstBlue = destination[destinationOffset + 3 * i + 2];

                        // Mask 255 with alpha 255 gives weight 1, so the source color fully
                        // replaces the destination channels.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        dstWeight = 1.0 - srcWeight;

                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                        destination[destinationOffset + 3 * i] = dstRed;
                        destination[destinationOffset + 3 * i + 1] = dstGreen;
                        destination[destinationOffset + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a packed ARGB color onto three-byte RGB pixels, taking alpha from bits 24 to 31
        /// and mixing red, green and blue only.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue;
            byte srcAlpha = (byte)((color >> 24) & 0xff);
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color) & 0xff);

            double srcWeight, dstWeight;

            for (int i = 0; i < count; i++)
            {
                // A zero mask byte or a color alpha of 0 leaves the pixel untouched; with alpha 0
                // the whole run is unchanged.
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstRed = destination[destinationOffset + 3 * i];
                    dstGreen = destination[destinationOffset + 3 * i + 1];
                    dstBlue = destination[destinationOffset + 3 * i + 2];

                    srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                    dstWeight = 1.0 - srcWeight;

                    dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                    dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                    dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                    destination[destinationOffset + 3 * i] = dstRed;
                    destination[destinationOffset + 3 * i + 1] = dstGreen;
                    destination[destinationOffset + 3 * i + 2] = dstBlue;
                }
            }
        }
    }
}
