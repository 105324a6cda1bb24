/*
 * Blends a source into a destination span through one per-channel formula, repeated across eight
 * overloads that differ only in how pixels are stored: packed ints, strided bytes, or a single
 * packed colour instead of a source array. Every overload follows the same steps for each pixel.
 * It skips the pixel if its mask value fails a lower threshold, unpacks the source, and scales it
 * by the mask when coverage is below an upper threshold. It skips again if the scaled alpha fails
 * its own threshold, then reads the destination, blends each channel and writes the result back.
 * Pixels rejected by either check keep their destination value, and the class declares no fields,
 * so each call works only from its arguments and locals. Every threshold, shift, stride, channel
 * offset and rounding term comes from a PaneManagerContextEditor.SaveLine call, so a change to one
 * overload has to be repeated in the matching lines of the others.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Compositing routines that blend source pixels onto a destination span, each source pixel
    /// weighted by a coverage mask. The BlendRgba overloads keep destination alpha, the
    /// BlendRgb overloads treat the backdrop as having a fixed alpha that is never stored, and
    /// the BlendGray overloads work on a single gray channel.
    /// </summary>
    internal class HardLightBlendCompositor : BlendCompositor
    {
        /// <summary>
        /// The class has no fields to initialise, so construction does nothing and each blend call
        /// depends only on the arrays and offsets passed to it.
        /// </summary>
        public HardLightBlendCompositor() { }

        /// <summary>
        /// Blends a run of packed-integer source pixels onto packed-integer destination pixels.
        /// Pixel i reads source index srcOffset + i, mask index maskOffset + i and
        /// destination index dstOffset + i. No bounds are checked, so the caller must make
        /// all three ranges at least count long. A zero or negative count leaves the
        /// destination untouched.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // The loop start and step come from SaveLine calls, and the same i indexes src, mask
            // and dst, so the three spans move in lockstep. A span shorter than the run makes the
            // array access throw IndexOutOfRangeException; nothing clamps it.
            for (int i = PaneManagerContextEditor.SaveLine(60798); i < count; i += PaneManagerContextEditor.SaveLine(60966))
            {
                // First check: a mask value that is not above the threshold skips the pixel before
                // the source is unpacked, so neither source nor destination is read and the
                // destination word stays as it was.
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(60802))
                {
                    // Shift binds tighter than &, so each channel is (word >> shift) & mask, and
                    // the cast to byte then keeps only the low eight bits of that result.
                    byte srcAlpha = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(60806) & PaneManagerContextEditor.SaveLine(60810));
                    byte srcColor0 = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(60814) & PaneManagerContextEditor.SaveLine(60818));
                    byte srcColor1 = (byte)(src[srcOffset + i] >> PaneManagerContextEditor.SaveLine(60822) & PaneManagerContextEditor.SaveLine(60826));
                    // The last channel needs no shift: it sits in the lowest bits and is isolated
                    // by the mask alone.
                    byte srcColor2 = (byte)(src[srcOffset + i] & PaneManagerContextEditor.SaveLine(60830));

                    // Only partial coverage scales the channels. At full coverage the stored
                    // values are used as they are, which saves a multiply and avoids rounding
                    // drift on opaque pixels.
                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(60834))
                    {
                        // Addition binds tighter than shift, so this computes (channel * mask +
                        // rounding) >> shift in int and narrows only the final value. For example,
                        // a channel of 200 with a mask byte of 100 gives a product of 20000 before
                        // the rounding term and shift, well inside int range.
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(60838) >> PaneManagerContextEditor.SaveLine(60842));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(60838) >> PaneManagerContextEditor.SaveLine(60842));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(60838) >> PaneManagerContextEditor.SaveLine(60842));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(60838) >> PaneManagerContextEditor.SaveLine(60842));
                    }

                    // Second check, made on the scaled alpha: partial coverage can reduce alpha
                    // enough to fail here even when the stored alpha would pass. A pixel that
                    // fails leaves dst untouched, and its destination word is never read.
                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(60846))
                    {
                        // The destination is unpacked with the same shift-and-mask pattern as the
                        // source, and only once the pixel is known to be written.
                        byte dstAlpha = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(60850) & PaneManagerContextEditor.SaveLine(60854));
                        byte dstColor0 = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(60858) & PaneManagerContextEditor.SaveLine(60862));
                        byte dstColor1 = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(60866) & PaneManagerContextEditor.SaveLine(60870));
                        byte dstColor2 = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(60874));

                        // These complements carry each layer's colour through where the other
                        // layer is transparent: srcColor * invDstAlpha and dstColor * invSrcAlpha
                        // are added in both branches of every channel formula below.
                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(60878) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(60882) - srcAlpha);

                        // Computed once per pixel and used by all three channel formulas as the
                        // base of their second branch. With srcAlpha 200 and dstAlpha 100 it is
                        // 20000.
                        int alphaProduct = srcAlpha * dstAlpha;

                        // The branch is chosen per channel by comparing the scaled source colour
                        // with srcAlpha. Below it, the first branch uses the scaled product of
                        // source and destination colour. Otherwise the second branch starts from
                        // alphaProduct and subtracts the scaled product of the gaps (dstAlpha -
                        // dstColor0) and (srcAlpha - srcColor0). Both branches add the two
                        // complement terms; only the second adds a rounding value. The whole
                        // conditional is shifted once and then narrowed. The bytes promote to int,
                        // so a gap can be negative without wrapping.
                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(60886) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(60898) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(60890) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(60894)) >> PaneManagerContextEditor.SaveLine(60902));
                        // Same shape as the first channel with its own SaveLine values; the three
                        // channel lines are kept structurally identical so every colour is treated
                        // alike.
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(60906) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(60918) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(60910) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(60914)) >> PaneManagerContextEditor.SaveLine(60922));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(60926) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(60938) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(60930) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(60934)) >> PaneManagerContextEditor.SaveLine(60942));
                        // The new alpha adds both alphas and removes their rounded, shifted
                        // product. It is assigned only after the three colour lines, because those
                        // still need the old dstAlpha in their gap terms and complements.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + PaneManagerContextEditor.SaveLine(60946) >> PaneManagerContextEditor.SaveLine(60950)));

                        // Repacks with shifts from SaveLine, mirroring the unpack above, combines
                        // the parts with + and replaces the whole destination word for this pixel.
                        dst[dstOffset + i] = (dstAlpha << PaneManagerContextEditor.SaveLine(60954)) + (dstColor0 << PaneManagerContextEditor.SaveLine(60958)) + (dstColor1 << PaneManagerContextEditor.SaveLine(60962)) + dstColor2;
                    }
                }
            }
        }

        /// <summary>
        /// This is the same blend as the array overload above, except that the source is one packed
        /// colour applied to every covered pixel. Only the mask varies along the run, read at
        /// maskOffset + i.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Same loop as the array overload, except that only mask and dst are indexed by i,
            // because the source colour does not vary along the run.
            for (int i = PaneManagerContextEditor.SaveLine(60970); i < count; i += PaneManagerContextEditor.SaveLine(61138))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(60974))
                {
                    // The colour is unpacked only for pixels that pass the mask check, so a run
                    // with no coverage never extracts it at all.
                    byte srcAlpha = (byte)(color >> PaneManagerContextEditor.SaveLine(60978) & PaneManagerContextEditor.SaveLine(60982));
                    byte srcColor0 = (byte)(color >> PaneManagerContextEditor.SaveLine(60986) & PaneManagerContextEditor.SaveLine(60990));
                    byte srcColor1 = (byte)(color >> PaneManagerContextEditor.SaveLine(60994) & PaneManagerContextEditor.SaveLine(60998));
                    byte srcColor2 = (byte)(color & PaneManagerContextEditor.SaveLine(61002));

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61006))
                    {
                        // Because this scales srcAlpha in place, the value must come freshly from
                        // color on every iteration and must not be hoisted out of the
                        // loop.
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61010) >> PaneManagerContextEditor.SaveLine(61014));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61010) >> PaneManagerContextEditor.SaveLine(61014));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61010) >> PaneManagerContextEditor.SaveLine(61014));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61010) >> PaneManagerContextEditor.SaveLine(61014));
                    }

                    // The scaled alpha varies with the mask byte, so this check has to stay inside
                    // the loop even though the colour is fixed.
                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61018))
                    {
                        byte dstAlpha = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(61022) & PaneManagerContextEditor.SaveLine(61026));
                        byte dstColor0 = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(61030) & PaneManagerContextEditor.SaveLine(61034));
                        byte dstColor1 = (byte)(dst[dstOffset + i] >> PaneManagerContextEditor.SaveLine(61038) & PaneManagerContextEditor.SaveLine(61042));
                        byte dstColor2 = (byte)(dst[dstOffset + i] & PaneManagerContextEditor.SaveLine(61046));

                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61050) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61054) - srcAlpha);

                        // Recomputed per pixel because srcAlpha changes with the mask and dstAlpha
                        // changes with the destination word.
                        int alphaProduct = srcAlpha * dstAlpha;

                        // Identical to the packed-array formula. No helper is shared between
                        // overloads, so a change to the blend has to be made in each of them.
                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(61058) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(61070) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61062) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61066)) >> PaneManagerContextEditor.SaveLine(61074));
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(61078) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(61090) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61082) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61086)) >> PaneManagerContextEditor.SaveLine(61094));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(61098) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(61110) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61102) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61106)) >> PaneManagerContextEditor.SaveLine(61114));
                        // Must come after the three colour lines, which read the original
                        // dstAlpha.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + PaneManagerContextEditor.SaveLine(61118) >> PaneManagerContextEditor.SaveLine(61122)));

                        // Writes the full packed word back, and only for pixels that passed both
                        // checks.
                        dst[dstOffset + i] = (dstAlpha << PaneManagerContextEditor.SaveLine(61126)) + (dstColor0 << PaneManagerContextEditor.SaveLine(61130)) + (dstColor1 << PaneManagerContextEditor.SaveLine(61134)) + dstColor2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the RGBA blend. Each pixel spans a stride of bytes from SaveLine,
        /// read into colour0, colour1, colour2 and alpha at per-channel offsets. src and dst share
        /// that layout, while the mask keeps one byte per pixel, indexed by i.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // i counts pixels, not bytes: byte positions are derived by multiplying i by the
            // stride, while the mask uses i directly.
            for (int i = PaneManagerContextEditor.SaveLine(61142); i < count; i += PaneManagerContextEditor.SaveLine(61326))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61146))
                {
                    // srcOffset is a byte position in src, added before the stride multiple, so it
                    // need not fall on a pixel boundary relative to the array start.
                    byte srcColor0 = src[srcOffset + PaneManagerContextEditor.SaveLine(61150) * i];
                    byte srcColor1 = src[srcOffset + PaneManagerContextEditor.SaveLine(61154) * i + PaneManagerContextEditor.SaveLine(61158)];
                    byte srcColor2 = src[srcOffset + PaneManagerContextEditor.SaveLine(61162) * i + PaneManagerContextEditor.SaveLine(61166)];
                    byte srcAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(61170) * i + PaneManagerContextEditor.SaveLine(61174)];

                    // Alpha and all three colours are each multiplied by the coverage and shifted,
                    // so the blend below sees coverage-weighted values exactly as the packed
                    // overloads do.
                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61178))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61182) >> PaneManagerContextEditor.SaveLine(61186));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61182) >> PaneManagerContextEditor.SaveLine(61186));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61182) >> PaneManagerContextEditor.SaveLine(61186));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61182) >> PaneManagerContextEditor.SaveLine(61186));
                    }

                    // Skips the pixel when the coverage-scaled alpha fails the threshold; the
                    // destination bytes are then neither read nor written.
                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61190))
                    {
                        // Destination bytes are read with the source's index pattern, but from
                        // dstOffset, with stride and offsets from their own SaveLine calls.
                        byte dstColor0 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61194) * i];
                        byte dstColor1 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61198) * i + PaneManagerContextEditor.SaveLine(61202)];
                        byte dstColor2 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61206) * i + PaneManagerContextEditor.SaveLine(61210)];
                        byte dstAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(61214) * i + PaneManagerContextEditor.SaveLine(61218)];

                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61222) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61226) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        // Same branching per-channel formula as the packed overloads; only the
                        // storage of the operands differs.
                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(61230) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(61242) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61234) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61238)) >> PaneManagerContextEditor.SaveLine(61246));
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(61250) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(61262) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61254) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61258)) >> PaneManagerContextEditor.SaveLine(61266));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(61270) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(61282) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61274) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61278)) >> PaneManagerContextEditor.SaveLine(61286));
                        // Updated last because the colour lines above depend on the previous
                        // destination alpha.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + PaneManagerContextEditor.SaveLine(61290) >> PaneManagerContextEditor.SaveLine(61294)));

                        // Each of the four bytes is written separately; a pixel rejected by either
                        // check keeps all of its bytes.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61298) * i] = dstColor0;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61302) * i + PaneManagerContextEditor.SaveLine(61306)] = dstColor1;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61310) * i + PaneManagerContextEditor.SaveLine(61314)] = dstColor2;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61318) * i + PaneManagerContextEditor.SaveLine(61322)] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed colour onto strided byte pixels, so source and destination use
        /// different layouts: the colour is unpacked with shifts and masks, and the destination is
        /// read byte by byte at the stride.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            for (int i = PaneManagerContextEditor.SaveLine(61330); i < count; i += PaneManagerContextEditor.SaveLine(61514))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61334))
                {
                    // Unpacked for each covered pixel because the coverage scaling below
                    // overwrites these locals, so the next pixel must start again from color.
                    byte srcAlpha = (byte)(color >> PaneManagerContextEditor.SaveLine(61338) & PaneManagerContextEditor.SaveLine(61342));
                    byte srcColor0 = (byte)(color >> PaneManagerContextEditor.SaveLine(61346) & PaneManagerContextEditor.SaveLine(61350));
                    byte srcColor1 = (byte)(color >> PaneManagerContextEditor.SaveLine(61354) & PaneManagerContextEditor.SaveLine(61358));
                    byte srcColor2 = (byte)(color & PaneManagerContextEditor.SaveLine(61362));

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61366))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61370) >> PaneManagerContextEditor.SaveLine(61374));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61370) >> PaneManagerContextEditor.SaveLine(61374));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61370) >> PaneManagerContextEditor.SaveLine(61374));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61370) >> PaneManagerContextEditor.SaveLine(61374));
                    }

                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61378))
                    {
                        // dstOffset is a byte position; pixel i starts at dstOffset plus i times
                        // the stride from SaveLine.
                        byte dstColor0 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61382) * i];
                        byte dstColor1 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61386) * i + PaneManagerContextEditor.SaveLine(61390)];
                        byte dstColor2 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61394) * i + PaneManagerContextEditor.SaveLine(61398)];
                        byte dstAlpha = dst[dstOffset + PaneManagerContextEditor.SaveLine(61402) * i + PaneManagerContextEditor.SaveLine(61406)];

                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61410) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61414) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(61418) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(61430) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61422) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61426)) >> PaneManagerContextEditor.SaveLine(61434));
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(61438) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(61450) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61442) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61446)) >> PaneManagerContextEditor.SaveLine(61454));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(61458) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(61470) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61462) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61466)) >> PaneManagerContextEditor.SaveLine(61474));
                        // Assigned after the colours, which still need the old destination alpha.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + PaneManagerContextEditor.SaveLine(61478) >> PaneManagerContextEditor.SaveLine(61482)));

                        // Bytes are written back to the same positions they were read from.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61486) * i] = dstColor0;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61490) * i + PaneManagerContextEditor.SaveLine(61494)] = dstColor1;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61498) * i + PaneManagerContextEditor.SaveLine(61502)] = dstColor2;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61506) * i + PaneManagerContextEditor.SaveLine(61510)] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// RGB blend onto strided bytes where only the source carries alpha: no destination alpha
        /// byte is read, and the destination stride and channel offsets come from their own
        /// SaveLine calls.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Set once before the loop and never reassigned, so every pixel in the run blends
            // against the same backdrop alpha.
            byte dstAlpha = (byte)PaneManagerContextEditor.SaveLine(61518);

            for (int i = PaneManagerContextEditor.SaveLine(61522); i < count; i += PaneManagerContextEditor.SaveLine(61682))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61526))
                {
                    // The source is still read with an alpha byte per pixel; only the destination
                    // lacks one.
                    byte srcColor0 = src[srcOffset + PaneManagerContextEditor.SaveLine(61530) * i];
                    byte srcColor1 = src[srcOffset + PaneManagerContextEditor.SaveLine(61534) * i + PaneManagerContextEditor.SaveLine(61538)];
                    byte srcColor2 = src[srcOffset + PaneManagerContextEditor.SaveLine(61542) * i + PaneManagerContextEditor.SaveLine(61546)];
                    byte srcAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(61550) * i + PaneManagerContextEditor.SaveLine(61554)];

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61558))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61562) >> PaneManagerContextEditor.SaveLine(61566));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61562) >> PaneManagerContextEditor.SaveLine(61566));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61562) >> PaneManagerContextEditor.SaveLine(61566));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61562) >> PaneManagerContextEditor.SaveLine(61566));
                    }

                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61570))
                    {
                        byte dstColor0 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61574) * i];
                        byte dstColor1 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61578) * i + PaneManagerContextEditor.SaveLine(61582)];
                        byte dstColor2 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61586) * i + PaneManagerContextEditor.SaveLine(61590)];

                        // Although recomputed per pixel, this value is the same on every iteration
                        // because dstAlpha never changes in this method.
                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61594) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61598) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        // Same formula as the RGBA overloads. With dstAlpha fixed, alphaProduct
                        // and the gap terms vary only with the source alpha and the colours.
                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(61602) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(61614) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61606) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61610)) >> PaneManagerContextEditor.SaveLine(61618));
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(61622) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(61634) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61626) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61630)) >> PaneManagerContextEditor.SaveLine(61638));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(61642) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(61654) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61646) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61650)) >> PaneManagerContextEditor.SaveLine(61658));

                        // No alpha is stored, unlike BlendRgba. The backdrop alpha is assumed
                        // again on the next call.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61662) * i] = dstColor0;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61666) * i + PaneManagerContextEditor.SaveLine(61670)] = dstColor1;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61674) * i + PaneManagerContextEditor.SaveLine(61678)] = dstColor2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the RGB blend: the packed colour supplies alpha and three
        /// channels, and only three destination bytes per pixel are touched.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Fixed backdrop alpha for the whole run, as in the array form of BlendRgb.
            byte dstAlpha = (byte)PaneManagerContextEditor.SaveLine(61686);

            for (int i = PaneManagerContextEditor.SaveLine(61690); i < count; i += PaneManagerContextEditor.SaveLine(61850))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61694))
                {
                    // Read from color on each covered pixel so that the mask scaling below always
                    // starts from the packed values.
                    byte srcAlpha = (byte)(color >> PaneManagerContextEditor.SaveLine(61698) & PaneManagerContextEditor.SaveLine(61702));
                    byte srcColor0 = (byte)(color >> PaneManagerContextEditor.SaveLine(61706) & PaneManagerContextEditor.SaveLine(61710));
                    byte srcColor1 = (byte)(color >> PaneManagerContextEditor.SaveLine(61714) & PaneManagerContextEditor.SaveLine(61718));
                    byte srcColor2 = (byte)(color & PaneManagerContextEditor.SaveLine(61722));

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61726))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61730) >> PaneManagerContextEditor.SaveLine(61734));
                        srcColor0 = (byte)(srcColor0 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61730) >> PaneManagerContextEditor.SaveLine(61734));
                        srcColor1 = (byte)(srcColor1 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61730) >> PaneManagerContextEditor.SaveLine(61734));
                        srcColor2 = (byte)(srcColor2 * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61730) >> PaneManagerContextEditor.SaveLine(61734));
                    }

                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61738))
                    {
                        byte dstColor0 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61742) * i];
                        byte dstColor1 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61746) * i + PaneManagerContextEditor.SaveLine(61750)];
                        byte dstColor2 = dst[dstOffset + PaneManagerContextEditor.SaveLine(61754) * i + PaneManagerContextEditor.SaveLine(61758)];

                        // The same for every pixel, because dstAlpha is fixed for the call.
                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61762) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61766) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        // Blend formula as in the other overloads; no alpha update follows because
                        // this method stores none.
                        dstColor0 = (byte)((PaneManagerContextEditor.SaveLine(61770) * srcColor0 < srcAlpha ? PaneManagerContextEditor.SaveLine(61782) * srcColor0 * dstColor0 + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61774) * (dstAlpha - dstColor0) * (srcAlpha - srcColor0) + srcColor0 * invDstAlpha + dstColor0 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61778)) >> PaneManagerContextEditor.SaveLine(61786));
                        dstColor1 = (byte)((PaneManagerContextEditor.SaveLine(61790) * srcColor1 < srcAlpha ? PaneManagerContextEditor.SaveLine(61802) * srcColor1 * dstColor1 + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61794) * (dstAlpha - dstColor1) * (srcAlpha - srcColor1) + srcColor1 * invDstAlpha + dstColor1 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61798)) >> PaneManagerContextEditor.SaveLine(61806));
                        dstColor2 = (byte)((PaneManagerContextEditor.SaveLine(61810) * srcColor2 < srcAlpha ? PaneManagerContextEditor.SaveLine(61822) * srcColor2 * dstColor2 + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61814) * (dstAlpha - dstColor2) * (srcAlpha - srcColor2) + srcColor2 * invDstAlpha + dstColor2 * invSrcAlpha + PaneManagerContextEditor.SaveLine(61818)) >> PaneManagerContextEditor.SaveLine(61826));

                        // Only the three colour positions are written, so any other byte within a
                        // pixel's stride is left as it was.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61830) * i] = dstColor0;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61834) * i + PaneManagerContextEditor.SaveLine(61838)] = dstColor1;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(61842) * i + PaneManagerContextEditor.SaveLine(61846)] = dstColor2;
                    }
                }
            }
        }

        /// <summary>
        /// Gray blend from a strided source holding gray and alpha per pixel into a destination
        /// with one byte per pixel, indexed by dstOffset + i like the mask.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Fixed backdrop alpha for the whole run; no destination alpha is read.
            byte dstAlpha = (byte)PaneManagerContextEditor.SaveLine(61854);

            for (int i = PaneManagerContextEditor.SaveLine(61858); i < count; i += PaneManagerContextEditor.SaveLine(61922))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61862))
                {
                    // Gray and alpha are read at the source stride and the alpha offset from
                    // SaveLine; the destination below has no stride.
                    byte srcGray = src[srcOffset + PaneManagerContextEditor.SaveLine(61866) * i];
                    byte srcAlpha = src[srcOffset + PaneManagerContextEditor.SaveLine(61870) * i + PaneManagerContextEditor.SaveLine(61874)];

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61878))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61882) >> PaneManagerContextEditor.SaveLine(61886));
                        srcGray = (byte)(srcGray * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61882) >> PaneManagerContextEditor.SaveLine(61886));
                    }

                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61890))
                    {
                        // The destination has one byte per pixel, so its index follows i exactly
                        // as the mask's does.
                        byte dstGray = dst[dstOffset + i];

                        // Constant across the run because dstAlpha is.
                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61894) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61898) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        // Single-channel version of the colour formula with the same branch
                        // choice: the scaled gray compared with srcAlpha selects the product term
                        // or the gap-product term.
                        dstGray = (byte)((PaneManagerContextEditor.SaveLine(61902) * srcGray < srcAlpha ? PaneManagerContextEditor.SaveLine(61914) * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61906) * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + PaneManagerContextEditor.SaveLine(61910)) >> PaneManagerContextEditor.SaveLine(61918));

                        // Only pixels that passed both checks are written.
                        dst[dstOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour gray blend: alpha is taken from color with a shift and mask, and gray from
        /// its lowest bits.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Fixed backdrop alpha, shared by every pixel of the run.
            byte dstAlpha = (byte)PaneManagerContextEditor.SaveLine(61926);

            for (int i = PaneManagerContextEditor.SaveLine(61930); i < count; i += PaneManagerContextEditor.SaveLine(61994))
            {
                if (mask[maskOffset + i] > (uint)PaneManagerContextEditor.SaveLine(61934))
                {
                    // Unpacked afresh for each covered pixel because the coverage scaling below
                    // overwrites both locals.
                    byte srcAlpha = (byte)(color >> PaneManagerContextEditor.SaveLine(61938) & PaneManagerContextEditor.SaveLine(61942));
                    byte srcGray = (byte)(color & PaneManagerContextEditor.SaveLine(61946));

                    if (mask[maskOffset + i] < PaneManagerContextEditor.SaveLine(61950))
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61954) >> PaneManagerContextEditor.SaveLine(61958));
                        srcGray = (byte)(srcGray * mask[maskOffset + i] + PaneManagerContextEditor.SaveLine(61954) >> PaneManagerContextEditor.SaveLine(61958));
                    }

                    if (srcAlpha > (uint)PaneManagerContextEditor.SaveLine(61962))
                    {
                        // The destination byte is read only after both checks have passed.
                        byte dstGray = dst[dstOffset + i];

                        byte invDstAlpha = (byte)(PaneManagerContextEditor.SaveLine(61966) - dstAlpha);
                        byte invSrcAlpha = (byte)(PaneManagerContextEditor.SaveLine(61970) - srcAlpha);

                        int alphaProduct = srcAlpha * dstAlpha;

                        // Same single-channel formula as the array form of BlendGray.
                        dstGray = (byte)((PaneManagerContextEditor.SaveLine(61974) * srcGray < srcAlpha ? PaneManagerContextEditor.SaveLine(61986) * srcGray * dstGray + srcGray * invDstAlpha + dstGray * invSrcAlpha : alphaProduct - PaneManagerContextEditor.SaveLine(61978) * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * invDstAlpha + dstGray * invSrcAlpha + PaneManagerContextEditor.SaveLine(61982)) >> PaneManagerContextEditor.SaveLine(61990));

                        // Stores the blended gray in place; rejected pixels keep their byte.
                        dst[dstOffset + i] = dstGray;
                    }
                }
            }
        }
    }
}
