/*
 * Blends source pixels or one packed color into a run of destination pixels under a byte coverage
 * mask, first halving every source alpha by integer division, so no draw lands at more than about
 * half strength. Each override of the TemplateScope base serves one destination layout: packed
 * 32-bit ARGB ints, 4-byte RGBA, 1-byte gray, 2-byte gray plus alpha, or 3-byte RGB. Every method
 * walks count pixels from the given offsets, skips pixels with zero coverage and overwrites
 * destination in place. Where the destination has alpha, the methods merge alphas with the union
 * rule and rescale the color weight by the result.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields, so each call depends only on its arguments and one instance can serve any
    /// number of runs. A count of zero or less runs no loop and leaves destination untouched. An
    /// array shorter than offset plus count times its pixel stride raises IndexOutOfRangeException
    /// partway through, and pixels before that point are already written.
    /// </summary>
    class ConnectionEditor : TemplateScope
    {
        public ConnectionEditor()
        {
        }

        /// <summary>
        /// Draws packed ARGB source ints onto packed ARGB destination ints, with alpha in bits 24
        /// to 31, then red, green and blue. Destination i pairs with source sourceOffset + i and
        /// mask maskOffset + i, so all three ranges need count entries.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
                byte dstAlpha, dstRed, dstGreen, srcAlpha, dstBlue, srcRed, srcGreen, srcBlue;
                double srcWeight, outAlpha, dstWeight;
                for (int i = 0; i < count; i++)
                {
                    // Scales source alpha by the mask byte as (a * m + 255) >> 8, which
                    // approximates a * m / 255. In C# + binds tighter than >>, so the shift
                    // applies to the sum. For a = 200 and m = 128 this gives 25855 >> 8 = 100; for
                    // a = m = 255 it gives 255; for m = 0 it always gives 0.
                    srcAlpha = (byte)(((source[sourceOffset + i] >> 24) & 0xff) * (mask[maskOffset + i]) + 255 >> 8);
                    // Integer halving: 255 becomes 127, 3 becomes 1 and 1 becomes 0, so the
                    // faintest covered pixels drop out at the zero test below.
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        if (srcAlpha == 0xff)
                            destination[destinationOffset + i] = source[sourceOffset + i];
                        else
                        {
                            srcRed = (byte)((source[sourceOffset + i] >> 16) & 0xff);
                            srcGreen = (byte)((source[sourceOffset + i] >> 8) & 0xff);
                            srcBlue = (byte)((source[sourceOffset + i]) & 0xff);

                            // The & 0xff after each shift strips the sign-extension bits that >>
                            // leaves on a negative int, and every pixel with alpha 128 or more is
                            // a negative int.
                            dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 0xff);
                            dstRed = (byte)((destination[destinationOffset + i] >> 16) & 0xff);
                            dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 0xff);
                            dstBlue = (byte)((destination[destinationOffset + i]) & 0xff);

                            // Source weight in 0..1; a halved alpha of 64 gives about 0.251.
                            srcWeight = srcAlpha / 255.0;

                            // An opaque destination stays opaque and keeps the plain weight.
                            // Otherwise the new alpha is the union dstA + srcW - dstA * srcW,
                            // which is never below srcW.
                            if (dstAlpha != 0xff)
                            {
                                outAlpha = dstAlpha / 255.0;
                                // Example: dstAlpha 128 (0.502) with srcW 0.251 gives 0.627, which
                                // is stored as 159 after truncation. A fully transparent
                                // destination gives exactly srcW.
                                outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                                dstAlpha = (byte)(outAlpha * 255);
                                // Rescales the color weight by the source's share of the final
                                // coverage; 0.251 / 0.627 is about 0.40. Because outAlpha is at
                                // least srcW and srcW is above zero here, this never divides by
                                // zero and never exceeds 1. Over a transparent destination it
                                // becomes 1, so the source color replaces the old one.
                                srcWeight = srcWeight / outAlpha;
                            }
                            // Both weights lie in 0..1 and sum to 1, so each mixed channel stays
                            // within 0..255 before the cast.
                            dstWeight = 1.0 - srcWeight;

                            // The byte cast truncates toward zero: destination blue 255 at weight
                            // about 0.749, mixed with source blue 0, lands near 191 and is never
                            // rounded up.
                            dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                            dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                            dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);

                            // Repacks with shifts and addition. The fields do not overlap, so +
                            // acts like |, and an alpha above 127 yields a negative int with the
                            // intended bits.
                            destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                        }
                    }
                }
        }

        /// <summary>
        /// Same compositing as the array overload, but one packed ARGB color is applied to every
        /// pixel, so only the mask varies across the run.
        /// </summary>
        internal override void SplitReference(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;
            // Casting color >> 24 to byte keeps only the low 8 bits, which drops the sign
            // extension that a negative color brings.
            byte colorAlpha = (byte)(color >> 24);
            byte srcAlpha;
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color) & 0xff);

            double srcWeight, outAlpha, dstWeight;

            for (int i = 0; i < count; i++)
            {
                // Per-pixel coverage is the color alpha scaled by this pixel's mask byte and then
                // halved. With colorAlpha 255 and mask 255 this is 255, then 127.
                srcAlpha = (byte) ((colorAlpha * mask[maskOffset + i] + 255) >> 8);
                srcAlpha = (byte)(srcAlpha / 2);

                if (srcAlpha != 0)
                {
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
        /// Byte-array RGBA variant: both buffers hold four bytes per pixel in red, green, blue,
        /// alpha order, so pixel i starts at offset + 4 * i, while the mask keeps one byte per
        /// pixel. Here the mask enters the weight directly instead of going through the shift-based
        /// scaling.
        /// </summary>
        internal override void SplitReference(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstRed, dstGreen, srcAlpha, dstBlue, srcRed, srcGreen, srcBlue;
            double srcWeight, outAlpha, dstWeight;
            for (int i = 0; i < count; i++)
            {
                // The zero-mask test comes first, so neither buffer is read for uncovered pixels.
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 4 * i + 3];
                    // Halving happens before the zero test, so a source alpha of 1 is treated as
                    // transparent.
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];

                        dstRed = destination[destinationOffset + 4 * i];
                        dstGreen = destination[destinationOffset + 4 * i + 1];
                        dstBlue = destination[destinationOffset + 4 * i + 2];
                        dstAlpha = destination[destinationOffset + 4 * i + 3];

                        // Weight is mask * alpha / 65025. The int product is formed before the
                        // first division by 255.0, so nothing is lost to integer division. Mask
                        // 255 with halved alpha 127 gives about 0.498; mask 128 with alpha 127
                        // gives about 0.25.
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

                        // Writes all four bytes back, including an alpha that only changes when
                        // the destination was not opaque.
                        destination[destinationOffset + 4 * i] = dstRed;
                        destination[destinationOffset + 4 * i + 1] = dstGreen;
                        destination[destinationOffset + 4 * i + 2] = dstBlue;
                        destination[destinationOffset + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Draws one packed ARGB color onto RGBA bytes. The int's red, green and blue are unpacked
        /// once here and laid out in byte order red, green, blue, alpha.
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
                    // Alpha is re-read and halved for each covered pixel. Testing for zero before
                    // the mask scaling suffices: once both alpha and mask are at least 1, (a * m +
                    // 255) >> 8 is at least 1.
                    srcAlpha = (byte) ((color >> 24) & 0xff);
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        // Example: halved alpha 127 with mask 255 gives 32640 >> 8 = 127; with
                        // mask 2 it gives 509 >> 8 = 1.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);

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

                            // The mask is already folded into srcAlpha, so the weight is just
                            // srcAlpha / 255 rather than the double division used by the array
                            // overloads.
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
        /// Gray variant without destination alpha. Destination holds one gray byte per pixel, while
        /// source holds two bytes, gray then alpha, so the arrays advance at different strides.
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
                    srcAlpha = (byte)(srcAlpha / 2);
                    if(srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + i * 2];

                        dstGray = destination[destinationOffset + i];
                        // Mask 255 with source alpha 200, halved to 100, gives a weight of about
                        // 0.392.
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        dstWeight = 1.0 - srcWeight;
                        // With no destination alpha to update this is a plain linear mix:
                        // destination gray 0 under source gray 255 at weight 0.392 becomes about
                        // 100.
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray color variant: the low byte of color is gray and the next byte is alpha, so color
        /// 0x80C0 gives gray 192 and alpha 128. Higher bits are ignored.
        /// </summary>
        internal override void DeployAspect(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte srcAlpha = (byte)((color >> 8) & 0xff);
            byte srcGray = (byte)((color) & 0xff);
            double srcWeight, dstWeight;

            // Halved once before the loop because the color is the same for every pixel. An alpha
            // of 0 or 1 ends up 0, and the loop then changes nothing.
            srcAlpha = (byte)(srcAlpha / 2);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + i];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        dstWeight = 1.0 - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-plus-alpha variant: source and destination both store two bytes per pixel, gray
        /// then alpha, and the destination alpha is merged with the same union rule as the RGBA
        /// overloads.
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
                    srcAlpha = (byte)( srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + i * 2];

                        dstGray = destination[destinationOffset + i * 2];
                        dstAlpha = destination[destinationOffset + i * 2 + 1];


                        srcWeight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        // A destination alpha of 0 makes the new alpha equal the source weight and
                        // the rescaled weight 1, so the source gray replaces the old value.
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
        }

        /// <summary>
        /// Two-byte gray-plus-alpha destination drawn with one color, whose low byte is gray and
        /// next byte alpha. The alpha is halved once before the loop.
        /// </summary>
        internal override void SplitDockingPane(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray, dstAlpha;
            byte srcAlpha = (byte)((color >> 8) & 0xff);
            byte srcGray = (byte)((color) & 0xff);
            double srcWeight, outAlpha, dstWeight;

            srcAlpha = (byte)(srcAlpha / 2);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + i * 2];
                        dstAlpha = destination[destinationOffset + i * 2 + 1];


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
        }

        /// <summary>
        /// RGB destination without alpha: destination pixels are three bytes (red, green, blue) at
        /// offset + 3 * i, while source pixels are four RGBA bytes at offset + 4 * i. Source alpha
        /// only weights the mix and is never stored.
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
                    srcAlpha = (byte)(srcAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + 4 * i];
                        srcGreen = source[sourceOffset + 4 * i + 1];
                        srcBlue = source[sourceOffset + 4 * i + 2];

                        dstRed = destination[destinationOffset + 3 * i];
                        dstGreen = destination[destinationOffset + 3 * i + 1];
                        dstBlue = destination[destinationOffset + 3 * i + 2];

                        // Example: mask 255 with source alpha 200, halved to 100, mixes about 39
                        // percent source into each channel.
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
        /// Draws a packed ARGB color onto three-byte RGB pixels. Alpha comes from bits 24 to 31, is
        /// halved once, and is combined with each mask byte into the weight.
        /// </summary>
        internal override void IncreaseXmlFile(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue;
            byte srcAlpha = (byte)((color >> 24) & 0xff);
            byte srcRed = (byte)((color >> 16) & 0xff);
            byte srcGreen = (byte)((color >> 8) & 0xff);
            byte srcBlue = (byte)((color) & 0xff);

            double srcWeight, dstWeight;

            srcAlpha = (byte)(srcAlpha / 2);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (srcAlpha != 0)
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
}
