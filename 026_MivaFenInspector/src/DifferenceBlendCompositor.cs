/*
 * Composites a source over a run of destination pixels through four BlendRgba overloads. They
 * differ only in storage: the target is packed ints or four-byte pixels, and the source is either
 * per-pixel or one fixed colour. Each overload walks index a up to count and checks a one-byte
 * mask per pixel. Below full coverage, the mask scales the source channels. One source channel
 * then acts as coverage; when it passes a threshold, each destination channel becomes the sum of
 * source and destination minus a scaled minimum of cross-weighted products, and is written back in
 * place. The class keeps no state between calls.
 */
namespace MivaFen.Inspector
{
    using System;

    /// <summary>
    /// Each override keeps the base BlendRgba signature, so a caller holding a BlendCompositor
    /// reaches this blend through overload resolution on its buffer and source types.
    /// </summary>
    internal class DifferenceBlendCompositor : BlendCompositor   {

        public DifferenceBlendCompositor(){}
         /// <summary>
         /// Image source onto packed int target. The target, source and mask are each read at their
         /// own start offset plus the same index a, so all three must hold at least count
         /// entries past their start.
         /// </summary>
         internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            // The loop start and step come from fixed constants, and a covers the range below
            // count. A zero or negative count paints nothing.
            for (int a = PaneManagerContextEditor.SaveLine(59390); a < count; a += PaneManagerContextEditor.SaveLine(59550)) {
                // First gate: a mask byte at or below this threshold skips the index entirely,
                // reading nothing from src and writing nothing to dst, so a low mask leaves those
                // target pixels untouched.
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(59394)) {
                    // The four source channels are pulled from one packed int by shift and mask.
                    // e, from the first shift, becomes the source coverage that gates the write
                    // below and weights the destination colour channels.
                    byte e = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(59398) & PaneManagerContextEditor.SaveLine(59402));
                    byte m = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(59406) & PaneManagerContextEditor.SaveLine(59410));
                    byte o = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(59414) & PaneManagerContextEditor.SaveLine(59418));
                    byte x = (byte)(src[srcOffset + a] & PaneManagerContextEditor.SaveLine(59422));
                    // Below this upper threshold the mask scales all four source channels, each
                    // multiplied by the mask, offset by a constant and shifted right. At or above
                    // it the source is used unscaled, which saves four multiplies on fully covered
                    // pixels.
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(59426)) {
                        // The cast back to byte keeps only the low eight bits of the int
                        // expression.
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59430) >> PaneManagerContextEditor.SaveLine(59434));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59438) >> PaneManagerContextEditor.SaveLine(59442));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59446) >> PaneManagerContextEditor.SaveLine(59450));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59454) >> PaneManagerContextEditor.SaveLine(59458));
                    }
                    // Coverage is tested again after mask scaling, so a source pixel whose e falls
                    // to the threshold or below leaves dst unchanged even though the mask passed.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(59462)) {
                        // The destination is unpacked with its own shift and mask constants: by is
                        // its coverage and pairs with e, while @do, gs and @if pair with m, o and
                        // x.
                        byte by = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59466) & PaneManagerContextEditor.SaveLine(59470));
                        byte @do = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59474) & PaneManagerContextEditor.SaveLine(59478));
                        byte gs = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59482) & PaneManagerContextEditor.SaveLine(59486));
                        byte @if = (byte)(dst[dstOffset + a] & PaneManagerContextEditor.SaveLine(59490));
                        // Each colour channel is source plus destination minus a constant times
                        // the smaller of two cross products: source colour times destination
                        // coverage, and destination colour times source coverage. Shift binds
                        // looser than +, so the added constant joins the product before the right
                        // shift, and the whole shifted term is subtracted.
                        @do = (byte)(m + @do - (PaneManagerContextEditor.SaveLine(59494) * System.Math.Min(m * by, @do * e) + PaneManagerContextEditor.SaveLine(59498) >> PaneManagerContextEditor.SaveLine(59502)));
                        gs = (byte)(o + gs - (PaneManagerContextEditor.SaveLine(59506) * System.Math.Min(o * by, gs * e) + PaneManagerContextEditor.SaveLine(59510) >> PaneManagerContextEditor.SaveLine(59514)));
                        // All three colour formulas read the original by, so by must be
                        // overwritten only after @if, on the next statement. That statement gives
                        // by the value e plus by minus their scaled product.
                        @if = (byte)(x + @if - (PaneManagerContextEditor.SaveLine(59518) * System.Math.Min(x * by, @if * e) + PaneManagerContextEditor.SaveLine(59522) >> PaneManagerContextEditor.SaveLine(59526)));
                        by = (byte)(e + by - (e * by + PaneManagerContextEditor.SaveLine(59530) >> PaneManagerContextEditor.SaveLine(59534)));
                        // The four bytes are recombined into one int by adding the shifted
                        // channels, and that int replaces the destination pixel in place.
                        dst[dstOffset + a] = (by << PaneManagerContextEditor.SaveLine(59538)) + (@do << PaneManagerContextEditor.SaveLine(59542)) + (gs << PaneManagerContextEditor.SaveLine(59546)) + @if;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour overload for packed int targets: color is one packed colour used
        /// for every pixel, and only the mask varies per pixel.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // Same loop, gates and formulas as the packed-source overload; only the source
            // channels come from the single color value.
            for (int a = PaneManagerContextEditor.SaveLine(59554); a < count; a += PaneManagerContextEditor.SaveLine(59714)) {
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(59558)) {
                    // color is unpacked again on every pixel rather than once before the loop,
                    // because the mask scaling below overwrites e, m, o and x in place. Hoisting
                    // it would carry one pixel's scaled values into the next.
                    byte e = (byte)(color >> PaneManagerContextEditor.SaveLine(59562) & PaneManagerContextEditor.SaveLine(59566));
                    byte m = (byte)(color >> PaneManagerContextEditor.SaveLine(59570) & PaneManagerContextEditor.SaveLine(59574));
                    byte o = (byte)(color >> PaneManagerContextEditor.SaveLine(59578) & PaneManagerContextEditor.SaveLine(59582));
                    byte x = (byte)(color & PaneManagerContextEditor.SaveLine(59586));
                    // Partial coverage scales all four channels of this pixel's copy of color;
                    // full coverage leaves them as unpacked.
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(59590)) {
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59594) >> PaneManagerContextEditor.SaveLine(59598));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59602) >> PaneManagerContextEditor.SaveLine(59606));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59610) >> PaneManagerContextEditor.SaveLine(59614));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59618) >> PaneManagerContextEditor.SaveLine(59622));
                    }
                    // A colour whose first-shifted channel is at or below the threshold paints
                    // nothing, whatever the mask holds.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(59626)) {
                        // The destination int is unpacked exactly as in the packed-source
                        // overload, with by as its coverage.
                        byte by = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59630) & PaneManagerContextEditor.SaveLine(59634));
                        byte @do = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59638) & PaneManagerContextEditor.SaveLine(59642));
                        byte gs = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(59646) & PaneManagerContextEditor.SaveLine(59650));
                        byte @if = (byte)(dst[dstOffset + a] & PaneManagerContextEditor.SaveLine(59654));
                        // Same cross-weighted minimum as above, with the fixed colour channels m,
                        // o and x in place of per-pixel source values.
                        @do = (byte)(m + @do - (PaneManagerContextEditor.SaveLine(59658) * System.Math.Min(m * by, @do * e) + PaneManagerContextEditor.SaveLine(59662) >> PaneManagerContextEditor.SaveLine(59666)));
                        gs = (byte)(o + gs - (PaneManagerContextEditor.SaveLine(59670) * System.Math.Min(o * by, gs * e) + PaneManagerContextEditor.SaveLine(59674) >> PaneManagerContextEditor.SaveLine(59678)));
                        @if = (byte)(x + @if - (PaneManagerContextEditor.SaveLine(59682) * System.Math.Min(x * by, @if * e) + PaneManagerContextEditor.SaveLine(59686) >> PaneManagerContextEditor.SaveLine(59690)));
                        by = (byte)(e + by - (e * by + PaneManagerContextEditor.SaveLine(59694) >> PaneManagerContextEditor.SaveLine(59698)));
                        // The new coverage was computed last, after every colour formula had read
                        // the old by, and the recombined int overwrites the pixel.
                        dst[dstOffset + a] = (by << PaneManagerContextEditor.SaveLine(59702)) + (@do << PaneManagerContextEditor.SaveLine(59706)) + (gs << PaneManagerContextEditor.SaveLine(59710)) + @if;
                    }
                }
            }
        }

        /// <summary>
        /// Image source onto a four-byte-per-pixel buffer. Byte offsets are start plus a times a
        /// per-pixel stride, while the mask stays at one byte per pixel, indexed maskOffset + a.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            // Here pixels are four bytes each. The src and dst bytes sit at the start offset plus
            // a times a stride constant plus a per-channel offset constant, while mask still
            // advances one byte per index. Both buffers therefore need room for count strides past
            // their offsets.
            for (int a = PaneManagerContextEditor.SaveLine(59718); a < count; a += PaneManagerContextEditor.SaveLine(59894)) {
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(59722)) {
                    // In this layout e is the first byte of the pixel and x, the fourth byte read,
                    // is the coverage. This differs from the packed overloads, where the
                    // first-shifted channel gates.
                    byte e = src[srcOffset + PaneManagerContextEditor.SaveLine(59726) * a];
                    byte m = src[srcOffset + PaneManagerContextEditor.SaveLine(59730) * a + PaneManagerContextEditor.SaveLine(59734)];
                    byte o = src[srcOffset + PaneManagerContextEditor.SaveLine(59738) * a + PaneManagerContextEditor.SaveLine(59742)];
                    byte x = src[srcOffset + PaneManagerContextEditor.SaveLine(59746) * a + PaneManagerContextEditor.SaveLine(59750)];
                    // All four bytes, coverage included, are scaled by a partial mask. Each line
                    // reads only its own channel, so their order does not matter.
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(59754)) {
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59758) >> PaneManagerContextEditor.SaveLine(59762));
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59766) >> PaneManagerContextEditor.SaveLine(59770));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59774) >> PaneManagerContextEditor.SaveLine(59778));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59782) >> PaneManagerContextEditor.SaveLine(59786));
                    }
                    // x gates the write here, so a pixel whose fourth source byte ends at or below
                    // the threshold leaves all four destination bytes as they were.
                    if (x > (uint)PaneManagerContextEditor.SaveLine(59790)) {
                        // Destination bytes are read with the same per-pixel stride; @if, the
                        // fourth byte, is the destination coverage paired with x.
                        byte by = dst[dstOffset + PaneManagerContextEditor.SaveLine(59794) * a];
                        byte @do = dst[dstOffset + PaneManagerContextEditor.SaveLine(59798) * a + PaneManagerContextEditor.SaveLine(59802)];
                        byte gs = dst[dstOffset + PaneManagerContextEditor.SaveLine(59806) * a + PaneManagerContextEditor.SaveLine(59810)];
                        byte @if = dst[dstOffset + PaneManagerContextEditor.SaveLine(59814) * a + PaneManagerContextEditor.SaveLine(59818)];
                        by = (byte)(e + by - (PaneManagerContextEditor.SaveLine(59822) * System.Math.Min(e * @if, by * x) + PaneManagerContextEditor.SaveLine(59826) >> PaneManagerContextEditor.SaveLine(59830)));
                        // Same formula as the packed case, but the cross products use @if and x as
                        // the coverages.
                        @do = (byte)(m + @do - (PaneManagerContextEditor.SaveLine(59834) * System.Math.Min(m * @if, @do * x) + PaneManagerContextEditor.SaveLine(59838) >> PaneManagerContextEditor.SaveLine(59842)));
                        gs = (byte)(o + gs - (PaneManagerContextEditor.SaveLine(59846) * System.Math.Min(o * @if, gs * x) + PaneManagerContextEditor.SaveLine(59850) >> PaneManagerContextEditor.SaveLine(59854)));
                        // @if is updated last, after by, @do and gs have all used its original
                        // value.
                        @if = (byte)(x + @if - (x * @if + PaneManagerContextEditor.SaveLine(59858) >> PaneManagerContextEditor.SaveLine(59862)));
                        // The four results are written only after all have been computed, so no
                        // formula sees a partly updated pixel.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(59866) * a] = by;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(59870) * a + PaneManagerContextEditor.SaveLine(59874)] = @do;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(59878) * a + PaneManagerContextEditor.SaveLine(59882)] = gs;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(59886) * a + PaneManagerContextEditor.SaveLine(59890)] = @if;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour onto four-byte pixels: the colour is unpacked by shifts as in the
        /// int overloads, while the destination is addressed by byte offsets.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            for (int a = PaneManagerContextEditor.SaveLine(59898); a < count; a += PaneManagerContextEditor.SaveLine(60074)) {
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(59902)) {
                    // Unpacked per pixel for the same reason as the int colour overload: mask
                    // scaling overwrites these locals.
                    byte e = (byte)(color >> PaneManagerContextEditor.SaveLine(59906) & PaneManagerContextEditor.SaveLine(59910));
                    byte m = (byte)(color >> PaneManagerContextEditor.SaveLine(59914) & PaneManagerContextEditor.SaveLine(59918));
                    byte o = (byte)(color >> PaneManagerContextEditor.SaveLine(59922) & PaneManagerContextEditor.SaveLine(59926));
                    byte x = (byte)(color & PaneManagerContextEditor.SaveLine(59930));
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(59934)) {
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59938) >> PaneManagerContextEditor.SaveLine(59942));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59946) >> PaneManagerContextEditor.SaveLine(59950));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59954) >> PaneManagerContextEditor.SaveLine(59958));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(59962) >> PaneManagerContextEditor.SaveLine(59966));
                    }
                    // e, the first-shifted channel of color, gates here. The destination's
                    // coverage comes from its fourth byte, @if.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(59970)) {
                        // The destination bytes by, @do and gs pair with m, o and x, so the
                        // colour's first-shifted channel meets the fourth destination byte rather
                        // than the first.
                        byte by = dst[dstOffset + PaneManagerContextEditor.SaveLine(59974) * a];
                        byte @do = dst[dstOffset + PaneManagerContextEditor.SaveLine(59978) * a + PaneManagerContextEditor.SaveLine(59982)];
                        byte gs = dst[dstOffset + PaneManagerContextEditor.SaveLine(59986) * a + PaneManagerContextEditor.SaveLine(59990)];
                        byte @if = dst[dstOffset + PaneManagerContextEditor.SaveLine(59994) * a + PaneManagerContextEditor.SaveLine(59998)];
                        by = (byte)(m + by - (PaneManagerContextEditor.SaveLine(60002) * System.Math.Min(m * @if, by * e) + PaneManagerContextEditor.SaveLine(60006) >> PaneManagerContextEditor.SaveLine(60010)));
                        @do = (byte)(o + @do - (PaneManagerContextEditor.SaveLine(60014) * System.Math.Min(o * @if, @do * e) + PaneManagerContextEditor.SaveLine(60018) >> PaneManagerContextEditor.SaveLine(60022)));
                        gs = (byte)(x + gs - (PaneManagerContextEditor.SaveLine(60026) * System.Math.Min(x * @if, gs * e) + PaneManagerContextEditor.SaveLine(60030) >> PaneManagerContextEditor.SaveLine(60034)));
                        // The fourth byte becomes e plus @if minus their scaled product, after the
                        // three colour channels have read the old @if.
                        @if = (byte)(e + @if - (e * @if + PaneManagerContextEditor.SaveLine(60038) >> PaneManagerContextEditor.SaveLine(60042)));
                        // Stores happen only after all four values are computed, leaving the pixel
                        // unchanged on skipped indices.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60046) * a] = by;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60050) * a + PaneManagerContextEditor.SaveLine(60054)] = @do;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60058) * a + PaneManagerContextEditor.SaveLine(60062)] = gs;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60066) * a + PaneManagerContextEditor.SaveLine(60070)] = @if;
                    }
                }
            }
        }
    }
}
