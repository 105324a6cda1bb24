/*
 * Blends spans of pixels onto a destination using source-over compositing, with every source alpha
 * halved before use, so even an opaque source contributes at most about half its colour. Each
 * override walks count pixels and scales the source alpha by the per-pixel mask. It skips pixels
 * whose effective alpha is zero, then mixes colour channels by weights computed in double
 * precision and truncated back to bytes. Where the destination layout stores alpha, the combined
 * alpha follows a + b − a·b, and the source weight is divided by it so that unpremultiplied
 * colours come out in proportion. Layouts without destination alpha get a plain linear mix, and no
 * state is kept between calls.
 */
namespace MivaFen.Render.Uwp
{
    internal class ProcessInfo : ConfigInfo
    {
        /// <summary>
        /// Int pixels are packed ARGB with alpha in bits 24–31. The mask scales source alpha by
        /// (a·m + 255) &gt;&gt; 8, an integer estimate of a·m/255, before the halving: a = 255, m =
        /// 255 gives 65280 &gt;&gt; 8 = 255, then 127. A mask of 0 yields (0 + 255) &gt;&gt; 8 = 0,
        /// so those pixels are skipped without a separate mask test.
        /// </summary>
        internal override void ExitDatabase(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstGreen;
            byte dstBlue;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                srcAlpha = (byte)((((source[sourceOffset + i] >> 24) & 255) * mask[maskOffset + i] + 255) >> 8);
                // Halving caps the effective alpha at 127, so even a fully opaque, fully masked-in
                // source pixel is mixed at roughly half strength.
                srcAlpha /= 2;
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        destination[destinationOffset + i] = source[sourceOffset + i];
                    }
                    else
                    {
                        srcRed = (byte)((source[sourceOffset + i] >> 16) & 255);
                        srcGreen = (byte)((source[sourceOffset + i] >> 8) & 255);
                        srcBlue = (byte)(source[sourceOffset + i] & 255);
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);
                        srcWeight = srcAlpha / 255d;
                        if (dstAlpha != 255)
                        {
                            resultAlpha = dstAlpha / 255d;
                            // Porter-Duff over for alpha. Example: source alpha 100 under mask 255
                            // stays 100 and halves to 50, so srcWeight ≈ 0.196. Over a destination
                            // alpha of 0, resultAlpha is also ≈ 0.196, the stored alpha is about
                            // 50 after the truncating cast, and srcWeight becomes 1, so the source
                            // colour replaces the destination colour. resultAlpha is never zero
                            // here because srcAlpha is nonzero.
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            dstAlpha = (byte)(resultAlpha * 255d);
                            // Dividing by the new alpha turns the source weight into its share of
                            // the combined coverage. When the destination is opaque this block is
                            // skipped, alpha stays 255 and the weight is simply srcAlpha/255.
                            srcWeight /= resultAlpha;
                        }
                        // The two weights sum to 1, so each destination channel moves toward the
                        // source channel and stays within 0..255 before the cast.
                        dstWeight = 1d - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        // Repacks in the order the channels were read. A dstAlpha of 128 or more
                        // lands in bit 31 and gives a negative int with the same bit pattern.
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the int[] source overload, but all four source channels are unpacked from
        /// the ARGB color once before the loop. Only the mask varies per pixel, so the effective
        /// alpha is recomputed each time.
        /// </summary>
        internal override void ExitDatabase(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstBlue;
            byte dstGreen;
            byte colorAlpha = (byte)((color >> 24) & 255);
            byte srcRed = (byte)((color >> 16) & 255);
            byte srcGreen = (byte)((color >> 8) & 255);
            byte srcBlue = (byte)(color & 255);
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                srcAlpha = (byte)((colorAlpha * mask[maskOffset + i] + 255) >> 8);
                srcAlpha /= 2;
                if (srcAlpha != 0)
                {
                    if (srcAlpha == 255)
                    {
                        destination[destinationOffset + i] = color;
                    }
                    else
                    {
                        dstAlpha = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstRed = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstGreen = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);
                        srcWeight = srcAlpha / 255d;
                        if (dstAlpha != 255)
                        {
                            resultAlpha = dstAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            dstAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        dstWeight = 1d - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte pixels here are 4 bytes in R, G, B, A order, indexed by 4·i while the mask uses i.
        /// Unlike the int[] overloads, the mask is tested for zero first and is folded into the
        /// weight in floating point as mask·(alpha/2)/255/255 rather than by the shift. Example:
        /// mask 128 with source alpha 200 gives alpha 100 and a weight of 12800/65025 ≈ 0.197.
        /// </summary>
        internal override void ExitDatabase(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstGreen;
            byte dstBlue;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                // A zero mask skips the pixel entirely. A nonzero mask with a source alpha of 0 or
                // 1 also leaves it untouched, since halving yields 0.
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + (4 * i) + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + (4 * i)];
                        srcGreen = source[sourceOffset + (4 * i) + 1];
                        srcBlue = source[sourceOffset + (4 * i) + 2];
                        dstRed = destination[destinationOffset + (4 * i)];
                        dstGreen = destination[destinationOffset + (4 * i) + 1];
                        dstBlue = destination[destinationOffset + (4 * i) + 2];
                        dstAlpha = destination[destinationOffset + (4 * i) + 3];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        if (dstAlpha != 255)
                        {
                            resultAlpha = dstAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            dstAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        dstWeight = 1d - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        destination[destinationOffset + (4 * i)] = dstRed;
                        destination[destinationOffset + (4 * i) + 1] = dstGreen;
                        destination[destinationOffset + (4 * i) + 2] = dstBlue;
                        destination[destinationOffset + (4 * i) + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// The colour's alpha is halved first and then scaled by the mask with the shift estimate,
        /// the reverse of the int[] order. Example: colour alpha 255 and mask 128 give 127, then
        /// (127·128 + 255) &gt;&gt; 8 = 16511 &gt;&gt; 8 = 64. The RGB channels come from bits
        /// 16–23, 8–15 and 0–7 of color.
        /// </summary>
        internal override void ExitDatabase(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstRed;
            byte srcAlpha;
            byte dstGreen;
            byte dstBlue;
            byte srcRed = (byte)((color >> 16) & 255);
            byte srcGreen = (byte)((color >> 8) & 255);
            byte srcBlue = (byte)(color & 255);
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read from color on every pixel, because the mask scaling below overwrites
                    // srcAlpha with the previous pixel's masked value.
                    srcAlpha = (byte)((color >> 24) & 255);
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                        if (srcAlpha == 255)
                        {
                            destination[destinationOffset + (4 * i)] = srcRed;
                            destination[destinationOffset + (4 * i) + 1] = srcGreen;
                            destination[destinationOffset + (4 * i) + 2] = srcBlue;
                            destination[destinationOffset + (4 * i) + 3] = srcAlpha;
                        }
                        else
                        {
                            dstRed = destination[destinationOffset + (4 * i)];
                            dstGreen = destination[destinationOffset + (4 * i) + 1];
                            dstBlue = destination[destinationOffset + (4 * i) + 2];
                            dstAlpha = destination[destinationOffset + (4 * i) + 3];
                            srcWeight = srcAlpha / 255d;
                            if (dstAlpha != 255)
                            {
                                resultAlpha = dstAlpha / 255d;
                                resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                                dstAlpha = (byte)(resultAlpha * 255d);
                                srcWeight /= resultAlpha;
                            }
                            dstWeight = 1d - srcWeight;
                            dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                            dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                            dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                            destination[destinationOffset + (4 * i)] = dstRed;
                            destination[destinationOffset + (4 * i) + 1] = dstGreen;
                            destination[destinationOffset + (4 * i) + 2] = dstBlue;
                            destination[destinationOffset + (4 * i) + 3] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The destination is one grey byte per pixel with no alpha. The source is two bytes per
        /// pixel, grey then alpha, so it is indexed by 2·i while the destination uses i. The result
        /// is a plain linear mix: source grey 200 with alpha 254 (halved to 127) under mask 255
        /// onto grey 0 gives a weight of 32385/65025 ≈ 0.498 and a stored 99.
        /// </summary>
        internal override void QuoteNode(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte srcAlpha;
            byte srcGray;
            double srcWeight;
            double dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + (2 * i) + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + (2 * i)];
                        dstGray = destination[destinationOffset + i];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        dstWeight = 1d - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// For this grey layout the packed colour holds grey in bits 0–7 and alpha in bits 8–15.
        /// Since srcAlpha depends only on color, a colour alpha of 0 or 1 halves to 0 and leaves
        /// the whole span unchanged.
        /// </summary>
        internal override void QuoteNode(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte srcGray = (byte)(color & 255);
            byte srcAlpha;
            double srcWeight;
            double dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + i];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        dstWeight = 1d - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Destination and source are both two bytes per pixel, grey then alpha. The destination
        /// alpha is updated with the same a + b − a·b rule as the 4-channel overloads. The grey
        /// weight is rescaled by the new alpha unless the destination was already opaque, in which
        /// case alpha stays 255.
        /// </summary>
        internal override void ExtractAddin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstGray;
            byte srcGray;
            byte srcAlpha;
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + (2 * i) + 1];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + (2 * i)];
                        dstGray = destination[destinationOffset + (2 * i)];
                        dstAlpha = destination[destinationOffset + (2 * i) + 1];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        if (dstAlpha != 255)
                        {
                            resultAlpha = dstAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            dstAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        dstWeight = 1d - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        destination[destinationOffset + (2 * i)] = dstGray;
                        // The combined alpha is written back into the second byte, so later blends
                        // into the same buffer see the increased coverage.
                        destination[destinationOffset + (2 * i) + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Colour variant of the grey-plus-alpha blend, reading grey from bits 0–7 and alpha from
        /// bits 8–15 of color. The mask is the only per-pixel input, and each written pixel gets
        /// the combined alpha back in its second byte.
        /// </summary>
        internal override void ExtractAddin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstGray;
            byte colorAlpha = (byte)((color >> 8) & 255);
            byte srcGray = (byte)(color & 255);
            byte srcAlpha;
            double srcWeight;
            double dstWeight;
            double resultAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + (2 * i)];
                        dstAlpha = destination[destinationOffset + (2 * i) + 1];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        if (dstAlpha != 255)
                        {
                            resultAlpha = dstAlpha / 255d;
                            resultAlpha = resultAlpha + srcWeight - resultAlpha * srcWeight;
                            dstAlpha = (byte)(resultAlpha * 255d);
                            srcWeight /= resultAlpha;
                        }
                        dstWeight = 1d - srcWeight;
                        dstGray = (byte)(dstGray * dstWeight + srcGray * srcWeight);
                        destination[destinationOffset + (2 * i)] = dstGray;
                        destination[destinationOffset + (2 * i) + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// The destination is three bytes per pixel (R, G, B) with no alpha, so it is indexed by
        /// 3·i while the 4-byte RGBA source uses 4·i. The destination is treated as opaque and
        /// receives a linear mix weighted by mask·(alpha/2)/65025, with no alpha update.
        /// </summary>
        internal override void FormatProject(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstRed;
            byte dstGreen;
            byte srcAlpha;
            byte dstBlue;
            byte srcRed;
            byte srcGreen;
            byte srcBlue;
            double srcWeight;
            double dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + (4 * i) + 3];
                    srcAlpha /= 2;
                    if (srcAlpha != 0)
                    {
                        srcRed = source[sourceOffset + (4 * i)];
                        srcGreen = source[sourceOffset + (4 * i) + 1];
                        srcBlue = source[sourceOffset + (4 * i) + 2];
                        dstRed = destination[destinationOffset + (3 * i)];
                        dstGreen = destination[destinationOffset + (3 * i) + 1];
                        dstBlue = destination[destinationOffset + (3 * i) + 2];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        // With no destination alpha to combine, the weight is not rescaled. A
                        // source alpha of 255 under mask 255 still moves each channel only 127/255
                        // of the way toward the source.
                        dstWeight = 1d - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        destination[destinationOffset + (3 * i)] = dstRed;
                        destination[destinationOffset + (3 * i) + 1] = dstGreen;
                        destination[destinationOffset + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Colour variant of the RGB blend. It takes alpha from bits 24–31 of color, like the
        /// 4-channel overloads, rather than from bits 8–15 as the grey overloads do.
        /// </summary>
        internal override void FormatProject(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstRed;
            byte dstGreen;
            byte dstBlue;
            byte colorAlpha = (byte)((color >> 24) & 255);
            byte srcRed = (byte)((color >> 16) & 255);
            byte srcGreen = (byte)((color >> 8) & 255);
            byte srcBlue = (byte)(color & 255);
            byte srcAlpha;
            double srcWeight;
            double dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(colorAlpha / 2);
                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + (3 * i)];
                        dstGreen = destination[destinationOffset + (3 * i) + 1];
                        dstBlue = destination[destinationOffset + (3 * i) + 2];
                        srcWeight = mask[maskOffset + i] * srcAlpha / 255d / 255d;
                        dstWeight = 1d - srcWeight;
                        dstBlue = (byte)(dstBlue * dstWeight + srcBlue * srcWeight);
                        dstGreen = (byte)(dstGreen * dstWeight + srcGreen * srcWeight);
                        dstRed = (byte)(dstRed * dstWeight + srcRed * srcWeight);
                        destination[destinationOffset + (3 * i)] = dstRed;
                        destination[destinationOffset + (3 * i) + 1] = dstGreen;
                        destination[destinationOffset + (3 * i) + 2] = dstBlue;
                    }
                }
            }
        }
    }
}
