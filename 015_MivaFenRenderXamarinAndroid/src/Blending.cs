/*
 * Blends a run of pixels into a destination buffer under a per-pixel 8-bit coverage mask. The
 * source is either a parallel run of pixels or one constant color. ViewLayout brightens each
 * destination channel by dividing it by one minus the source's color-to-alpha ratio, while
 * ActivityHelper keeps the smaller of the two alpha-weighted colors. Each class overrides the same
 * DriveOptions members for packed 32-bit ARGB, 4-byte RGBA, 3-byte opaque RGB and 1-byte
 * single-channel destinations. Every kernel skips zero-coverage pixels, scales source alpha by
 * coverage, skips pixels whose alpha is then zero, blends each channel with +255 >> 8 rounding and
 * writes back in place.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// For internal use only.
    /// </summary>
    internal class ViewLayout : DriveOptions
    {
        /// <summary>
        /// Holds no fields, so calls share no state and one instance can serve any number of calls
        /// in any order.
        /// </summary>
        public ViewLayout() { }


        /// <summary>
        /// Blends count packed ARGB ints, source pixel i onto destination pixel i from their
        /// offsets, with mask[maskOffset + i] as coverage. Per channel, when Sc·Da + Dc·Sa reaches
        /// Sa·Da the channel saturates to Sa·Da plus the uncovered terms. Otherwise the destination
        /// term is divided by 255 − Sc·256/Sa, which raises it. Destination alpha becomes the union
        /// of both alphas.
        /// </summary>
        internal override void RemoveDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            // Inside unchecked every (Byte) cast keeps the low 8 bits instead of throwing
            // OverflowException when an intermediate leaves 0..255, whatever the project's
            // overflow-checking setting.
            unchecked
            {
                // A count of zero or less writes nothing. Otherwise each array must hold at least
                // offset + count entries, or indexing throws part-way and leaves the earlier
                // pixels already blended.
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    // Zero coverage leaves the destination pixel exactly as it was and costs no
                    // arithmetic.
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // The packed layout is alpha in bits 24–31, red 16–23, green 8–15 and blue
                        // 0–7. The & 0xff drops the sign bits that the arithmetic shift copies in
                        // when alpha is 128 or more and the Int32 is negative.
                        Byte srcA = (Byte)((source[sourceOffset + pixel] >> 24) & 0xff);
                        Byte srcR = (Byte)((source[sourceOffset + pixel] >> 16) & 0xff);
                        Byte srcG = (Byte)((source[sourceOffset + pixel] >> 8) & 0xff);
                        Byte srcB = (Byte)((source[sourceOffset + pixel] & 0xff));

                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        // A zero source alpha contributes nothing, so the pixel is skipped.
                        // Skipping it also keeps the later (srcR << 8) / srcA from dividing by
                        // zero.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstA = (Byte)((destination[destinationOffset + pixel] >> 24) & 0xff);
                            // The destination is unpacked with the same ARGB bit layout as the
                            // source.
                            Byte dstR = (Byte)((destination[destinationOffset + pixel] >> 16) & 0xff);
                            Byte dstG = (Byte)((destination[destinationOffset + pixel] >> 8) & 0xff);
                            Byte dstB = (Byte)((destination[destinationOffset + pixel] & 0xff));

                            // sa holds 255 − dstA and sda holds 255 − srcA, the share of each
                            // layer the other leaves uncovered. They weight the Sc·(255 − Da) and
                            // Dc·(255 − Sa) terms in every channel formula.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);



                            // sab, sag and sar are dstR, dstG and dstB times srcA. Each is at most
                            // 255·255 = 65025, so Int32 holds them and their sums comfortably.
                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            // dab, dag and dar are the source channels times dstA, and s is
                            // srcA·dstA. Each channel compares its dab-style term plus its
                            // sab-style term against s to pick a branch.
                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;



                            // Example with both alphas 255 and srcR 200, dstR 100: 51000 + 25500 =
                            // 76500 ≥ 65025, so the first branch gives (65025 + 255) >> 8 = 255.
                            // With srcR 100 the sum 51000 is below s, so the second branch runs.
                            // There, (100 << 8) / 255 = 100, 255 − 100 = 155, 25500 / 155 = 164,
                            // and the uncovered term is (0 + 0 + 255) >> 8 = 0, so red rises from
                            // 100 to 164.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            // Green uses the same two-branch rule with its own products, so the
                            // channels are blended independently of each other.
                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            // Blue likewise; all three results are cast back to bytes before
                            // repacking.
                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // Result alpha is Sa + Da − Sa·Da/255. For example, srcA 128 over dstA
                            // 128 gives 128 + 128 − ((16384 + 255) >> 8) = 256 − 64 = 192.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Repacks in the same ARGB order. For alpha ≥ 128 the shift by 24
                            // yields a negative Int32 carrying the intended bit pattern.
                            destination[destinationOffset + pixel] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but every covered pixel takes the one packed ARGB
        /// color as its source, so a solid fill varies only by mask coverage.
        /// </summary>
        internal override void RemoveDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            // As in every kernel here, unchecked keeps the byte casts wrapping rather than
            // throwing.
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // The color is unpacked again for each covered pixel because coverage
                        // scaling below overwrites srcA, and a fresh read restores the color's own
                        // alpha for the next pixel.
                        Byte srcA = (Byte)((color >> 24) & 0xff);
                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        // With a solid color, coverage alone sets the strength at each pixel; for
                        // example, color alpha 255 at mask 64 gives (16320 + 255) >> 8 = 64.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        // When alpha and coverage are both at least 1, a·m + 255 ≥ 256, so scaling
                        // never turns a nonzero alpha into zero. This test therefore only catches
                        // a color whose own alpha is zero, in which case the call changes nothing.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstA = (Byte)((destination[destinationOffset + pixel] >> 24) & 0xff);
                            Byte dstR = (Byte)((destination[destinationOffset + pixel] >> 16) & 0xff);
                            Byte dstG = (Byte)((destination[destinationOffset + pixel] >> 8) & 0xff);
                            Byte dstB = (Byte)((destination[destinationOffset + pixel] & 0xff));

                            // With an opaque destination sa is 0 and the source's uncovered term
                            // drops out. With dstA 0, s is 0, so the first branch always applies
                            // and the result is (Sc·255 + Dc·(255 − Sa) + 255) >> 8.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;

                            // Example with srcA 128, srcR 64, dstR 100, dstA 255: 16320 + 12800 =
                            // 29120 < s 32640, so the second branch runs. It computes 16384 / 128
                            // = 128, 255 − 128 = 127, 12800 / 127 = 100, plus (0 + 12700 + 255) >>
                            // 8 = 50, giving 150.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // An opaque destination stays opaque: (255·a + 255) >> 8 equals a for
                            // every a in 0..255, so 255 + a − a = 255.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Written back in the packed ARGB order read above.
                            destination[destinationOffset + pixel] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte RGBA layout has four bytes per pixel: red at +0, green +1, blue +2 and alpha +3.
        /// Pixel i starts at offset + 4·i, while the mask still advances one byte per pixel, so
        /// buffers need offset + 4·count bytes.
        /// </summary>
        internal override void RemoveDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Channels are read by byte position, not by shifting, so this overload
                        // never depends on sign extension.
                        Byte srcR = source[sourceOffset + pixel * 4];
                        Byte srcG = source[sourceOffset + pixel * 4 + 1];
                        Byte srcB = source[sourceOffset + pixel * 4 + 2];
                        Byte srcA = source[sourceOffset + pixel * 4 + 3];
                        // Same coverage scaling as the packed overloads; only alpha changes.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        // A zero alpha after scaling leaves all four destination bytes untouched.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 4];
                            Byte dstG = destination[destinationOffset + pixel * 4 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 4 + 2];
                            Byte dstA = destination[destinationOffset + pixel * 4 + 3];

                            // The weights and products below match the packed version one for one.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;



                            // Same two-branch channel rule as the packed overloads with only the
                            // storage order differing, so a change to the blend has to be repeated
                            // in each overload of this class.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // Same alpha union as the packed overloads.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Stores back in R, G, B, A byte order at the same 4·i position the
                            // pixel was read from.
                            destination[destinationOffset + pixel * 4] = dstR;
                            destination[destinationOffset + pixel * 4 + 1] = dstG;
                            destination[destinationOffset + pixel * 4 + 2] = dstB;
                            destination[destinationOffset + pixel * 4 + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a constant color onto RGBA bytes. The color is packed A, R, G, B from high to low
        /// bits, while the destination bytes run R, G, B, A.
        /// </summary>
        internal override void RemoveDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Shifts pull the channels out of the packed color. srcA is re-read each
                        // pixel because coverage scaling overwrites it.
                        Byte srcA = (Byte)((color >> 24) & 0xff);
                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        // Coverage 255 keeps the color's alpha exactly; lower coverage scales it
                        // with rounding.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 4];
                            Byte dstG = destination[destinationOffset + pixel * 4 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 4 + 2];
                            Byte dstA = destination[destinationOffset + pixel * 4 + 3];

                            // As elsewhere, dstA read from byte +3 sets sa, and the color's scaled
                            // alpha sets sda.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;

                            // Identical channel rule to the array-source RGBA overload.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // The union alpha is stored in byte +3 below.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Four byte stores replace the whole pixel.
                            destination[destinationOffset + pixel * 4] = dstR;
                            destination[destinationOffset + pixel * 4 + 1] = dstG;
                            destination[destinationOffset + pixel * 4 + 2] = dstB;
                            destination[destinationOffset + pixel * 4 + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA source pixels onto a 3-byte R, G, B destination that has no alpha and is
        /// treated as opaque. The source advances 4 bytes per pixel and the destination 3, so
        /// buffers need offset + 4·count and offset + 3·count bytes.
        /// </summary>
        internal override void ViewConnection(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // With dstA fixed at 255, sa is always 0 and s equals srcA·255, so the channel
                // formulas take their opaque form.
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Source channels are read at 4·i, from the same RGBA layout as the 4-byte
                        // overloads.
                        Byte srcR = source[sourceOffset + pixel * 4];
                        Byte srcG = source[sourceOffset + pixel * 4 + 1];
                        Byte srcB = source[sourceOffset + pixel * 4 + 2];
                        Byte srcA = source[sourceOffset + pixel * 4 + 3];
                        // Only alpha is scaled by partial coverage.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 3];
                            Byte dstG = destination[destinationOffset + pixel * 3 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 3 + 2];

                            // Destination red, green and blue sit at 3·i, 3·i + 1 and 3·i + 2.
                            // Since sa is 0 here, the srcR·sa and similar terms vanish, and sda
                            // still mixes in the part of the destination the source leaves
                            // uncovered.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;



                            // The test reduces to Sc·255 + Dc·Sa ≥ Sa·255. For an opaque source
                            // that means Sc + Dc ≥ 255; for example, source 200 over 100 gives
                            // (65025 + 255) >> 8 = 255.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // Only the three color bytes are written, because the opaque
                            // destination has no alpha to update.
                            destination[destinationOffset + pixel * 3] = dstR;
                            destination[destinationOffset + pixel * 3 + 1] = dstG;
                            destination[destinationOffset + pixel * 3 + 2] = dstB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color onto the 3-byte opaque RGB destination under the mask.
        /// </summary>
        internal override void ViewConnection(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // Fixed opaque destination alpha, as in the array-source overload.
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // The color is unpacked per covered pixel so coverage scaling of srcA
                        // never carries over to the next pixel.
                        Byte srcA = (Byte)((color >> 24) & 0xff);
                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 3];
                            Byte dstG = destination[destinationOffset + pixel * 3 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 3 + 2];

                            Byte sa = (Byte)(255 - dstA);
                            // sda is the only weight that varies here, since sa is always 0.
                            Byte sda = (Byte)(255 - srcA);


                            Int32 sab = dstR * srcA;
                            Int32 sag = dstG * srcA;
                            Int32 sar = dstB * srcA;

                            Int32 dab = srcR * dstA;
                            Int32 dag = srcG * dstA;
                            Int32 dar = srcB * dstA;
                            Int32 s = srcA * dstA;



                            // A black opaque color leaves the destination unchanged. For Dc below
                            // 255 the second branch runs with (0 << 8) / 255 = 0, so it computes
                            // Dc·255 / 255 + ((0 + 0 + 255) >> 8) = Dc; for Dc 255 the first
                            // branch gives 255.
                            dstR = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcR * sa + dstR * sda + 255) >> 8) :
                                             (sab / (255 - ((srcR << 8) / srcA)) + ((srcR * sa + dstR * sda + 255) >> 8)));

                            dstG = (Byte)(((dag + sag) >= s) ?
                                             ((s + srcG * sa + dstG * sda + 255) >> 8) :
                                             (sag / (255 - ((srcG << 8) / srcA)) + ((srcG * sa + dstG * sda + 255) >> 8)));

                            dstB = (Byte)(((dar + sar) >= s) ?
                                             ((s + srcB * sa + dstB * sda + 255) >> 8) :
                                             (sar / (255 - ((srcB << 8) / srcA)) + ((srcB * sa + dstB * sda + 255) >> 8)));

                            // Writes red, green and blue at stride 3; the destination has no alpha
                            // byte.
                            destination[destinationOffset + pixel * 3] = dstR;
                            destination[destinationOffset + pixel * 3 + 1] = dstG;
                            destination[destinationOffset + pixel * 3 + 2] = dstB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single-channel-plus-alpha source (2 bytes per pixel: value then alpha) onto a
        /// 1-byte-per-pixel destination treated as opaque. It uses the same two-branch rule as the
        /// color overloads on that one channel.
        /// </summary>
        internal override void SelectSymbol(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // Fixed destination alpha makes sa 0 and s equal srcA·255, exactly as in the
                // 3-byte overloads.
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Source pixel i is at offset + 2·i with its alpha in the following byte.
                        Byte srcX = source[sourceOffset + pixel * 2];
                        Byte srcA = source[sourceOffset + pixel * 2 + 1];
                        // Partial coverage scales the source alpha only.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstX = destination[destinationOffset + pixel];

                            // The weights keep the same meaning as in the color overloads, on a
                            // single channel.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // sab, dab and s are the one-channel counterparts of the three
                            // products used per color channel.
                            Int32 sab = dstX * srcA;
                            Int32 dab = srcX * dstA;
                            Int32 s = srcA * dstA;



                            // Example with an opaque source, value 128 over 64: 32640 + 16320 =
                            // 48960 < 65025, so the second branch runs. It computes (128 << 8) /
                            // 255 = 128, 255 − 128 = 127, 16320 / 127 = 128, plus 0, giving 128.
                            dstX = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcX * sa + dstX * sda + 255) >> 8) :
                                             (sab / (255 - ((srcX << 8) / srcA)) + ((srcX * sa + dstX * sda + 255) >> 8)));


                            // The destination keeps one byte per pixel, at offset + i.
                            destination[destinationOffset + pixel] = dstX;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a constant single-channel color. Its value is in bits 0–7 and its alpha in bits
        /// 8–15; higher bits are ignored.
        /// </summary>
        internal override void SelectSymbol(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // Fixed opaque destination alpha again.
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {

                        // For example, color 0xFF40 yields value 64 and alpha 255.
                        Byte srcX = (Byte)((color & 0xff));
                        Byte srcA = (Byte)((color >> 8) & 0xff);

                        // The unpacked alpha is scaled by coverage afresh for each pixel.
                        if (mask[maskOffset + pixel] < 255)
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstX = destination[destinationOffset + pixel];

                            // sa is 0 and sda weights the uncovered destination share.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            Int32 sab = dstX * srcA;
                            Int32 dab = srcX * dstA;
                            Int32 s = srcA * dstA;



                            // Same one-channel rule as the array-source overload.
                            dstX = (Byte)(((dab + sab) >= s) ?
                                             ((s + srcX * sa + dstX * sda + 255) >> 8) :
                                             (sab / (255 - ((srcX << 8) / srcA)) + ((srcX * sa + dstX * sda + 255) >> 8)));


                            // Only the covered pixels with nonzero alpha are rewritten.
                            destination[destinationOffset + pixel] = dstX;
                        }
                    }
                }
            }
        }

    }






    /// <summary>
    /// For internal use only.
    /// </summary>
    internal class ActivityHelper : DriveOptions
    {
        /// <summary>
        /// Holds no fields; every call works only on the buffers it is given.
        /// </summary>
        public ActivityHelper() { }


        /// <summary>
        /// Blends with a darken rule. Each channel becomes min(Sc·Da, Dc·Sa) + Sc·(255 − Da) +
        /// Dc·(255 − Sa), shifted right by 8 after adding 255, so where the layers overlap the
        /// smaller alpha-weighted color wins. Unlike ViewLayout, the color overloads here scale the
        /// color channels by coverage together with alpha.
        /// </summary>
        internal override void RemoveDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // A count of zero or less writes nothing; arrays must cover offset + count
                // entries.
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        Byte srcA = (Byte)((source[sourceOffset + pixel] >> 24) & 0xff);

                        Byte srcR = (Byte)((source[sourceOffset + pixel] >> 16) & 0xff);
                        Byte srcG = (Byte)((source[sourceOffset + pixel] >> 8) & 0xff);
                        Byte srcB = (Byte)((source[sourceOffset + pixel] & 0xff));

                        // Coverage scales red, green, blue and alpha by the same factor, so each
                        // channel keeps roughly its ratio to alpha. For example, a channel of 200
                        // at mask 128 gives (25600 + 255) >> 8 = 100.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        // Since a·m + 255 ≥ 256 for nonzero inputs, only a source alpha that was
                        // already zero skips the pixel.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstA = (Byte)((destination[destinationOffset + pixel] >> 24) & 0xff);

                            Byte dstR = (Byte)((destination[destinationOffset + pixel] >> 16) & 0xff);
                            Byte dstG = (Byte)((destination[destinationOffset + pixel] >> 8) & 0xff);
                            Byte dstB = (Byte)((destination[destinationOffset + pixel] & 0xff));

                            // sa and sda keep the same meaning as in ViewLayout.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Because + binds tighter than >>, the whole sum is shifted. Example
                            // with Sa 128, Da 255, Sc 50, Dc 200: min(12750, 25600) = 12750, plus
                            // 0 and 200·127 = 25400, plus 255, gives 38405 >> 8 = 150.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * sa + dstR * sda + 255 >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * sa + dstG * sda + 255 >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * sa + dstB * sda + 255 >> 8);


                            // Alpha uses the same union as ViewLayout: 128 over 128 gives 192.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Repacked in ARGB order, negative when alpha ≥ 128.
                            destination[destinationOffset + pixel] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken with one packed ARGB color as the source for every covered pixel.
        /// </summary>
        internal override void RemoveDevice(Int32[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Re-read per pixel because all four channels are overwritten by coverage
                        // scaling below.
                        Byte srcA = (Byte)((color >> 24) & 0xff);

                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        // All four channels are scaled so a partly covered pixel darkens
                        // proportionally less.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        // Pixels whose scaled alpha is zero keep their destination value.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstA = (Byte)((destination[destinationOffset + pixel] >> 24) & 0xff);

                            Byte dstR = (Byte)((destination[destinationOffset + pixel] >> 16) & 0xff);
                            Byte dstG = (Byte)((destination[destinationOffset + pixel] >> 8) & 0xff);
                            Byte dstB = (Byte)((destination[destinationOffset + pixel] & 0xff));

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Same darken rule as the array-source packed overload.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * sa + dstR * sda + 255 >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * sa + dstG * sda + 255 >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * sa + dstB * sda + 255 >> 8);


                            // An opaque destination stays at 255 after the union.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            destination[destinationOffset + pixel] = (Int32)((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken between RGBA byte buffers, 4 bytes per pixel with red first and alpha last.
        /// </summary>
        internal override void RemoveDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Source channels are read by position at offset + 4·i.
                        Byte srcR = source[sourceOffset + pixel * 4];
                        Byte srcG = source[sourceOffset + pixel * 4 + 1];
                        Byte srcB = source[sourceOffset + pixel * 4 + 2];

                        Byte srcA = source[sourceOffset + pixel * 4 + 3];

                        // Coverage scales all four bytes alike.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 4];
                            Byte dstG = destination[destinationOffset + pixel * 4 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 4 + 2];
                            Byte dstA = destination[destinationOffset + pixel * 4 + 3];

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Identical darken arithmetic to the packed overloads; only storage
                            // order differs.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * sa + dstR * sda + 255 >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * sa + dstG * sda + 255 >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * sa + dstB * sda + 255 >> 8);

                            // Alpha union stored in byte +3 below.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            // Writes the four bytes back at the position they were read from.
                            destination[destinationOffset + pixel * 4] = dstR;
                            destination[destinationOffset + pixel * 4 + 1] = dstG;
                            destination[destinationOffset + pixel * 4 + 2] = dstB;
                            destination[destinationOffset + pixel * 4 + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken with a constant packed ARGB color onto RGBA bytes; the color's A, R, G, B bit
        /// order differs from the byte order R, G, B, A.
        /// </summary>
        internal override void RemoveDevice(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Fresh unpack each pixel resets the channels that coverage scaling
                        // overwrote.
                        Byte srcA = (Byte)((color >> 24) & 0xff);

                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        // Each of the four channels is scaled with the same rounding shift.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 4];
                            Byte dstG = destination[destinationOffset + pixel * 4 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 4 + 2];
                            Byte dstA = destination[destinationOffset + pixel * 4 + 3];

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Same darken rule per channel.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + srcR * sa + dstR * sda + 255 >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + srcG * sa + dstG * sda + 255 >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + srcB * sa + dstB * sda + 255 >> 8);

                            // Union alpha, then byte-wise stores.
                            dstA = (Byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                            destination[destinationOffset + pixel * 4] = dstR;
                            destination[destinationOffset + pixel * 4 + 1] = dstG;
                            destination[destinationOffset + pixel * 4 + 2] = dstB;
                            destination[destinationOffset + pixel * 4 + 3] = dstA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken from RGBA source bytes onto a 3-byte opaque RGB destination, with strides 4 and
        /// 3.
        /// </summary>
        internal override void ViewConnection(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Source stride is 4 bytes per pixel.
                        Byte srcR = source[sourceOffset + pixel * 4];
                        Byte srcG = source[sourceOffset + pixel * 4 + 1];
                        Byte srcB = source[sourceOffset + pixel * 4 + 2];

                        Byte srcA = source[sourceOffset + pixel * 4 + 3];

                        // Coverage scales color and alpha together here as well.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 3];
                            Byte dstG = destination[destinationOffset + pixel * 3 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 3 + 2];

                            // Fixed at 255 for the alpha-less destination, which makes sa 0.
                            Byte dstA = 255;

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // The inner parentheses do not change the result, since + still
                            // precedes >>. With Da 255 this is (min(Sc·255, Dc·Sa) + Dc·(255 − Sa)
                            // + 255) >> 8; for example, an opaque source of 200 over 100 gives
                            // (25500 + 0 + 255) >> 8 = 100.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + (srcR * sa + dstR * sda + 255) >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + (srcG * sa + dstG * sda + 255) >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + (srcB * sa + dstB * sda + 255) >> 8);

                            // Only three color bytes are stored, at stride 3.
                            destination[destinationOffset + pixel * 3] = dstR;
                            destination[destinationOffset + pixel * 3 + 1] = dstG;
                            destination[destinationOffset + pixel * 3 + 2] = dstB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken with a constant packed ARGB color onto the 3-byte opaque destination.
        /// </summary>
        internal override void ViewConnection(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Unpacked per covered pixel because scaling rewrites the channels.
                        Byte srcA = (Byte)((color >> 24) & 0xff);

                        Byte srcR = (Byte)((color >> 16) & 0xff);
                        Byte srcG = (Byte)((color >> 8) & 0xff);
                        Byte srcB = (Byte)((color & 0xff));

                        // All four channels are scaled by partial coverage.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcR = (Byte)((srcR * mask[maskOffset + pixel] + 255) >> 8);
                            srcG = (Byte)((srcG * mask[maskOffset + pixel] + 255) >> 8);
                            srcB = (Byte)((srcB * mask[maskOffset + pixel] + 255) >> 8);
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        if (srcA != 0)
                        {
                            // destination
                            Byte dstR = destination[destinationOffset + pixel * 3];
                            Byte dstG = destination[destinationOffset + pixel * 3 + 1];
                            Byte dstB = destination[destinationOffset + pixel * 3 + 2];

                            // Opaque destination alpha, so the source's uncovered term vanishes.
                            Byte dstA = 255;

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Same reduced darken rule as the array-source 3-byte overload.
                            dstR = (Byte)(Math.Min(srcR * dstA, dstR * srcA) + (srcR * sa + dstR * sda + 255) >> 8);
                            dstG = (Byte)(Math.Min(srcG * dstA, dstG * srcA) + (srcG * sa + dstG * sda + 255) >> 8);
                            dstB = (Byte)(Math.Min(srcB * dstA, dstB * srcA) + (srcB * sa + dstB * sda + 255) >> 8);

                            // Writes red, green and blue; there is no alpha byte.
                            destination[destinationOffset + pixel * 3] = dstR;
                            destination[destinationOffset + pixel * 3 + 1] = dstG;
                            destination[destinationOffset + pixel * 3 + 2] = dstB;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken from a 2-byte value-and-alpha source onto a 1-byte opaque destination.
        /// </summary>
        internal override void SelectSymbol(Byte[] destination, Int32 destinationOffset, Int32 count, Byte[] source, Int32 sourceOffset, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                // Fixed destination alpha of 255 gives sa = 0.
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Value at offset + 2·i, with alpha at the next byte.
                        Byte srcX = source[sourceOffset + pixel * 2];


                        Byte srcA = source[sourceOffset + pixel * 2 + 1];

                        // Only alpha is scaled here. The value byte is left as read, unlike the
                        // color overloads of this class.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        // A zero alpha leaves the destination byte unchanged.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstX = destination[destinationOffset + pixel];

                            // The same weights as the color overloads, on one channel.
                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // With an opaque source of 50 over 200: min(12750, 51000) = 12750,
                            // plus 0, plus 255, gives 13005 >> 8 = 50, so the darker value wins.
                            dstX = (Byte)(Math.Min(srcX * dstA, dstX * srcA) + (srcX * sa + dstX * sda + 255) >> 8);


                            // A single byte is written per covered pixel.
                            destination[destinationOffset + pixel] = dstX;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Darken with a constant single-channel color packed as value in bits 0–7 and alpha in
        /// bits 8–15.
        /// </summary>
        internal override void SelectSymbol(Byte[] destination, Int32 destinationOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
        {
            unchecked
            {
                Byte dstA = 255;
                // background is always opaque

                for (Int32 pixel = 0; pixel < count; pixel++)
                {
                    if (mask[maskOffset + pixel] != 0)
                    {
                        // Only the low two bytes of color are read; higher bits have no effect.
                        Byte srcX = (Byte)((color & 0xff));


                        Byte srcA = (Byte)((color >> 8) & 0xff);

                        // Coverage scales alpha only, leaving the value byte as unpacked.
                        if (mask[maskOffset + pixel] < 255)
                        {
                            srcA = (Byte)((srcA * mask[maskOffset + pixel] + 255) >> 8);
                        }

                        // Skips the pixel only when the color's own alpha is zero.
                        if (srcA != 0)
                        {
                            // destination
                            Byte dstX = destination[destinationOffset + pixel];

                            Byte sa = (Byte)(255 - dstA);
                            Byte sda = (Byte)(255 - srcA);

                            // Same one-channel darken as the array-source overload.
                            dstX = (Byte)(Math.Min(srcX * dstA, dstX * srcA) + (srcX * sa + dstX * sda + 255) >> 8);


                            // Stores the blended value back at offset + i.
                            destination[destinationOffset + pixel] = dstX;
                        }
                    }
                }
            }
        }

    }





    // Uses Porter-Duff rules for alpha channel calculation,
    // see paragraph 7.6.3 in PdfReference16 for more details.
}
