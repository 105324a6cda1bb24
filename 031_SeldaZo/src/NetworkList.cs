/*
 * Blends a run of pixels into a destination buffer under a coverage mask that holds one byte per
 * pixel, starting at maskOffset, whatever the pixel size. Each overload takes either a source run
 * or one packed color and visits count pixels from dstOffset. Pixels whose mask or alpha is zero
 * are left untouched. NetworkList is the base, and its overloads throw NotSupportedException.
 * EmulatorLoader overrides all ten overloads with floating-point "over" compositing. OutlineTable
 * overrides all but HideAddin with integer arithmetic that keeps the smaller of two alpha-weighted
 * channel products.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// A subclass supports exactly the overloads it overrides; any other call reaches a throw here.
    /// Indexes into dst, src and mask are not checked beyond the arrays' own bounds checks.
    /// </summary>
    internal class NetworkList
    {
        /// <summary>
        /// The subclasses index each name the same way. ReduceResource handles packed int pixels
        /// and four-byte pixels. DisconnectOutline blends into one-byte destinations, HideAddin
        /// into two-byte value-plus-alpha destinations, and PublishStub into three-byte
        /// destinations.
        /// </summary>
        internal virtual void ReduceResource(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReduceResource(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReduceResource(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReduceResource(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }  
        internal virtual void DisconnectOutline(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void DisconnectOutline(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void HideAddin(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void HideAddin(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        internal virtual void PublishStub(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// This is the only base overload that does not throw. It returns without touching dst, so
        /// a subclass that does not override it makes a solid-color fill into three-byte pixels do
        /// nothing, with no error.
        /// </summary>
        internal virtual void PublishStub(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
        }
    }

    /// <summary>
    /// The source weight comes from the source alpha and the mask. When the destination is not
    /// opaque, the output alpha is da+sa−da·sa and the weight is divided by it, so each channel is
    /// averaged by its share of the combined coverage. The byte casts truncate rather than round.
    /// </summary>
    internal class EmulatorLoader : NetworkList
    {
        #region ReduceResource

        /// <summary>
        /// Packed int pixels hold alpha in bits 24–31, then channels in bits 16–23, 8–15 and 0–7;
        /// src and dst advance one int per pixel.
        /// </summary>
        internal override void ReduceResource(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                // The + binds before the >>, so this computes (a·m+255)>>8. For example, a=255,
                // m=255 gives 65280>>8=255; a=128, m=128 gives 16639>>8=64; and m=0 always gives
                // 0, so a zero mask skips the pixel through the next check.
                srcA = (byte)(((src[srcOffset + i] >> 24) & 255) * mask[maskOffset + i] + 0xff >> 8);
                if (srcA != 0)
                {
                    // Full combined alpha occurs only when both the source alpha and the mask are
                    // 255. It copies the source int unchanged and skips the floating-point path.
                    if (srcA == 255)
                    {
                        dst[dstOffset + i] = src[srcOffset + i];
                    }
                    else
                    {
                        src1 = (byte)((src[srcOffset + i] >> 16) & 255);
                        src2 = (byte)((src[srcOffset + i] >> 8) & 255);
                        src3 = (byte)(src[srcOffset + i] & 255);
                        // The destination is unpacked only on this partial-coverage path, since
                        // the other two cases never read it.
                        dstA = (byte)((dst[dstOffset + i] >> 24) & 255);
                        dst1 = (byte)((dst[dstOffset + i] >> 16) & 255);
                        dst2 = (byte)((dst[dstOffset + i] >> 8) & 255);
                        dst3 = (byte)(dst[dstOffset + i] & 255);
                        srcWeight = srcA / 255d;
                        // An opaque destination keeps alpha 255 and the plain weight. Otherwise
                        // outAlpha cannot be zero here, because srcWeight is positive. Example:
                        // dstA=128 and srcA=128 give outAlpha≈0.752, so dstA becomes 191 after
                        // truncation, and the weight becomes 0.502/0.752≈0.668.
                        if (dstA != 255)
                        {
                            outAlpha = dstA / 255d;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstA = (byte)(outAlpha * 255d);
                            // Because outAlpha is never below srcWeight, the renormalized weight
                            // stays at or below 1. With dstA=0 it becomes exactly 1, so the source
                            // channels replace the destination's.
                            srcWeight /= outAlpha;
                        }
                        // Example with an opaque destination: srcA=128 gives srcWeight≈0.502, so
                        // dst1=100 and src1=200 blend to 100·0.498+200·0.502≈150.2, which is
                        // stored as 150.
                        dstWeight = 1d - srcWeight;
                        dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                        dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                        dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                        // Repacks in the input layout. An alpha of 128 or more lands in the sign
                        // bit, so the stored int is negative.
                        dst[dstOffset + i] = ((dstA << 24) + (dst1 << 16) + (dst2 << 8) + dst3);
                    }
                }
            }
        }
        /// <summary>
        /// The solid color is unpacked once, outside the loop, so only the mask-scaled alpha
        /// changes from pixel to pixel.
        /// </summary>
        internal override void ReduceResource(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3;
            byte srcA = (byte)((color >> 24) & 255);
            byte alpha;
            byte src1 = (byte)((color >> 16) & 255);
            byte src2 = (byte)((color >> 8) & 255);
            byte src3 = (byte)(color & 255);
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                // Uses the same (a·m+255)>>8 scaling as the run form. Alpha 0 leaves the pixel as
                // it is, and alpha 255 stores color itself, with its own alpha byte.
                alpha = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        dst[dstOffset + i] = color;
                    }
                    else
                    {
                        dstA = (byte)((dst[dstOffset + i] >> 24) & 255);
                        dst1 = (byte)((dst[dstOffset + i] >> 16) & 255);
                        dst2 = (byte)((dst[dstOffset + i] >> 8) & 255);
                        dst3 = (byte)(dst[dstOffset + i] & 255);
                        // The weight is the byte-rounded alpha over 255, so it has the rounding of
                        // the scaling step above.
                        srcWeight = alpha / 255d;
                        if (dstA != 255)
                        {
                            outAlpha = dstA / 255d;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstA = (byte)(outAlpha * 255d);
                            srcWeight /= outAlpha;
                        }
                        dstWeight = 1d - srcWeight;
                        dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                        dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                        dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                        dst[dstOffset + i] = ((dstA << 24) + (dst1 << 16) + (dst2 << 8) + dst3);
                    }
                }
            }
        }
        /// <summary>
        /// Four-byte pixels are laid out c1, c2, c3, alpha, where c1 matches bits 16–23 of the int
        /// forms. Pixel i starts at offset+4·i, while its mask byte is at maskOffset+i.
        /// </summary>
        internal override void ReduceResource(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The alpha byte is read only after the mask test, so pixels with a zero mask
                    // cost one read.
                    srcA = src[srcOffset + 4 * i + 3];
                    if (srcA != 0)
                    {
                        src1 = src[srcOffset + 4 * i];
                        src2 = src[srcOffset + 4 * i + 1];
                        src3 = src[srcOffset + 4 * i + 2];
                        dst1 = dst[dstOffset + 4 * i];
                        dst2 = dst[dstOffset + 4 * i + 1];
                        dst3 = dst[dstOffset + 4 * i + 2];
                        dstA = dst[dstOffset + 4 * i + 3];
                        // Unlike the int forms, the weight is mask·srcA/255/255 in double
                        // precision, with no byte rounding and no shortcut for full coverage.
                        // mask=255 and srcA=255 give exactly 1.
                        srcWeight = ((mask[maskOffset + i] * srcA) / 255d) / 255d;

                        if (dstA != 255)
                        {
                            outAlpha = dstA / 255d;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            // This is the same alpha combination as the int forms. The truncation
                            // can leave the stored alpha one below the exact product.
                            dstA = (byte)(outAlpha * 255);
                            srcWeight /= outAlpha;
                        }

                        dstWeight = 1d - srcWeight;
                        dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                        dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                        dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                        // All four bytes are written back, including the combined alpha at offset
                        // 4·i+3.
                        dst[dstOffset + 4 * i] = dst1;
                        dst[dstOffset + 4 * i + 1] = dst2;
                        dst[dstOffset + 4 * i + 2] = dst3;
                        dst[dstOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// A solid color is written into four-byte pixels. c1 (bits 16–23) goes to byte 0, c2 to
        /// byte 1 and c3 to byte 2, matching the run form's layout.
        /// </summary>
        internal override void ReduceResource(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA;
            byte src1 = (byte)((color >> 16) & 255);
            byte src2 = (byte)((color >> 8) & 255);
            byte src3 = (byte)(color & 255);
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is read from color again on each pixel, because srcA is overwritten
                    // with the mask-scaled value below.
                    srcA = (byte)(color >> 24 & 255);
                    if (srcA != 0)
                    {
                        // Scaling with (a·m+255)>>8 yields 255 only when both the color alpha and
                        // the mask are 255. That is the only case that takes the opaque shortcut.
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                        if (srcA == 255)
                        {
                            dst[dstOffset + 4 * i] = src1;
                            dst[dstOffset + 4 * i + 1] = src2;
                            dst[dstOffset + 4 * i + 2] = src3;
                            // In the shortcut srcA equals 255, so the pixel ends up fully opaque.
                            dst[dstOffset + 4 * i + 3] = srcA;
                        }
                        else
                        {
                            dst1 = dst[dstOffset + 4 * i];
                            dst2 = dst[dstOffset + 4 * i + 1];
                            dst3 = dst[dstOffset + 4 * i + 2];
                            dstA = dst[dstOffset + 4 * i + 3];
                            // Here the weight uses the byte-rounded alpha, unlike the run form
                            // above, which works from the raw mask and alpha product.
                            srcWeight = srcA / 255d;
                            if (dstA != 255)
                            {
                                outAlpha = dstA / 255d;
                                outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                                dstA = (byte)(outAlpha * 255);
                                srcWeight /= outAlpha;
                            }
                            dstWeight = 1d - srcWeight;
                            dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                            dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                            dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                            dst[dstOffset + 4 * i] = dst1;
                            dst[dstOffset + 4 * i + 1] = dst2;
                            dst[dstOffset + 4 * i + 2] = dst3;
                            dst[dstOffset + 4 * i + 3] = dstA;
                        }
                    }
                }
            }
        }

        #endregion

        #region DisconnectOutline

        /// <summary>
        /// Source pixels are two bytes (value, alpha) and destination pixels are one byte with no
        /// alpha, so the destination is blended as if opaque and no alpha is written. Example: mask
        /// 255 and srcA 128 with src 200 over dst 0 give a weight of 0.502, and 200·0.502≈100.4 is
        /// stored as 100.
        /// </summary>
        internal override void DisconnectOutline(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstValue, srcA, srcValue;
            double srcWeight, dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The source advances two bytes per pixel, the destination one.
                    srcA = src[srcOffset + 2 * i + 1];
                    if (srcA != 0)
                    {
                        srcValue = src[srcOffset + 2 * i];
                        dstValue = dst[dstOffset + i];
                        // The weight is mask·alpha/255², as in the four-byte run form; mask 128
                        // with alpha 255 gives about 0.502.
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;
                        dstWeight = 1 - srcWeight;
                        dstValue = (byte)(dstValue * dstWeight + srcValue * srcWeight);
                        dst[dstOffset + i] = dstValue;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form reads the value from bits 0–7 and the alpha from bits 8–15 of color; bits
        /// above 15 are ignored.
        /// </summary>
        internal override void DisconnectOutline(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstValue;
            byte srcA = (byte)((color >> 8) & 255);
            byte srcValue = (byte)(color & 255);
            double srcWeight, dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // srcA never changes inside the loop, so with a zero-alpha color every
                    // iteration leaves dst as it is.
                    if (srcA != 0)
                    {
                        dstValue = dst[dstOffset + i];
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;
                        dstWeight = 1 - srcWeight;
                        dstValue = (byte)(dstValue * dstWeight + srcValue * srcWeight);
                        dst[dstOffset + i] = dstValue;
                    }
                }
            }

        }

        #endregion

        #region HideAddin

        /// <summary>
        /// Both sides are two-byte value-plus-alpha pixels. Unlike DisconnectOutline, the
        /// destination alpha is read from offset 2·i+1, combined, and written back there.
        /// </summary>
        internal override void HideAddin(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue, srcA, srcValue;
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = src[srcOffset + 2 * i + 1];
                    if (srcA != 0)
                    {
                        srcValue = src[srcOffset + 2 * i];
                        dstValue = dst[dstOffset + 2 * i];
                        dstA = dst[dstOffset + 2 * i + 1];

                        // Uses the same mask·alpha/255² weight as DisconnectOutline.
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;
                        // Uses the same coverage union and weight renormalization as the four-byte
                        // form. With dstA=0 the weight becomes 1, and the value is replaced by the
                        // source value.
                        if (dstA != 255)
                        {
                            outAlpha = dstA / 255d;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstA = (byte)(outAlpha * 255);

                            srcWeight /= outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstValue = (byte)(dstValue * dstWeight + srcValue * srcWeight);
                        dst[dstOffset + 2 * i] = dstValue;
                        // The alpha is written back even when the destination was already opaque,
                        // in which case it stays 255.
                        dst[dstOffset + 2 * i + 1] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form takes the value from bits 0–7 and the alpha from bits 8–15 of color, as
        /// DisconnectOutline's solid form does.
        /// </summary>
        internal override void HideAddin(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue;
            byte srcA = (byte)((color >> 8) & 255);
            byte srcValue = (byte)(color & 255);
            double srcWeight, dstWeight, outAlpha;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (srcA != 0)
                    {
                        dstValue = dst[dstOffset + 2 * i];
                        dstA = dst[dstOffset + 2 * i + 1];

                        // Only the mask byte varies per pixel. The color's value and alpha are
                        // fixed for the whole run.
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;
                        if (dstA != 255)
                        {
                            outAlpha = dstA / 255d;
                            outAlpha = outAlpha + srcWeight - outAlpha * srcWeight;
                            dstA = (byte)(outAlpha * 255);

                            srcWeight /= outAlpha;
                        }
                        dstWeight = 1 - srcWeight;
                        dstValue = (byte)(dstValue * dstWeight + srcValue * srcWeight);
                        dst[dstOffset + 2 * i] = dstValue;
                        dst[dstOffset + 2 * i + 1] = dstA;
                    }
                }
            }
        }

        #endregion

        #region PublishStub

        /// <summary>
        /// Blends four-byte source pixels into three-byte destination pixels at offset 3·i, which
        /// have no alpha byte. The destination is treated as opaque, so no alpha is combined or
        /// stored, and the source alpha only sets the weight.
        /// </summary>
        internal override void PublishStub(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dst1, dst2, dst3, srcA, src1, src2, src3;
            double srcWeight, dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = src[srcOffset + 4 * i + 3];
                    if (srcA != 0)
                    {
                        src1 = src[srcOffset + 4 * i];
                        src2 = src[srcOffset + 4 * i + 1];
                        src3 = src[srcOffset + 4 * i + 2];

                        dst1 = dst[dstOffset + 3 * i];
                        dst2 = dst[dstOffset + 3 * i + 1];
                        dst3 = dst[dstOffset + 3 * i + 2];

                        // There is no alpha renormalization here, because an opaque destination
                        // would leave the weight unchanged anyway.
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;

                        dstWeight = 1 - srcWeight;
                        dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                        dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                        dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                        // Only the three channel bytes are written; the destination stride of 3
                        // differs from the source stride of 4.
                        dst[dstOffset + 3 * i] = dst1;
                        dst[dstOffset + 3 * i + 1] = dst2;
                        dst[dstOffset + 3 * i + 2] = dst3;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form takes alpha from bits 24–31 and channels from bits 16–23, 8–15 and 0–7,
        /// like the four-byte forms, then writes three bytes per pixel.
        /// </summary>
        internal override void PublishStub(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dst1, dst2, dst3;
            byte srcA = (byte)((color >> 24) & 255);
            byte src1 = (byte)((color >> 16) & 255);
            byte src2 = (byte)((color >> 8) & 255);
            byte src3 = (byte)(color & 255);
            double srcWeight, dstWeight;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    if (srcA != 0)
                    {
                        dst1 = dst[dstOffset + 3 * i];
                        dst2 = dst[dstOffset + 3 * i + 1];
                        dst3 = dst[dstOffset + 3 * i + 2];

                        // Example: mask 255 with color alpha 255 gives weight 1, so the three
                        // channel bytes become the color's channels exactly.
                        srcWeight = mask[maskOffset + i] * srcA / 255d / 255d;
                        dstWeight = 1 - srcWeight;
                        dst3 = (byte)(dst3 * dstWeight + src3 * srcWeight);
                        dst2 = (byte)(dst2 * dstWeight + src2 * srcWeight);
                        dst1 = (byte)(dst1 * dstWeight + src1 * srcWeight);
                        dst[dstOffset + 3 * i] = dst1;
                        dst[dstOffset + 3 * i + 1] = dst2;
                        dst[dstOffset + 3 * i + 2] = dst3;
                    }

                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Works in integers. The source is first scaled by the mask. Then each channel becomes
    /// (min(s·Da, d·Sa) + s·(255−Da) + d·(255−Sa) + 255) &gt;&gt; 8, and alpha becomes Sa + Da −
    /// ((Sa·Da+255)&gt;&gt;8). Each term is at most 255·255, so it fits in an int. The class has no
    /// HideAddin overrides, so those calls reach NetworkList and throw NotSupportedException.
    /// </summary>
    internal class OutlineTable : NetworkList
    {
        #region ReduceResource

        internal override void ReduceResource(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // All four source components are unpacked before the mask test, because the
                    // mask scaling below adjusts each of them.
                    srcA = (byte)(src[srcOffset + i] >> 24 & 255);
                    src1 = (byte)((src[srcOffset + i] >> 16) & 255);
                    src2 = (byte)((src[srcOffset + i] >> 8) & 255);
                    src3 = (byte)(src[srcOffset + i] & 255);
                    // Scaling by 255 with (x·255+255)>>8 returns x for every byte value, so this
                    // test only skips arithmetic. Unlike EmulatorLoader, the mask scales the three
                    // channels as well as the alpha.
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Testing alpha after scaling drops pixels whose mask rounds the alpha to 0.
                    // For example, alpha 1 with mask 128 gives (128+255)>>8=1, but alpha 1 with
                    // mask 0 never gets here.
                    if (srcA != 0)
                    {
                        dstA = (byte)((dst[dstOffset + i] >> 24) & 255);
                        dst1 = (byte)((dst[dstOffset + i] >> 16) & 255);
                        dst2 = (byte)((dst[dstOffset + i] >> 8) & 255);
                        dst3 = (byte)(dst[dstOffset + i] & 255);

                        // ad and id are the transparent shares 255−Da and 255−Sa used in the
                        // channel formula.
                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        // Example with both pixels opaque: s=100 and d=200 give min(25500,
                        // 51000)=25500, and both other terms are 0, so (25500+255)>>8=100, the
                        // smaller channel. With a transparent destination (Da=0, d=0) the result
                        // is (255·s+255)>>8=s.
                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);
                        // Integer union of the alphas. Sa=Da=255 gives 510−255=255, and Sa=128
                        // with Da=0 gives 128−0=128.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        dst[dstOffset + i] = ((dstA << 24) + (dst1 << 16) + (dst2 << 8) + dst3);
                    }
                }
            }
        }
        /// <summary>
        /// The solid form unpacks color again on every pixel, because the mask scaling overwrites
        /// the local copies.
        /// </summary>
        internal override void ReduceResource(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 255);
                    src1 = (byte)((color >> 16) & 255);
                    src2 = (byte)((color >> 8) & 255);
                    src3 = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Uses the same per-pixel arithmetic as the run form; only the source of the
                    // four components differs.
                    if (srcA != 0)
                    {
                        dstA = (byte)((dst[dstOffset + i] >> 24) & 255);
                        dst1 = (byte)((dst[dstOffset + i] >> 16) & 255);
                        dst2 = (byte)((dst[dstOffset + i] >> 8) & 255);
                        dst3 = (byte)(dst[dstOffset + i] & 255);

                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        dst[dstOffset + i] = ((dstA << 24) + (dst1 << 16) + (dst2 << 8) + dst3);
                    }
                }

            }
        }
        /// <summary>
        /// Four-byte pixels in the layout used by EmulatorLoader: c1, c2, c3 at offsets 0–2 and
        /// alpha at 3, with stride 4.
        /// </summary>
        internal override void ReduceResource(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    src1 = src[srcOffset + 4 * i];
                    src2 = src[srcOffset + 4 * i + 1];
                    src3 = src[srcOffset + 4 * i + 2];
                    srcA = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Destination bytes are read only for pixels that still have source alpha
                    // after scaling.
                    if (srcA != 0)
                    {
                        dst1 = dst[dstOffset + 4 * i];
                        dst2 = dst[dstOffset + 4 * i + 1];
                        dst3 = dst[dstOffset + 4 * i + 2];
                        dstA = dst[dstOffset + 4 * i + 3];

                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);
                        // The combined alpha is stored at offset 4·i+3 along with the three
                        // channels.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        dst[dstOffset + 4 * i] = dst1;
                        dst[dstOffset + 4 * i + 1] = dst2;
                        dst[dstOffset + 4 * i + 2] = dst3;
                        dst[dstOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form writes into four-byte pixels. The components come from the color's bits
        /// 24–31 (alpha), 16–23, 8–15 and 0–7.
        /// </summary>
        internal override void ReduceResource(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)(color >> 24 & 255);
                    src1 = (byte)((color >> 16) & 255);
                    src2 = (byte)((color >> 8) & 255);
                    src3 = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        dst1 = dst[dstOffset + 4 * i];
                        dst2 = dst[dstOffset + 4 * i + 1];
                        dst3 = dst[dstOffset + 4 * i + 2];
                        dstA = dst[dstOffset + 4 * i + 3];

                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        // These are the same channel and alpha formulas as the int forms, applied
                        // to unpacked bytes.
                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));

                        dst[dstOffset + 4 * i] = dst1;
                        dst[dstOffset + 4 * i + 1] = dst2;
                        dst[dstOffset + 4 * i + 2] = dst3;
                        dst[dstOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        #endregion

        #region PublishStub

        /// <summary>
        /// The destination has three bytes and no alpha. dstA is fixed at 255, so ad is 0 and each
        /// channel reduces to (min(s·255, d·Sa) + d·(255−Sa) + 255) &gt;&gt; 8; no alpha is
        /// written.
        /// </summary>
        internal override void PublishStub(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {

                    src1 = src[srcOffset + 4 * i];
                    src2 = src[srcOffset + 4 * i + 1];
                    src3 = src[srcOffset + 4 * i + 2];
                    srcA = src[srcOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // The source alpha after mask scaling decides whether the pixel is touched at
                    // all.
                    if (srcA != 0)
                    {
                        dst1 = dst[dstOffset + 3 * i];
                        dst2 = dst[dstOffset + 3 * i + 1];
                        dst3 = dst[dstOffset + 3 * i + 2];
                        dstA = 255;

                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        // Example: s=100, d=200, Sa=128 give min(25500, 25600)=25500 plus
                        // 200·127=25400, and (50900+255)>>8=199.
                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);

                        dst[dstOffset + 3 * i] = dst1;
                        dst[dstOffset + 3 * i + 1] = dst2;
                        dst[dstOffset + 3 * i + 2] = dst3;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form writes into three-byte pixels, using alpha from bits 24–31 and channels
        /// from the three lower bytes of color.
        /// </summary>
        internal override void PublishStub(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dst1, dst2, dst3, srcA, src1, src2, src3;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)(color >> 24 & 255);
                    src1 = (byte)(color >> 16 & 255);
                    src2 = (byte)(color >> 8 & 255);
                    src3 = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // After scaling, a zero alpha leaves the pixel as it is, just as in the run
                    // form.
                    if (srcA != 0)
                    {
                        dst1 = dst[dstOffset + 3 * i];
                        dst2 = dst[dstOffset + 3 * i + 1];
                        dst3 = dst[dstOffset + 3 * i + 2];
                        dstA = 255;

                        byte ad = (byte)(255 - dstA);
                        byte id = (byte)(255 - srcA);

                        // Because dstA is 255, the ad term is always zero, and the result mixes
                        // only the minimum term and d·(255−Sa).
                        dst1 = (byte)(((Math.Min(src1 * dstA, dst1 * srcA)) + src1 * ad + dst1 * id + 255) >> 8);
                        dst2 = (byte)(((Math.Min(src2 * dstA, dst2 * srcA)) + src2 * ad + dst2 * id + 255) >> 8);
                        dst3 = (byte)(((Math.Min(src3 * dstA, dst3 * srcA)) + src3 * ad + dst3 * id + 255) >> 8);

                        dst[dstOffset + 3 * i] = dst1;
                        dst[dstOffset + 3 * i + 1] = dst2;
                        dst[dstOffset + 3 * i + 2] = dst3;
                    }
                }
            }
        }

        #endregion

        #region DisconnectOutline

        /// <summary>
        /// The one-byte destination is treated as opaque, so dstA and ad are constants set once,
        /// with ad equal to 0. Source pixels are two bytes (value, alpha), and the destination
        /// advances one byte per pixel.
        /// </summary>
        internal override void DisconnectOutline(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue, srcA, srcValue;
            dstA = 255;
            byte ad = (byte)(255 - dstA);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcValue = src[srcOffset + 2 * i];
                    srcA = src[srcOffset + 2 * i + 1];
                    // Only the alpha byte is scaled by the mask here; srcValue is used as read.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        dstValue = dst[dstOffset + i];

                        byte id = (byte)(255 - srcA);

                        // Example: srcValue=100, dstValue=200, srcA=128 give min(25500,
                        // 25600)=25500 plus 200·127=25400, and (50900+255)>>8=199.
                        dstValue = (byte)(((Math.Min(srcValue * dstA, dstValue * srcA)) + srcValue * ad + dstValue * id + 255) >> 8);

                        dst[dstOffset + i] = dstValue;
                    }
                }
            }
        }
        /// <summary>
        /// The solid form writes into one-byte pixels, with the value in bits 0–7 and the alpha in
        /// bits 8–15 of color.
        /// </summary>
        internal override void DisconnectOutline(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstValue, srcA, srcValue;
            dstA = 255;
            byte ad = (byte)(255 - dstA);
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha and value are read from color again on each pixel, because the mask
                    // scaling below overwrites srcA.
                    srcA = (byte)((color >> 8) & 255);
                    srcValue = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        dstValue = dst[dstOffset + i];

                        byte id = (byte)(255 - srcA);

                        // Uses the same reduced formula as the run form, with ad equal to 0
                        // because the destination is taken as opaque.
                        dstValue = (byte)(((Math.Min(srcValue * dstA, dstValue * srcA)) + srcValue * ad + dstValue * id + 255) >> 8);

                        dst[dstOffset + i] = dstValue;
                    }
                }
            }
        }

        #endregion
    }
}
