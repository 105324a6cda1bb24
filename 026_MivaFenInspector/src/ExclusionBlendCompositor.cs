/*
 * Composites a source over a run of destination pixels with a product-based formula. Loops, mask
 * gating, mask scaling, coverage tests and channel layouts match DifferenceBlendCompositor. For
 * each colour channel, the two colours are weighted by each other's coverage, a scaled product of
 * the two colours is subtracted, and each colour weighted by a complement of the opposite coverage
 * is added. The whole sum is taken before one right shift. The complements @in and @is are
 * recomputed per pixel from the two coverages, and the class keeps no state between calls.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Second blend mode, with the same four overloads, parameter layout, coverage gating and
    /// scaling as DifferenceBlendCompositor. Only the per-channel colour formula differs.
    /// </summary>
    internal class ExclusionBlendCompositor : BlendCompositor   {

        public ExclusionBlendCompositor(){}
         /// <summary>
         /// Packed source onto packed target: e, the source's first-shifted channel, gates and
         /// pairs with the destination coverage by.
         /// </summary>
         internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset) {
            for (int a = PaneManagerContextEditor.SaveLine(60078); a < count; a += PaneManagerContextEditor.SaveLine(60246)) {
                // A mask at or below this threshold skips the pixel, leaving dst as it was.
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(60082)) {
                    byte e = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(60086) & PaneManagerContextEditor.SaveLine(60090));
                    byte m = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(60094) & PaneManagerContextEditor.SaveLine(60098));
                    byte o = (byte)(src[srcOffset + a] >> PaneManagerContextEditor.SaveLine(60102) & PaneManagerContextEditor.SaveLine(60106));
                    byte x = (byte)(src[srcOffset + a] & PaneManagerContextEditor.SaveLine(60110));
                    // Partial mask coverage scales each source channel by the mask, with an added
                    // constant and a right shift; full coverage keeps the unpacked values.
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(60114)) {
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60118) >> PaneManagerContextEditor.SaveLine(60122));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60126) >> PaneManagerContextEditor.SaveLine(60130));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60134) >> PaneManagerContextEditor.SaveLine(60138));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60142) >> PaneManagerContextEditor.SaveLine(60146));
                    }
                    // A source coverage at or below the threshold after scaling writes nothing for
                    // this pixel.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(60150)) {
                        // Destination channels are unpacked with their own constants; by is the
                        // destination coverage.
                        byte by = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60154) & PaneManagerContextEditor.SaveLine(60158));
                        byte @do = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60162) & PaneManagerContextEditor.SaveLine(60166));
                        byte gs = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60170) & PaneManagerContextEditor.SaveLine(60174));
                        byte @if = (byte)(dst[dstOffset + a] & PaneManagerContextEditor.SaveLine(60178));
                        // @in is a constant minus the destination coverage and @is the same form
                        // for the source, each cast to a byte, so the low eight bits are kept.
                        byte @in = (byte)(PaneManagerContextEditor.SaveLine(60182) - by);
                        byte @is = (byte)(PaneManagerContextEditor.SaveLine(60186) - e);
                        // The sum stays in int until one shift, because shift binds looser than +
                        // and -. If neither complement wraps in its byte cast, m*by + m*@in equals
                        // m times the constant and @do*e + @do*@is equals @do times it.
                        @do = (byte)(m * by + @do * e - PaneManagerContextEditor.SaveLine(60190) * m * @do + m * @in + @do * @is + PaneManagerContextEditor.SaveLine(60194) >> PaneManagerContextEditor.SaveLine(60198));
                        gs = (byte)(o * by + gs * e - PaneManagerContextEditor.SaveLine(60202) * o * gs + o * @in + gs * @is + PaneManagerContextEditor.SaveLine(60206) >> PaneManagerContextEditor.SaveLine(60210));
                        // @if is the last colour channel to read the old by, which the next
                        // statement overwrites with e plus by minus their scaled product.
                        @if = (byte)(x * by + @if * e - PaneManagerContextEditor.SaveLine(60214) * x * @if + x * @in + @if * @is + PaneManagerContextEditor.SaveLine(60218) >> PaneManagerContextEditor.SaveLine(60222));
                        by = (byte)(e + by - (e * by + PaneManagerContextEditor.SaveLine(60226) >> PaneManagerContextEditor.SaveLine(60230)));
                        // The recombined int replaces the destination pixel only after all four
                        // channels are computed.
                        dst[dstOffset + a] = (by << PaneManagerContextEditor.SaveLine(60234)) + (@do << PaneManagerContextEditor.SaveLine(60238)) + (gs << PaneManagerContextEditor.SaveLine(60242)) + @if;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour packed overload: same gates and formula, with source channels taken from
        /// color.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            for (int a = PaneManagerContextEditor.SaveLine(60250); a < count; a += PaneManagerContextEditor.SaveLine(60418)) {
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(60254)) {
                    // Unpacked inside the loop because the mask scaling below overwrites e, m, o
                    // and x per pixel.
                    byte e = (byte)(color >> PaneManagerContextEditor.SaveLine(60258) & PaneManagerContextEditor.SaveLine(60262));
                    byte m = (byte)(color >> PaneManagerContextEditor.SaveLine(60266) & PaneManagerContextEditor.SaveLine(60270));
                    byte o = (byte)(color >> PaneManagerContextEditor.SaveLine(60274) & PaneManagerContextEditor.SaveLine(60278));
                    byte x = (byte)(color & PaneManagerContextEditor.SaveLine(60282));
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(60286)) {
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60290) >> PaneManagerContextEditor.SaveLine(60294));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60298) >> PaneManagerContextEditor.SaveLine(60302));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60306) >> PaneManagerContextEditor.SaveLine(60310));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60314) >> PaneManagerContextEditor.SaveLine(60318));
                    }
                    // The colour's first-shifted channel, after mask scaling, decides whether this
                    // pixel is written at all.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(60322)) {
                        byte by = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60326) & PaneManagerContextEditor.SaveLine(60330));
                        byte @do = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60334) & PaneManagerContextEditor.SaveLine(60338));
                        byte gs = (byte)(dst[dstOffset + a] >> PaneManagerContextEditor.SaveLine(60342) & PaneManagerContextEditor.SaveLine(60346));
                        byte @if = (byte)(dst[dstOffset + a] & PaneManagerContextEditor.SaveLine(60350));
                        // Complements are rebuilt for every pixel, since by changes per
                        // destination pixel and e changes with the mask.
                        byte @in = (byte)(PaneManagerContextEditor.SaveLine(60354) - by);
                        byte @is = (byte)(PaneManagerContextEditor.SaveLine(60358) - e);
                        // Identical to the packed-source formula, with fixed colour channels in
                        // place of per-pixel source values.
                        @do = (byte)(m * by + @do * e - PaneManagerContextEditor.SaveLine(60362) * m * @do + m * @in + @do * @is + PaneManagerContextEditor.SaveLine(60366) >> PaneManagerContextEditor.SaveLine(60370));
                        gs = (byte)(o * by + gs * e - PaneManagerContextEditor.SaveLine(60374) * o * gs + o * @in + gs * @is + PaneManagerContextEditor.SaveLine(60378) >> PaneManagerContextEditor.SaveLine(60382));
                        @if = (byte)(x * by + @if * e - PaneManagerContextEditor.SaveLine(60386) * x * @if + x * @in + @if * @is + PaneManagerContextEditor.SaveLine(60390) >> PaneManagerContextEditor.SaveLine(60394));
                        by = (byte)(e + by - (e * by + PaneManagerContextEditor.SaveLine(60398) >> PaneManagerContextEditor.SaveLine(60402)));
                        // Coverage and colour are packed back with the shift constants and stored
                        // in place.
                        dst[dstOffset + a] = (by << PaneManagerContextEditor.SaveLine(60406)) + (@do << PaneManagerContextEditor.SaveLine(60410)) + (gs << PaneManagerContextEditor.SaveLine(60414)) + @if;
                    }
                }
            }
        }

        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset) {
            for (int a = PaneManagerContextEditor.SaveLine(60422); a < count; a += PaneManagerContextEditor.SaveLine(60606)) {
                // Mask is indexed one byte per pixel, while src and dst use the per-pixel stride.
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(60426)) {
                    byte e = src[srcOffset + PaneManagerContextEditor.SaveLine(60430) * a];
                    byte m = src[srcOffset + PaneManagerContextEditor.SaveLine(60434) * a + PaneManagerContextEditor.SaveLine(60438)];
                    byte o = src[srcOffset + PaneManagerContextEditor.SaveLine(60442) * a + PaneManagerContextEditor.SaveLine(60446)];
                    byte x = src[srcOffset + PaneManagerContextEditor.SaveLine(60450) * a + PaneManagerContextEditor.SaveLine(60454)];
                    // All four bytes, coverage included, are scaled by a partial mask.
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(60458)) {
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60462) >> PaneManagerContextEditor.SaveLine(60466));
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60470) >> PaneManagerContextEditor.SaveLine(60474));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60478) >> PaneManagerContextEditor.SaveLine(60482));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60486) >> PaneManagerContextEditor.SaveLine(60490));
                    }
                    // Nothing is written when the source coverage x ends at or below this
                    // threshold.
                    if (x > (uint)PaneManagerContextEditor.SaveLine(60494)) {
                        byte by = dst[dstOffset + PaneManagerContextEditor.SaveLine(60498) * a];
                        byte @do = dst[dstOffset + PaneManagerContextEditor.SaveLine(60502) * a + PaneManagerContextEditor.SaveLine(60506)];
                        byte gs = dst[dstOffset + PaneManagerContextEditor.SaveLine(60510) * a + PaneManagerContextEditor.SaveLine(60514)];
                        byte @if = dst[dstOffset + PaneManagerContextEditor.SaveLine(60518) * a + PaneManagerContextEditor.SaveLine(60522)];
                        // Here the complements come from the destination coverage @if and the
                        // source coverage x, not from the first channel.
                        byte @in = (byte)(PaneManagerContextEditor.SaveLine(60526) - @if);
                        byte @is = (byte)(PaneManagerContextEditor.SaveLine(60530) - x);
                        by = (byte)(e * @if + by * x - PaneManagerContextEditor.SaveLine(60534) * e * by + e * @in + by * @is + PaneManagerContextEditor.SaveLine(60538) >> PaneManagerContextEditor.SaveLine(60542));
                        // Same product sum as the packed case, with @if and x as coverages: each
                        // colour is weighted by the opposite coverage, and the complement terms
                        // are added.
                        @do = (byte)(m * @if + @do * x - PaneManagerContextEditor.SaveLine(60546) * m * @do + m * @in + @do * @is + PaneManagerContextEditor.SaveLine(60550) >> PaneManagerContextEditor.SaveLine(60554));
                        gs = (byte)(o * @if + gs * x - PaneManagerContextEditor.SaveLine(60558) * o * gs + o * @in + gs * @is + PaneManagerContextEditor.SaveLine(60562) >> PaneManagerContextEditor.SaveLine(60566));
                        // @if changes only after by, @do and gs have used its old value, becoming
                        // x plus @if minus their scaled product.
                        @if = (byte)(x + @if - (x * @if + PaneManagerContextEditor.SaveLine(60570) >> PaneManagerContextEditor.SaveLine(60574)));
                        // Stores follow all computations, so every formula sees the original
                        // destination bytes.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60578) * a] = by;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60582) * a + PaneManagerContextEditor.SaveLine(60586)] = @do;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60590) * a + PaneManagerContextEditor.SaveLine(60594)] = gs;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60598) * a + PaneManagerContextEditor.SaveLine(60602)] = @if;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed colour onto a four-byte buffer. As in DifferenceBlendCompositor, the packed first
        /// channel gates and lands in the buffer's last byte, while m, o and x map to bytes 0 to 2.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset) {
            // Same loop and mask gates as the other overloads; count at or below the loop start
            // paints nothing.
            for (int a = PaneManagerContextEditor.SaveLine(60610); a < count; a += PaneManagerContextEditor.SaveLine(60794)) {
                if (mask[maskOffset + a] > (uint)PaneManagerContextEditor.SaveLine(60614)) {
                    // Unpacked per pixel, since mask scaling overwrites these locals.
                    byte e = (byte)(color >> PaneManagerContextEditor.SaveLine(60618) & PaneManagerContextEditor.SaveLine(60622));
                    byte m = (byte)(color >> PaneManagerContextEditor.SaveLine(60626) & PaneManagerContextEditor.SaveLine(60630));
                    byte o = (byte)(color >> PaneManagerContextEditor.SaveLine(60634) & PaneManagerContextEditor.SaveLine(60638));
                    byte x = (byte)(color & PaneManagerContextEditor.SaveLine(60642));
                    if (mask[maskOffset + a] < PaneManagerContextEditor.SaveLine(60646)) {
                        m = (byte)(m * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60650) >> PaneManagerContextEditor.SaveLine(60654));
                        o = (byte)(o * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60658) >> PaneManagerContextEditor.SaveLine(60662));
                        x = (byte)(x * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60666) >> PaneManagerContextEditor.SaveLine(60670));
                        e = (byte)(e * mask[maskOffset + a] + PaneManagerContextEditor.SaveLine(60674) >> PaneManagerContextEditor.SaveLine(60678));
                    }
                    // e, the colour's first-shifted channel, gates; @if, the fourth destination
                    // byte, is the destination coverage.
                    if (e > (uint)PaneManagerContextEditor.SaveLine(60682)) {
                        byte by = dst[dstOffset + PaneManagerContextEditor.SaveLine(60686) * a];
                        byte @do = dst[dstOffset + PaneManagerContextEditor.SaveLine(60690) * a + PaneManagerContextEditor.SaveLine(60694)];
                        byte gs = dst[dstOffset + PaneManagerContextEditor.SaveLine(60698) * a + PaneManagerContextEditor.SaveLine(60702)];
                        byte @if = dst[dstOffset + PaneManagerContextEditor.SaveLine(60706) * a + PaneManagerContextEditor.SaveLine(60710)];
                        // The complements pair the destination coverage @if with the colour
                        // coverage e.
                        byte @in = (byte)(PaneManagerContextEditor.SaveLine(60714) - @if);
                        byte @is = (byte)(PaneManagerContextEditor.SaveLine(60718) - e);
                        by = (byte)(m * @if + by * e - PaneManagerContextEditor.SaveLine(60722) * m * by + m * @in + by * @is + PaneManagerContextEditor.SaveLine(60726) >> PaneManagerContextEditor.SaveLine(60730));
                        // The colour channels m, o and x combine with destination bytes by, @do
                        // and gs, each weighted by the opposite coverage and its complement.
                        @do = (byte)(o * @if + @do * e - PaneManagerContextEditor.SaveLine(60734) * o * @do + o * @in + @do * @is + PaneManagerContextEditor.SaveLine(60738) >> PaneManagerContextEditor.SaveLine(60742));
                        gs = (byte)(x * @if + gs * e - PaneManagerContextEditor.SaveLine(60746) * x * gs + x * @in + gs * @is + PaneManagerContextEditor.SaveLine(60750) >> PaneManagerContextEditor.SaveLine(60754));
                        // The fourth byte takes e plus @if minus their scaled product, after the
                        // colour channels have used the old @if.
                        @if = (byte)(e + @if - (e * @if + PaneManagerContextEditor.SaveLine(60758) >> PaneManagerContextEditor.SaveLine(60762)));
                        // All four bytes are stored together once every new value is known.
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60766) * a] = by;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60770) * a + PaneManagerContextEditor.SaveLine(60774)] = @do;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60778) * a + PaneManagerContextEditor.SaveLine(60782)] = gs;
                        dst[dstOffset + PaneManagerContextEditor.SaveLine(60786) * a + PaneManagerContextEditor.SaveLine(60790)] = @if;
                    }
                }
            }
        }
    }
}
