/*
 * Composites a run of pixels onto a destination row using a multiply-style blend, with a coverage
 * mask controlling how strongly each source pixel applies. For each of `count` pixels, the mask
 * byte first decides whether the pixel is touched at all, then scales the source alpha. Source and
 * destination colours are premultiplied by their alphas and combined as their product plus each
 * side weighted by the other's inverse alpha; where the layout carries alpha, a combined alpha is
 * stored too. Ten overrides of the `BlendCompositor` hooks cover five layouts: packed ints,
 * four-channel bytes, three-channel bytes, grey, and grey-with-alpha. Each layout takes either a
 * per-pixel source or one fixed colour. Every numeric constant comes from
 * `PaneManagerContextEditor.SaveLine`, and no state is kept between calls.
 */
namespace MivaFen.Inspector {
    
    
    /// <summary>
    /// Blends source pixels into destination rows through a coverage mask
    /// </summary>
    internal class MultiplyBlendCompositor : BlendCompositor {
        
        /// <summary>
        /// The compositor holds no fields, so construction sets nothing; every blend works only
        /// from the arrays, offsets and colour passed to it.
        /// </summary>
        public MultiplyBlendCompositor() {
        }
        
        /// <summary>
        /// Blends packed source pixels into packed destination pixels
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Walks `count` pixels; `i` indexes the source, destination and mask together, so all
            // three must hold at least `count` entries past their offsets.
            for (int i = PaneManagerContextEditor.SaveLine(64638); (i < count); i = (i + PaneManagerContextEditor.SaveLine(64822))) {
                // A mask byte not above this `SaveLine` threshold leaves the destination pixel
                // exactly as it was; no read or write of `dst` happens for it.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(64642))) {
                    // Unpacks the source pixel's alpha by shifting and masking; the `(byte)` cast
                    // keeps each channel within 0–255 for the byte arithmetic below.
                    byte srcA = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(64646)) 
                                    & PaneManagerContextEditor.SaveLine(64650))));
                    // Red, green and blue come out of the same packed int with their own
                    // `SaveLine` shift amounts, in the same layout the repack at the end of this
                    // branch uses.
                    byte srcR = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(64654)) 
                                    & PaneManagerContextEditor.SaveLine(64658))));
                    byte srcG = ((byte)(((src[(srcOffset + i)] >> PaneManagerContextEditor.SaveLine(64662)) 
                                    & PaneManagerContextEditor.SaveLine(64666))));
                    // The lowest channel needs only a mask, no shift, which matches the repack
                    // adding `dstB` without a shift.
                    byte srcB = ((byte)((src[(srcOffset + i)] & PaneManagerContextEditor.SaveLine(64670))));
                    // Partial coverage, meaning a mask below this `SaveLine` bound, reduces the
                    // source alpha. Otherwise, full coverage keeps the pixel's own alpha
                    // unchanged.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(64674))) {
                        // Scales the alpha by the coverage: the product of alpha and mask is
                        // reduced back to a byte by adding one `SaveLine` constant and shifting
                        // right by another.
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(64678)) 
                                        >> PaneManagerContextEditor.SaveLine(64682))));
                    }
                    // After the mask scaling the alpha may have dropped to nothing usable; such
                    // pixels are skipped, so faint coverage can leave the destination untouched.
                    if ((srcA > PaneManagerContextEditor.SaveLine(64686))) {
                        // Premultiplies each source channel by the masked source alpha, using the
                        // same add-and-shift reduction as the mask step, so the blend works in
                        // premultiplied space.
                        byte srcRp = ((byte)((((srcR * srcA) + PaneManagerContextEditor.SaveLine(64690)) 
                                        >> PaneManagerContextEditor.SaveLine(64694))));
                        byte srcGp = ((byte)((((srcG * srcA) + PaneManagerContextEditor.SaveLine(64698)) 
                                        >> PaneManagerContextEditor.SaveLine(64702))));
                        byte srcBp = ((byte)((((srcB * srcA) + PaneManagerContextEditor.SaveLine(64706)) 
                                        >> PaneManagerContextEditor.SaveLine(64710))));
                        // The destination pixel is unpacked with the same shifts and masks as the
                        // source, so both sides share one packed layout.
                        byte dstA = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64714)) 
                                    & PaneManagerContextEditor.SaveLine(64718))));
                        byte dstR = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64722)) 
                                    & PaneManagerContextEditor.SaveLine(64726))));
                        byte dstG = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64730)) 
                                    & PaneManagerContextEditor.SaveLine(64734))));
                        byte dstB = ((byte)((dst[(dstOffset + i)] & PaneManagerContextEditor.SaveLine(64738))));
                        // A destination whose alpha is above this threshold is blended. Otherwise
                        // it counts as empty, and the `else` branch replaces it with the source
                        // outright.
                        if ((dstA > PaneManagerContextEditor.SaveLine(64742))) {
                            // Premultiplies the destination channels by their own alpha before
                            // combining, mirroring the source premultiplication above.
                            byte dstRp = ((byte)((((dstR * dstA) + PaneManagerContextEditor.SaveLine(64746)) 
                                            >> PaneManagerContextEditor.SaveLine(64750))));
                            byte dstGp = ((byte)((((dstG * dstA) + PaneManagerContextEditor.SaveLine(64754)) 
                                            >> PaneManagerContextEditor.SaveLine(64758))));
                            byte dstBp = ((byte)((((dstB * dstA) + PaneManagerContextEditor.SaveLine(64762)) 
                                            >> PaneManagerContextEditor.SaveLine(64766))));
                            // Inverse alphas are a `SaveLine` constant minus each alpha; they
                            // weight the parts of each side not covered by the other.
                            byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(64770) - srcA)));
                            byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(64774) - dstA)));
                            // The blended channel is the product of both premultiplied channels,
                            // plus the source weighted by the destination's inverse alpha, plus
                            // the destination weighted by the source's inverse alpha. The sum is
                            // then reduced by the add-and-shift step.
                            dstR = ((byte)(((((((srcRp * dstRp) + (srcRp * invDstA)) 
                                            + (dstRp * invSrcA)) + PaneManagerContextEditor.SaveLine(64778)) 
                                            >> PaneManagerContextEditor.SaveLine(64782)))));
                            // Green follows the same formula with its own premultiplied values;
                            // the three channels never mix.
                            dstG = ((byte)(((((((srcGp * dstGp) + (srcGp * invDstA)) 
                                            + (dstGp * invSrcA)) + PaneManagerContextEditor.SaveLine(64786)) 
                                            >> PaneManagerContextEditor.SaveLine(64790)))));
                            // Blue likewise; the channel results stay premultiplied until the
                            // division below.
                            dstB = ((byte)(((((((srcBp * dstBp) + (srcBp * invDstA)) 
                                            + (dstBp * invSrcA)) + PaneManagerContextEditor.SaveLine(64794)) 
                                            >> PaneManagerContextEditor.SaveLine(64798)))));
                            // The new alpha is the sum of both alphas minus their reduced product.
                            // This is computed after the colour channels because those used the
                            // old `dstA` through `invDstA` and the premultiplied values.
                            dstA = ((byte)((srcA + (dstA 
                                        - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(64802)) 
                                        >> PaneManagerContextEditor.SaveLine(64806)))))));
                            // Converts the premultiplied red back to straight colour: `(dstR*255 +
                            // dstA/2) / dstA`, capped at 255. For dstR=100 and dstA=200, that is
                            // (25500+100)/200 = 128; for dstR=210 and dstA=200, it gives 268,
                            // capped to 255.
                            dstR = ((byte)(System.Math.Min(byte.MaxValue, ((dstR * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            // Same division for green; adding `dstA >> 1` rounds to the nearest
                            // value instead of truncating.
                            dstG = ((byte)(System.Math.Min(byte.MaxValue, ((dstG * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            // Same for blue; the cap keeps the result within a byte before the
                            // cast.
                            dstB = ((byte)(System.Math.Min(byte.MaxValue, ((dstB * byte.MaxValue) + (dstA >> 1)) / dstA)));
                        }
                        else {
                            // With an empty destination, the straight (not premultiplied) source
                            // colour is copied, so no division is needed in this branch.
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            // The stored alpha is the mask-scaled source alpha, not the source
                            // pixel's raw alpha.
                            dstA = srcA;
                        }
                        // Repacks alpha, red, green and blue with their shifts and adds them into
                        // one int, overwriting the destination pixel in place.
                        dst[(dstOffset + i)] = ((((dstA << PaneManagerContextEditor.SaveLine(64810)) 
                                    + (dstR << PaneManagerContextEditor.SaveLine(64814))) 
                                    + (dstG << PaneManagerContextEditor.SaveLine(64818))) 
                                    + dstB);
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a single packed colour into packed destination pixels
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // The fixed colour's red, green and blue are unpacked once before the loop, since they
            // are the same for every pixel.
            byte colorR = ((byte)(((color >> PaneManagerContextEditor.SaveLine(64826)) 
                        & PaneManagerContextEditor.SaveLine(64830))));
            byte colorG = ((byte)(((color >> PaneManagerContextEditor.SaveLine(64834)) 
                        & PaneManagerContextEditor.SaveLine(64838))));
            byte colorB = ((byte)((color & PaneManagerContextEditor.SaveLine(64842))));
            // Same per-pixel walk as the packed-source overload, but with one colour standing in
            // for the whole source run.
            for (int i = PaneManagerContextEditor.SaveLine(64846); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65010))) {
                // Pixels whose mask byte is not above this threshold are left untouched.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(64850))) {
                    // The colour's alpha is re-extracted for every pixel because the mask scaling
                    // below overwrites `srcA` for the current pixel only.
                    byte srcA = ((byte)(((color >> PaneManagerContextEditor.SaveLine(64854)) 
                                    & PaneManagerContextEditor.SaveLine(64858))));
                    // Partial coverage scales the colour's alpha by the mask byte using the
                    // add-and-shift reduction.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(64862))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(64866)) 
                                        >> PaneManagerContextEditor.SaveLine(64870))));
                    }
                    // A masked alpha not above this threshold leaves the pixel as it was.
                    if ((srcA > PaneManagerContextEditor.SaveLine(64874))) {
                        // Premultiplies the fixed colour by this pixel's masked alpha; the result
                        // can differ per pixel because the mask differs.
                        byte srcRp = ((byte)((((colorR * srcA) + PaneManagerContextEditor.SaveLine(64878)) 
                                        >> PaneManagerContextEditor.SaveLine(64882))));
                        byte srcGp = ((byte)((((colorG * srcA) + PaneManagerContextEditor.SaveLine(64886)) 
                                        >> PaneManagerContextEditor.SaveLine(64890))));
                        byte srcBp = ((byte)((((colorB * srcA) + PaneManagerContextEditor.SaveLine(64894)) 
                                        >> PaneManagerContextEditor.SaveLine(64898))));
                        // Reads the destination pixel's channels from its packed int with the same
                        // shifts as the first overload.
                        byte dstA = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64902)) 
                                    & PaneManagerContextEditor.SaveLine(64906))));
                        byte dstR = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64910)) 
                                    & PaneManagerContextEditor.SaveLine(64914))));
                        byte dstG = ((byte)(((dst[(dstOffset + i)] >> PaneManagerContextEditor.SaveLine(64918)) 
                                    & PaneManagerContextEditor.SaveLine(64922))));
                        byte dstB = ((byte)((dst[(dstOffset + i)] & PaneManagerContextEditor.SaveLine(64926))));
                        // An empty destination, with alpha not above the threshold, takes the
                        // `else` branch and is replaced by the colour.
                        if ((dstA > PaneManagerContextEditor.SaveLine(64930))) {
                            // Premultiplied destination channels feed the
                            // product-plus-inverse-weights formula.
                            byte dstRp = ((byte)((((dstR * dstA) + PaneManagerContextEditor.SaveLine(64934)) 
                                            >> PaneManagerContextEditor.SaveLine(64938))));
                            byte dstGp = ((byte)((((dstG * dstA) + PaneManagerContextEditor.SaveLine(64942)) 
                                            >> PaneManagerContextEditor.SaveLine(64946))));
                            byte dstBp = ((byte)((((dstB * dstA) + PaneManagerContextEditor.SaveLine(64950)) 
                                            >> PaneManagerContextEditor.SaveLine(64954))));
                            // The inverse alphas for the source and destination sides are computed
                            // from the same `SaveLine` base.
                            byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(64958) - srcA)));
                            byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(64962) - dstA)));
                            // Combines the channels exactly as the packed-source overload does:
                            // the product term, plus each side scaled by the other's inverse
                            // alpha.
                            dstR = ((byte)(((((((srcRp * dstRp) + (srcRp * invDstA)) 
                                            + (dstRp * invSrcA)) + PaneManagerContextEditor.SaveLine(64966)) 
                                            >> PaneManagerContextEditor.SaveLine(64970)))));
                            dstG = ((byte)(((((((srcGp * dstGp) + (srcGp * invDstA)) 
                                            + (dstGp * invSrcA)) + PaneManagerContextEditor.SaveLine(64974)) 
                                            >> PaneManagerContextEditor.SaveLine(64978)))));
                            dstB = ((byte)(((((((srcBp * dstBp) + (srcBp * invDstA)) 
                                            + (dstBp * invSrcA)) + PaneManagerContextEditor.SaveLine(64982)) 
                                            >> PaneManagerContextEditor.SaveLine(64986)))));
                            // The combined alpha is computed last, because the lines above still
                            // need the destination's old alpha.
                            dstA = ((byte)((srcA + (dstA 
                                        - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(64990)) 
                                        >> PaneManagerContextEditor.SaveLine(64994)))))));
                            // Divides by the new alpha to undo premultiplication, with rounding
                            // and a 255 cap; see the worked numbers in the first overload.
                            dstR = ((byte)(System.Math.Min(byte.MaxValue, ((dstR * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dstG = ((byte)(System.Math.Min(byte.MaxValue, ((dstG * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dstB = ((byte)(System.Math.Min(byte.MaxValue, ((dstB * byte.MaxValue) + (dstA >> 1)) / dstA)));
                        }
                        else {
                            // Copies the straight colour channels into an empty destination.
                            dstR = colorR;
                            dstG = colorG;
                            dstB = colorB;
                            // Alpha comes from the colour's masked alpha.
                            dstA = srcA;
                        }
                        // Writes the packed result back over the destination pixel.
                        dst[(dstOffset + i)] = ((((dstA << PaneManagerContextEditor.SaveLine(64998)) 
                                    + (dstR << PaneManagerContextEditor.SaveLine(65002))) 
                                    + (dstG << PaneManagerContextEditor.SaveLine(65006))) 
                                    + dstB);
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends four-channel source bytes into four-channel destination bytes
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Four-channel byte rows: pixel `i` starts at offset plus a `SaveLine` stride times
            // `i`, while the mask still advances one byte per pixel.
            for (int i = PaneManagerContextEditor.SaveLine(65014); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65214))) {
                // Pixels whose coverage is not above this threshold keep their bytes unchanged.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65018))) {
                    // Channels are read by position within the pixel as 0, 1 and 2, with alpha at
                    // its own `SaveLine` offset. The same positions are written back later, so
                    // channel order is preserved whatever it is.
                    byte src0 = src[(srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65022) * i))];
                    byte src1 = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65026) * i)) 
                                + PaneManagerContextEditor.SaveLine(65030))];
                    byte src2 = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65034) * i)) 
                                + PaneManagerContextEditor.SaveLine(65038))];
                    // The source alpha byte sits at its own offset within the pixel.
                    byte srcA = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65042) * i)) 
                                + PaneManagerContextEditor.SaveLine(65046))];
                    // Below full coverage, the alpha is scaled by the mask byte.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65050))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65054)) 
                                        >> PaneManagerContextEditor.SaveLine(65058))));
                    }
                    // Skips pixels whose masked alpha is not above this threshold.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65062))) {
                        // Premultiplies the three colour bytes by the masked source alpha.
                        byte src0p = ((byte)((((src0 * srcA) + PaneManagerContextEditor.SaveLine(65066)) 
                                        >> PaneManagerContextEditor.SaveLine(65070))));
                        byte src1p = ((byte)((((src1 * srcA) + PaneManagerContextEditor.SaveLine(65074)) 
                                        >> PaneManagerContextEditor.SaveLine(65078))));
                        byte src2p = ((byte)((((src2 * srcA) + PaneManagerContextEditor.SaveLine(65082)) 
                                        >> PaneManagerContextEditor.SaveLine(65086))));
                        // Destination bytes are read at the same stride and positions as the
                        // source, so both rows must share one layout.
                        byte dst0 = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65090) * i))];
                        byte dst1 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65094) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65098))];
                        byte dst2 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65102) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65106))];
                        // The destination alpha byte decides between blending and plain
                        // replacement.
                        byte dstA = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65110) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65114))];
                        // An empty destination takes the copy branch below.
                        if ((dstA > PaneManagerContextEditor.SaveLine(65118))) {
                            byte dst0p = ((byte)((((dst0 * dstA) + PaneManagerContextEditor.SaveLine(65122)) 
                                            >> PaneManagerContextEditor.SaveLine(65126))));
                            byte dst1p = ((byte)((((dst1 * dstA) + PaneManagerContextEditor.SaveLine(65130)) 
                                            >> PaneManagerContextEditor.SaveLine(65134))));
                            byte dst2p = ((byte)((((dst2 * dstA) + PaneManagerContextEditor.SaveLine(65138)) 
                                            >> PaneManagerContextEditor.SaveLine(65142))));
                            // The inverse alphas are computed from a `SaveLine` base.
                            byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65146) - srcA)));
                            byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65150) - dstA)));
                            // Applies the product-plus-inverse-weights blend per channel, then
                            // reduces the sum back to a byte.
                            dst0 = ((byte)(((((((src0p * dst0p) + (src0p * invDstA)) 
                                            + (dst0p * invSrcA)) + PaneManagerContextEditor.SaveLine(65154)) 
                                            >> PaneManagerContextEditor.SaveLine(65158)))));
                            dst1 = ((byte)(((((((src1p * dst1p) + (src1p * invDstA)) 
                                            + (dst1p * invSrcA)) + PaneManagerContextEditor.SaveLine(65162)) 
                                            >> PaneManagerContextEditor.SaveLine(65166)))));
                            dst2 = ((byte)(((((((src2p * dst2p) + (src2p * invDstA)) 
                                            + (dst2p * invSrcA)) + PaneManagerContextEditor.SaveLine(65170)) 
                                            >> PaneManagerContextEditor.SaveLine(65174)))));
                            // The combined alpha is computed after the channels, which needed the
                            // old destination alpha.
                            dstA = ((byte)((srcA + (dstA 
                                        - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(65178)) 
                                        >> PaneManagerContextEditor.SaveLine(65182)))))));
                            // Un-premultiplies each channel by the new alpha with rounding and a
                            // cap at 255, the same formula as the packed overloads.
                            dst0 = ((byte)(System.Math.Min(byte.MaxValue, ((dst0 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dst1 = ((byte)(System.Math.Min(byte.MaxValue, ((dst1 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dst2 = ((byte)(System.Math.Min(byte.MaxValue, ((dst2 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                        }
                        else {
                            // Into an empty destination the straight source bytes are copied and
                            // the alpha becomes the masked source alpha.
                            dst0 = src0;
                            dst1 = src1;
                            dst2 = src2;
                            dstA = srcA;
                        }
                        // Writes all four bytes of the pixel back at the positions they were read
                        // from.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65186) * i))] = dst0;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65190) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65194))] = dst1;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65198) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65202))] = dst2;
                        // The alpha byte is stored too, so later blends onto this pixel see the
                        // combined coverage.
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65206) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65210))] = dstA;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a single colour into four-channel destination bytes
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // The fixed colour is split once into three bytes, in the same high-to-low order as
            // the packed overloads, and mapped to positions 0, 1 and 2.
            byte color0 = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65218)) 
                        & PaneManagerContextEditor.SaveLine(65222))));
            byte color1 = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65226)) 
                        & PaneManagerContextEditor.SaveLine(65230))));
            // Position 2 takes the colour's lowest bits.
            byte color2 = ((byte)((color & PaneManagerContextEditor.SaveLine(65234))));
            // The loop steps one pixel at a time and addresses destination bytes by stride times
            // `i`.
            for (int i = PaneManagerContextEditor.SaveLine(65238); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65418))) {
                // The mask gate is the same as in the other overloads: no coverage means no write.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65242))) {
                    // The colour's alpha is taken afresh for each pixel before the mask scaling.
                    byte srcA = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65246)) 
                                    & PaneManagerContextEditor.SaveLine(65250))));
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65254))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65258)) 
                                        >> PaneManagerContextEditor.SaveLine(65262))));
                    }
                    // Only a masked alpha above the threshold leads to any change.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65266))) {
                        byte src0p = ((byte)((((color0 * srcA) + PaneManagerContextEditor.SaveLine(65270)) 
                                        >> PaneManagerContextEditor.SaveLine(65274))));
                        byte src1p = ((byte)((((color1 * srcA) + PaneManagerContextEditor.SaveLine(65278)) 
                                        >> PaneManagerContextEditor.SaveLine(65282))));
                        byte src2p = ((byte)((((color2 * srcA) + PaneManagerContextEditor.SaveLine(65286)) 
                                        >> PaneManagerContextEditor.SaveLine(65290))));
                        // Reads the four destination bytes of this pixel.
                        byte dst0 = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65294) * i))];
                        byte dst1 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65298) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65302))];
                        byte dst2 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65306) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65310))];
                        byte dstA = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65314) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65318))];
                        // The destination alpha threshold chooses between blending and replacing.
                        if ((dstA > PaneManagerContextEditor.SaveLine(65322))) {
                            byte dst0p = ((byte)((((dst0 * dstA) + PaneManagerContextEditor.SaveLine(65326)) 
                                            >> PaneManagerContextEditor.SaveLine(65330))));
                            byte dst1p = ((byte)((((dst1 * dstA) + PaneManagerContextEditor.SaveLine(65334)) 
                                            >> PaneManagerContextEditor.SaveLine(65338))));
                            byte dst2p = ((byte)((((dst2 * dstA) + PaneManagerContextEditor.SaveLine(65342)) 
                                            >> PaneManagerContextEditor.SaveLine(65346))));
                            // The inverse alphas weight the uncovered parts of each side.
                            byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65350) - srcA)));
                            byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65354) - dstA)));
                            // Per-channel multiply-style combination of the premultiplied colour
                            // and destination.
                            dst0 = ((byte)(((((((src0p * dst0p) + (src0p * invDstA)) 
                                            + (dst0p * invSrcA)) + PaneManagerContextEditor.SaveLine(65358)) 
                                            >> PaneManagerContextEditor.SaveLine(65362)))));
                            dst1 = ((byte)(((((((src1p * dst1p) + (src1p * invDstA)) 
                                            + (dst1p * invSrcA)) + PaneManagerContextEditor.SaveLine(65366)) 
                                            >> PaneManagerContextEditor.SaveLine(65370)))));
                            dst2 = ((byte)(((((((src2p * dst2p) + (src2p * invDstA)) 
                                            + (dst2p * invSrcA)) + PaneManagerContextEditor.SaveLine(65374)) 
                                            >> PaneManagerContextEditor.SaveLine(65378)))));
                            // The union-style alpha is the sum of both alphas minus their reduced
                            // product.
                            dstA = ((byte)((srcA + (dstA 
                                        - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(65382)) 
                                        >> PaneManagerContextEditor.SaveLine(65386)))))));
                            // Divides back to straight colour, rounded and capped at 255.
                            dst0 = ((byte)(System.Math.Min(byte.MaxValue, ((dst0 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dst1 = ((byte)(System.Math.Min(byte.MaxValue, ((dst1 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                            dst2 = ((byte)(System.Math.Min(byte.MaxValue, ((dst2 * byte.MaxValue) + (dstA >> 1)) / dstA)));
                        }
                        else {
                            // An empty destination receives the unpremultiplied colour bytes
                            // directly.
                            dst0 = color0;
                            dst1 = color1;
                            dst2 = color2;
                            dstA = srcA;
                        }
                        // Stores the pixel's four bytes back in place.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65390) * i))] = dst0;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65394) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65398))] = dst1;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65402) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65406))] = dst2;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65410) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65414))] = dstA;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends four-channel source bytes into three-channel destination bytes
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // A three-channel destination has no alpha of its own, so one `SaveLine` value stands
            // in as its alpha for the whole call.
            byte dstAlpha = ((byte)(PaneManagerContextEditor.SaveLine(65422)));
            // The source is read as four bytes per pixel and the destination at its own `SaveLine`
            // stride. Only the three colour bytes of the destination are written.
            for (int i = PaneManagerContextEditor.SaveLine(65426); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65574))) {
                // Pixels with coverage not above the threshold are left unchanged.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65430))) {
                    // Reads the source colour bytes by position within the four-byte pixel.
                    byte src0 = src[(srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65434) * i))];
                    byte src1 = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65438) * i)) 
                                + PaneManagerContextEditor.SaveLine(65442))];
                    byte src2 = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65446) * i)) 
                                + PaneManagerContextEditor.SaveLine(65450))];
                    // The source alpha is the fourth byte at its own `SaveLine` offset.
                    byte srcA = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65454) * i)) 
                                + PaneManagerContextEditor.SaveLine(65458))];
                    // Partial coverage scales the source alpha.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65462))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65466)) 
                                        >> PaneManagerContextEditor.SaveLine(65470))));
                    }
                    // Pixels whose masked alpha is too low are skipped.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65474))) {
                        byte src0p = ((byte)((((src0 * srcA) + PaneManagerContextEditor.SaveLine(65478)) 
                                        >> PaneManagerContextEditor.SaveLine(65482))));
                        byte src1p = ((byte)((((src1 * srcA) + PaneManagerContextEditor.SaveLine(65486)) 
                                        >> PaneManagerContextEditor.SaveLine(65490))));
                        byte src2p = ((byte)((((src2 * srcA) + PaneManagerContextEditor.SaveLine(65494)) 
                                        >> PaneManagerContextEditor.SaveLine(65498))));
                        // The destination colour bytes are used as they are, without
                        // premultiplication, since this layout has no alpha to multiply by.
                        byte dst0 = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65502) * i))];
                        byte dst1 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65506) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65510))];
                        byte dst2 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65514) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65518))];
                        // Keeps the read values in their own variables because `dst0` to `dst2`
                        // are reassigned with the blended results.
                        byte prev0 = dst0;
                        byte prev1 = dst1;
                        byte prev2 = dst2;
                        // The source's inverse alpha weights how much of the old destination
                        // colour remains.
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65522) - srcA)));
                        // The destination's inverse alpha comes from the fixed `dstAlpha`, so it
                        // is the same for every pixel.
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65526) - dstAlpha)));
                        // Blends premultiplied source with the raw destination using the
                        // product-plus-inverse-weights formula; there is no un-premultiply step
                        // here, because no destination alpha is stored.
                        dst0 = ((byte)(((((((src0p * prev0) + (src0p * invDstA)) 
                                        + (prev0 * invSrcA)) + PaneManagerContextEditor.SaveLine(65530)) 
                                        >> PaneManagerContextEditor.SaveLine(65534)))));
                        dst1 = ((byte)(((((((src1p * prev1) + (src1p * invDstA)) 
                                        + (prev1 * invSrcA)) + PaneManagerContextEditor.SaveLine(65538)) 
                                        >> PaneManagerContextEditor.SaveLine(65542)))));
                        dst2 = ((byte)(((((((src2p * prev2) + (src2p * invDstA)) 
                                        + (prev2 * invSrcA)) + PaneManagerContextEditor.SaveLine(65546)) 
                                        >> PaneManagerContextEditor.SaveLine(65550)))));
                        // Writes back only the three colour bytes at their stride positions.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65554) * i))] = dst0;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65558) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65562))] = dst1;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65566) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65570))] = dst2;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a single colour into three-channel destination bytes
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // As in the other three-channel overload, one fixed `SaveLine` alpha stands in for the
            // destination's missing alpha.
            byte dstAlpha = ((byte)(PaneManagerContextEditor.SaveLine(65578)));
            // The colour's three channels are split once before the loop.
            byte color0 = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65582)) 
                        & PaneManagerContextEditor.SaveLine(65586))));
            byte color1 = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65590)) 
                        & PaneManagerContextEditor.SaveLine(65594))));
            byte color2 = ((byte)((color & PaneManagerContextEditor.SaveLine(65598))));
            // Walks the pixels, stepping the destination by its `SaveLine` stride.
            for (int i = PaneManagerContextEditor.SaveLine(65602); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65730))) {
                // The coverage gate skips unmasked pixels.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65606))) {
                    // Reads the colour's alpha for this pixel so the mask scaling cannot carry
                    // over to the next one.
                    byte srcA = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65610)) 
                                    & PaneManagerContextEditor.SaveLine(65614))));
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65618))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65622)) 
                                        >> PaneManagerContextEditor.SaveLine(65626))));
                    }
                    // Pixels whose masked alpha is not above the threshold stay untouched.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65630))) {
                        byte src0p = ((byte)((((color0 * srcA) + PaneManagerContextEditor.SaveLine(65634)) 
                                        >> PaneManagerContextEditor.SaveLine(65638))));
                        byte src1p = ((byte)((((color1 * srcA) + PaneManagerContextEditor.SaveLine(65642)) 
                                        >> PaneManagerContextEditor.SaveLine(65646))));
                        byte src2p = ((byte)((((color2 * srcA) + PaneManagerContextEditor.SaveLine(65650)) 
                                        >> PaneManagerContextEditor.SaveLine(65654))));
                        // Reads the destination's three colour bytes.
                        byte dst0 = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65658) * i))];
                        byte dst1 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65662) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65666))];
                        byte dst2 = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65670) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65674))];
                        // Holds the old values, which feed the blend formula after `dst0` to
                        // `dst2` are overwritten.
                        byte prev0 = dst0;
                        byte prev1 = dst1;
                        byte prev2 = dst2;
                        // The source's inverse alpha varies per pixel through the mask.
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65678) - srcA)));
                        // The destination's inverse alpha is the same on every pixel, from the
                        // fixed `dstAlpha`.
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65682) - dstAlpha)));
                        // Combines the premultiplied colour with the stored bytes; no alpha
                        // division follows in this layout.
                        dst0 = ((byte)(((((((src0p * prev0) + (src0p * invDstA)) 
                                        + (prev0 * invSrcA)) + PaneManagerContextEditor.SaveLine(65686)) 
                                        >> PaneManagerContextEditor.SaveLine(65690)))));
                        dst1 = ((byte)(((((((src1p * prev1) + (src1p * invDstA)) 
                                        + (prev1 * invSrcA)) + PaneManagerContextEditor.SaveLine(65694)) 
                                        >> PaneManagerContextEditor.SaveLine(65698)))));
                        dst2 = ((byte)(((((((src2p * prev2) + (src2p * invDstA)) 
                                        + (prev2 * invSrcA)) + PaneManagerContextEditor.SaveLine(65702)) 
                                        >> PaneManagerContextEditor.SaveLine(65706)))));
                        // Only the colour bytes are written; the destination has no alpha byte to
                        // update.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65710) * i))] = dst0;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65714) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65718))] = dst1;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65722) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65726))] = dst2;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends grey-with-alpha source bytes into single-channel destination bytes
        /// </summary>
        internal override void BlendGray(byte[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, byte[] messageCollection, int activeManager) {
            // A single-channel destination has no alpha, so a fixed `SaveLine` value plays its
            // role for the whole call.
            byte dstAlpha = ((byte)(PaneManagerContextEditor.SaveLine(65734)));
            // `activeMessage` is the pixel count. `lineAvailable` with `managerInitialized` is the
            // destination, `lastPropStore` with `childVariable` the two-byte grey-and-alpha
            // source, and `messageCollection` with `activeManager` the mask.
            for (int i = PaneManagerContextEditor.SaveLine(65738); (i < activeMessage); i = (i + PaneManagerContextEditor.SaveLine(65798))) {
                // Mask bytes not above the threshold leave the destination byte unchanged.
                if ((messageCollection[(activeManager + i)] > PaneManagerContextEditor.SaveLine(65742))) {
                    // The grey value is the first byte of each source pixel, at a `SaveLine`
                    // stride.
                    byte gray = lastPropStore[(childVariable 
                                + (PaneManagerContextEditor.SaveLine(65746) * i))];
                    // The source alpha byte follows at its own `SaveLine` offset within the pixel.
                    byte srcA = lastPropStore[((childVariable 
                                + (PaneManagerContextEditor.SaveLine(65750) * i)) 
                                + PaneManagerContextEditor.SaveLine(65754))];
                    // Below full coverage, the alpha is scaled by the mask byte.
                    if ((messageCollection[(activeManager + i)] < PaneManagerContextEditor.SaveLine(65758))) {
                        srcA = ((byte)((((srcA * messageCollection[(activeManager + i)]) + PaneManagerContextEditor.SaveLine(65762)) 
                                        >> PaneManagerContextEditor.SaveLine(65766))));
                    }
                    // A masked alpha not above the threshold skips the pixel.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65770))) {
                        // Premultiplies the grey level by the masked alpha.
                        byte grayP = ((byte)((((gray * srcA) + PaneManagerContextEditor.SaveLine(65774)) 
                                        >> PaneManagerContextEditor.SaveLine(65778))));
                        // The destination is one byte per pixel, indexed directly by `i` with no
                        // stride.
                        byte dst = lineAvailable[(managerInitialized + i)];
                        byte prev = dst;
                        // The inverse source alpha weights how much of the old grey remains.
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65782) - srcA)));
                        // The inverse destination alpha is fixed for the call because it comes
                        // from `dstAlpha`.
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65786) - dstAlpha)));
                        // Multiply-style combination of the premultiplied grey with the stored
                        // byte, reduced back to a byte.
                        dst = ((byte)(((((((grayP * prev) + (grayP * invDstA)) 
                                        + (prev * invSrcA)) + PaneManagerContextEditor.SaveLine(65790)) 
                                        >> PaneManagerContextEditor.SaveLine(65794)))));
                        // Stores the blended grey in place; nothing else in the row changes.
                        lineAvailable[(managerInitialized + i)] = dst;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a single grey level into single-channel destination bytes
        /// </summary>
        internal override void BlendGray(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, byte[] childVariable, int messageCollection) {
            // A fixed `SaveLine` alpha stands in for the single-channel destination's missing
            // alpha.
            byte dstAlpha = ((byte)(PaneManagerContextEditor.SaveLine(65802)));
            // The grey level is taken from the low bits of `lastPropStore`, which here is the
            // packed colour rather than an array.
            byte gray = ((byte)((lastPropStore & PaneManagerContextEditor.SaveLine(65806))));
            // `activeMessage` is the pixel count; the mask is `childVariable` at
            // `messageCollection`, and the destination is `lineAvailable` at `managerInitialized`.
            for (int i = PaneManagerContextEditor.SaveLine(65810); (i < activeMessage); i = (i + PaneManagerContextEditor.SaveLine(65866))) {
                // Pixels whose mask byte is not above the threshold are skipped.
                if ((childVariable[(messageCollection + i)] > PaneManagerContextEditor.SaveLine(65814))) {
                    // The alpha is unpacked from the colour for each pixel, since the mask scaling
                    // replaces it.
                    byte srcA = ((byte)(((lastPropStore >> PaneManagerContextEditor.SaveLine(65818)) 
                                    & PaneManagerContextEditor.SaveLine(65822))));
                    // Partial coverage scales the alpha by the mask byte.
                    if ((childVariable[(messageCollection + i)] < PaneManagerContextEditor.SaveLine(65826))) {
                        srcA = ((byte)((((srcA * childVariable[(messageCollection + i)]) + PaneManagerContextEditor.SaveLine(65830)) 
                                        >> PaneManagerContextEditor.SaveLine(65834))));
                    }
                    // Only a masked alpha above the threshold changes the destination.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65838))) {
                        // Premultiplies the fixed grey by this pixel's masked alpha.
                        byte grayP = ((byte)((((gray * srcA) + PaneManagerContextEditor.SaveLine(65842)) 
                                        >> PaneManagerContextEditor.SaveLine(65846))));
                        // Reads the one-byte destination and keeps the old value in `prev` for the
                        // formula.
                        byte dst = lineAvailable[(managerInitialized + i)];
                        byte prev = dst;
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65850) - srcA)));
                        // The destination's inverse alpha is constant for the whole call.
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65854) - dstAlpha)));
                        // Combines the product of both greys with each side's
                        // inverse-alpha-weighted term.
                        dst = ((byte)(((((((grayP * prev) + (grayP * invDstA)) 
                                        + (prev * invSrcA)) + PaneManagerContextEditor.SaveLine(65858)) 
                                        >> PaneManagerContextEditor.SaveLine(65862)))));
                        // Writes the single blended byte back.
                        lineAvailable[(managerInitialized + i)] = dst;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends grey-with-alpha source bytes into grey-with-alpha destination bytes
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Grey-with-alpha rows: source and destination pixels each span a `SaveLine` stride,
            // with alpha at a `SaveLine` offset, while the mask is one byte per pixel.
            for (int i = PaneManagerContextEditor.SaveLine(65870); (i < count); i = (i + PaneManagerContextEditor.SaveLine(65962))) {
                // Unmasked pixels keep both their bytes.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65874))) {
                    // Reads the source grey byte.
                    byte gray = src[(srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65878) * i))];
                    // Reads the source alpha byte at its offset within the pixel.
                    byte srcA = src[((srcOffset 
                                + (PaneManagerContextEditor.SaveLine(65882) * i)) 
                                + PaneManagerContextEditor.SaveLine(65886))];
                    // Partial coverage scales the source alpha.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65890))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65894)) 
                                        >> PaneManagerContextEditor.SaveLine(65898))));
                    }
                    // A masked alpha not above the threshold leaves the pixel unchanged.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65902))) {
                        // Premultiplies the source grey by the masked alpha.
                        byte grayP = ((byte)((((gray * srcA) + PaneManagerContextEditor.SaveLine(65906)) 
                                        >> PaneManagerContextEditor.SaveLine(65910))));
                        // Reads the destination grey; unlike the four-channel overloads, it is not
                        // premultiplied by the destination alpha.
                        byte dstGray = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65914) * i))];
                        // The destination alpha feeds both the inverse weight and the combined
                        // alpha below.
                        byte dstA = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65918) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65922))];
                        byte prevGray = dstGray;
                        // Inverse alphas weight the uncovered parts of each side.
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(65926) - srcA)));
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(65930) - dstA)));
                        // Blends the greys with the product-plus-inverse-weights formula. The
                        // result is stored without the division by the new alpha that the
                        // four-channel overloads apply.
                        dstGray = ((byte)(((((((grayP * prevGray) + (grayP * invDstA)) 
                                        + (prevGray * invSrcA)) + PaneManagerContextEditor.SaveLine(65934)) 
                                        >> PaneManagerContextEditor.SaveLine(65938)))));
                        // The combined alpha is computed after the grey blend, which needed the
                        // old destination alpha in `invDstA`.
                        dstA = ((byte)((srcA + (dstA 
                                    - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(65942)) 
                                    >> PaneManagerContextEditor.SaveLine(65946)))))));
                        // Writes the grey byte and then the alpha byte back at their original
                        // positions.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65950) * i))] = dstGray;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(65954) * i)) 
                                    + PaneManagerContextEditor.SaveLine(65958))] = dstA;
                    }
                }
            }
        }
        
        /// <summary>
        /// Blends a single grey level into grey-with-alpha destination bytes
        /// </summary>
        internal override void BlendGrayAlpha(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // The grey level is taken from the colour's low bits once, before the loop.
            byte gray = ((byte)((color & PaneManagerContextEditor.SaveLine(65966))));
            // Steps through the pixels with the destination stride; the mask advances one byte per
            // pixel.
            for (int i = PaneManagerContextEditor.SaveLine(65970); (i < count); i = (i + PaneManagerContextEditor.SaveLine(66058))) {
                // Pixels with no coverage above the threshold are not written.
                if ((mask[(maskOffset + i)] > PaneManagerContextEditor.SaveLine(65974))) {
                    // Unpacks the colour's alpha for each pixel before the mask scaling.
                    byte srcA = ((byte)(((color >> PaneManagerContextEditor.SaveLine(65978)) 
                                    & PaneManagerContextEditor.SaveLine(65982))));
                    // Below full coverage, the alpha is reduced by the mask byte.
                    if ((mask[(maskOffset + i)] < PaneManagerContextEditor.SaveLine(65986))) {
                        srcA = ((byte)((((srcA * mask[(maskOffset + i)]) + PaneManagerContextEditor.SaveLine(65990)) 
                                        >> PaneManagerContextEditor.SaveLine(65994))));
                    }
                    // Skips pixels whose masked alpha is not above the threshold.
                    if ((srcA > PaneManagerContextEditor.SaveLine(65998))) {
                        // Premultiplies the fixed grey by this pixel's masked alpha.
                        byte grayP = ((byte)((((gray * srcA) + PaneManagerContextEditor.SaveLine(66002)) 
                                        >> PaneManagerContextEditor.SaveLine(66006))));
                        // Reads the destination grey and alpha bytes of this pixel.
                        byte dstGray = dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(66010) * i))];
                        byte dstA = dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(66014) * i)) 
                                    + PaneManagerContextEditor.SaveLine(66018))];
                        // Keeps the old grey for the formula, since `dstGray` is overwritten with
                        // the result.
                        byte prevGray = dstGray;
                        byte invSrcA = ((byte)((PaneManagerContextEditor.SaveLine(66022) - srcA)));
                        // The destination's inverse alpha comes from its own stored alpha byte, so
                        // it varies per pixel.
                        byte invDstA = ((byte)((PaneManagerContextEditor.SaveLine(66026) - dstA)));
                        // Multiply-style grey combination, stored without dividing by the new
                        // alpha, as in the other grey-with-alpha overload.
                        dstGray = ((byte)(((((((grayP * prevGray) + (grayP * invDstA)) 
                                        + (prevGray * invSrcA)) + PaneManagerContextEditor.SaveLine(66030)) 
                                        >> PaneManagerContextEditor.SaveLine(66034)))));
                        // The combined alpha is the sum of both alphas minus their reduced
                        // product.
                        dstA = ((byte)((srcA + (dstA 
                                    - ((((srcA * dstA) + PaneManagerContextEditor.SaveLine(66038)) 
                                    >> PaneManagerContextEditor.SaveLine(66042)))))));
                        // Writes the blended grey and the combined alpha back into the pixel.
                        dst[(dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(66046) * i))] = dstGray;
                        dst[((dstOffset 
                                    + (PaneManagerContextEditor.SaveLine(66050) * i)) 
                                    + PaneManagerContextEditor.SaveLine(66054))] = dstA;
                    }
                }
            }
        }
    }
}
