/*
 * Composites a source onto a destination buffer in place with an overlay-style blend, one pixel
 * per step. A per-pixel coverage byte skips the pixel at 0, leaves the source alpha alone at 255
 * and scales it in between. The ChangeGroup overloads write packed 32-bit pixels or four-byte
 * pixels that carry their own alpha: both sides are premultiplied, blended, given the union alpha
 * and divided back. QuotePlugin and ConnectView write three-byte and one-byte pixels with no
 * alpha, so the destination alpha is held at 255 and nothing is divided back. Each name has a form
 * that reads one source pixel per destination pixel and a form that applies one packed colour to
 * every pixel.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the RegistryLayout span members and declares no fields of its own, so every call
    /// works only on the arrays, offsets and counts passed in.
    /// </summary>
    internal class OutlineResolver : RegistryLayout
    {
        public OutlineResolver()
        {
        }

        /// <summary>
        /// Source and destination are int arrays with one packed pixel per element: alpha in bits
        /// 24–31 and colour channels in bits 16–23, 8–15 and 0–7. currentUrl pixels are read from
        /// filterSet starting at nextName and written to parentLine starting at childLock. Coverage
        /// is read from nextReason starting at optionsCache. All offsets count elements, not bytes.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                // Zero coverage leaves the destination pixel exactly as it was.
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte b = (byte)((filterSet[nextName + i] >> 24) & 0xFF);
                byte b2 = (byte)((filterSet[nextName + i] >> 16) & 0xFF);
                byte b3 = (byte)((filterSet[nextName + i] >> 8) & 0xFF);
                byte b4 = (byte)(filterSet[nextName + i] & 0xFF);
                // Full coverage (255) skips the scaling. Otherwise alpha becomes (a·c + 255) >> 8,
                // so alpha 255 at coverage 128 gives (32640 + 255) >> 8 = 128.
                if (nextReason[optionsCache + i] < 255)
                {
                    b = (byte)((b * nextReason[optionsCache + i] + 255) >> 8);
                }

                // A scaled source alpha of zero adds nothing. This check also keeps the union
                // alpha computed below at 1 or more, so the division by it is safe from zero.
                if (b != 0)
                {
                    // Premultiplies the three source channels by the coverage-scaled alpha,
                    // because the blend formulas below expect premultiplied values on both sides.
                    byte b5 = (byte)((b2 * b + 255) >> 8);
                    byte b6 = (byte)((b3 * b + 255) >> 8);
                    byte b7 = (byte)((b4 * b + 255) >> 8);
                    byte b8 = (byte)((parentLine[childLock + i] >> 24) & 0xFF);
                    byte b9 = (byte)((parentLine[childLock + i] >> 16) & 0xFF);
                    byte num = (byte)((parentLine[childLock + i] >> 8) & 0xFF);
                    byte num2 = (byte)(parentLine[childLock + i] & 0xFF);
                    // Premultiplies the destination the same way. With destination alpha 0 these
                    // all become 0, the comparison below fails and the second branch returns about
                    // the source. For example, channel 200 at alpha 128 premultiplies to 100,
                    // blends to (100·255 + 255) >> 8 = 100, and divides back to 100·255/128 = 199.
                    byte num3 = (byte)((b9 * b8 + 255) >> 8);
                    byte num4 = (byte)((num * b8 + 255) >> 8);
                    byte num5 = (byte)((num2 * b8 + 255) >> 8);
                    // Complements of destination and source alpha weight the part of each side
                    // that the other does not cover.
                    byte num6 = (byte)(255 - b8);
                    byte num7 = (byte)(255 - b);
                    // Branch rule: if twice the stored destination channel is below its alpha,
                    // multiply, 2·s·d + s·(255 − da) + d·(255 − sa). Otherwise screen, s·(255 +
                    // da) + d·(255 + sa) − 2·s·d − da·sa. The comparison uses the premultiplied
                    // destination channel against destination alpha. The multiply branch adds no
                    // rounding 255 before >> 8.
                    b9 = (byte)(((2 * num3 < b8) ? (2 * b5 * num3 + b5 * num6 + num3 * num7) : (b5 * (255 + b8) + num3 * (255 + b) - 2 * num3 * b5 - b8 * b + 255)) >> 8);
                    // Same rule for the second channel. Worked case with both alphas 255 and
                    // source 200: destination 60 gives 2·60 < 255, so (2·200·60) >> 8 = 93.
                    // Destination 180 takes the second branch: (200·510 + 180·510 − 2·180·200 −
                    // 255·255 + 255) >> 8 = 222.
                    num = (byte)(((2 * num4 < b8) ? (2 * b6 * num4 + b6 * num6 + num4 * num7) : (b6 * (255 + b8) + num4 * (255 + b) - 2 * num4 * b6 - b8 * b + 255)) >> 8);
                    num2 = (byte)(((2 * num5 < b8) ? (2 * b7 * num5 + b7 * num6 + num5 * num7) : (b7 * (255 + b8) + num5 * (255 + b) - 2 * num5 * b7 - b8 * b + 255)) >> 8);
                    // Union alpha, sa + da − sa·da/255. The subtracted term is at most da, so the
                    // result is never below the source alpha, which the check above keeps at 1 or
                    // more. For example, both alphas 255 give 510 − 255 = 255.
                    b8 = (byte)(b + b8 - ((b * b8 + 255) >> 8));
                    // Divides the premultiplied result back by the new alpha. The cap holds the
                    // quotient to a byte when a blended channel comes out above that alpha.
                    b9 = (byte)System.Math.Min(255, b9 * 255 / b8);
                    num = (byte)System.Math.Min(255, num * 255 / b8);
                    num2 = (byte)System.Math.Min(255, num2 * 255 / b8);
                    // Repacks in the layout the pixels were read from, with alpha in the top byte.
                    parentLine[childLock + i] = (b8 << 24) + (b9 << 16) + (num << 8) + num2;
                }
            }
        }

        /// <summary>
        /// Same blend with one packed colour, filterSet, for every pixel. Coverage comes from the
        /// byte array nextName starting at nextReason.
        /// </summary>
        internal override void ChangeGroup(int[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // The colour is unpacked inside the loop because b is overwritten with each
                // pixel's coverage-scaled alpha.
                byte b = (byte)((filterSet >> 24) & 0xFF);
                byte b2 = (byte)((filterSet >> 16) & 0xFF);
                byte b3 = (byte)((filterSet >> 8) & 0xFF);
                byte b4 = (byte)(filterSet & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    b = (byte)((b * nextName[nextReason + i] + 255) >> 8);
                }

                if (b != 0)
                {
                    byte b5 = (byte)((b2 * b + 255) >> 8);
                    byte b6 = (byte)((b3 * b + 255) >> 8);
                    byte b7 = (byte)((b4 * b + 255) >> 8);
                    byte b8 = (byte)((parentLine[childLock + i] >> 24) & 0xFF);
                    byte b9 = (byte)((parentLine[childLock + i] >> 16) & 0xFF);
                    byte num = (byte)((parentLine[childLock + i] >> 8) & 0xFF);
                    byte num2 = (byte)(parentLine[childLock + i] & 0xFF);
                    byte num3 = (byte)((b9 * b8 + 255) >> 8);
                    byte num4 = (byte)((num * b8 + 255) >> 8);
                    byte num5 = (byte)((num2 * b8 + 255) >> 8);
                    byte num6 = (byte)(255 - b8);
                    byte num7 = (byte)(255 - b);
                    // Same branch rule as the per-pixel overload: the premultiplied destination
                    // channel, compared with half the destination alpha, picks between the two
                    // formulas.
                    b9 = (byte)(((2 * num3 < b8) ? (2 * b5 * num3 + b5 * num6 + num3 * num7) : (b5 * (255 + b8) + num3 * (255 + b) - 2 * num3 * b5 - b8 * b + 255)) >> 8);
                    num = (byte)(((2 * num4 < b8) ? (2 * b6 * num4 + b6 * num6 + num4 * num7) : (b6 * (255 + b8) + num4 * (255 + b) - 2 * num4 * b6 - b8 * b + 255)) >> 8);
                    num2 = (byte)(((2 * num5 < b8) ? (2 * b7 * num5 + b7 * num6 + num5 * num7) : (b7 * (255 + b8) + num5 * (255 + b) - 2 * num5 * b7 - b8 * b + 255)) >> 8);
                    // The divisor is at least the scaled source alpha, which is nonzero here.
                    b8 = (byte)(b + b8 - ((b * b8 + 255) >> 8));
                    b9 = (byte)System.Math.Min(255, b9 * 255 / b8);
                    num = (byte)System.Math.Min(255, num * 255 / b8);
                    num2 = (byte)System.Math.Min(255, num2 * 255 / b8);
                    parentLine[childLock + i] = (b8 << 24) + (b9 << 16) + (num << 8) + num2;
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel, with colour in bytes 0–2 and alpha in byte 3, on both source and
        /// destination. Offsets are byte offsets, so pixel i starts at offset + 4·i, while coverage
        /// advances one byte per pixel.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 4 * i];
                byte num3 = filterSet[nextName + 4 * i + 1];
                byte num4 = filterSet[nextName + 4 * i + 2];
                byte num5 = filterSet[nextName + 4 * i + 3];
                if (nextReason[optionsCache + i] < 255)
                {
                    // Only the alpha takes the coverage. The colour bytes are premultiplied by
                    // this scaled alpha a few lines on.
                    num5 = (byte)((num5 * nextReason[optionsCache + i] + 255) >> 8);
                }

                // Skipping when the scaled alpha rounds to zero keeps num9, the union alpha, at 1
                // or more for the divisions below.
                if (num5 == 0)
                {
                    continue;
                }

                byte num6 = (byte)((num2 * num5 + 255) >> 8);
                byte num7 = (byte)((num3 * num5 + 255) >> 8);
                byte num8 = (byte)((num4 * num5 + 255) >> 8);
                byte b = parentLine[childLock + 4 * i];
                byte b2 = parentLine[childLock + 4 * i + 1];
                byte b3 = parentLine[childLock + 4 * i + 2];
                byte num9 = parentLine[childLock + 4 * i + 3];
                // Destination colour is premultiplied by its own alpha, so the comparison with
                // num9 and the formulas work in premultiplied terms.
                byte b4 = (byte)((b * num9 + 255) >> 8);
                byte b5 = (byte)((b2 * num9 + 255) >> 8);
                byte b6 = (byte)((b3 * num9 + 255) >> 8);
                byte b7 = (byte)(255 - num9);
                byte b8 = (byte)(255 - num5);
                // Same two formulas as the int overloads. Here each branch is shifted and cast to
                // a byte on its own rather than after the conditional.
                b = ((2 * b4 < num9) ? ((byte)((2 * num6 * b4 + num6 * b7 + b4 * b8) >> 8)) : ((byte)((num6 * (255 + num9) + b4 * (255 + num5) - 2 * b4 * num6 - num9 * num5 + 255) >> 8)));
                b2 = ((2 * b5 < num9) ? ((byte)((2 * num7 * b5 + num7 * b7 + b5 * b8) >> 8)) : ((byte)((num7 * (255 + num9) + b5 * (255 + num5) - 2 * b5 * num7 - num9 * num5 + 255) >> 8)));
                b3 = ((2 * b6 < num9) ? ((byte)((2 * num8 * b6 + num8 * b7 + b6 * b8) >> 8)) : ((byte)((num8 * (255 + num9) + b6 * (255 + num5) - 2 * b6 * num8 - num9 * num5 + 255) >> 8)));
                // The union alpha becomes the new destination alpha byte and the divisor for
                // un-premultiplying.
                num9 = (byte)(num5 + num9 - ((num5 * num9 + 255) >> 8));
                // Straight colour again, capped at 255.
                b = (byte)System.Math.Min(255, b * 255 / num9);
                b2 = (byte)System.Math.Min(255, b2 * 255 / num9);
                b3 = (byte)System.Math.Min(255, b3 * 255 / num9);
                parentLine[childLock + 4 * i] = b;
                parentLine[childLock + 4 * i + 1] = b2;
                parentLine[childLock + 4 * i + 2] = b3;
                // All four bytes are rewritten, including the new alpha.
                parentLine[childLock + 4 * i + 3] = num9;
            }
        }

        /// <summary>
        /// Packed colour onto four-byte pixels. Bits 24–31 are alpha, bits 16–23 go to byte 0, bits
        /// 8–15 to byte 1 and bits 0–7 to byte 2. The new alpha goes to byte 3.
        /// </summary>
        internal override void ChangeGroup(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                // Unpacked per pixel because num2 is overwritten by the coverage-scaled alpha.
                byte num2 = (byte)((filterSet >> 24) & 0xFF);
                byte num3 = (byte)((filterSet >> 16) & 0xFF);
                byte num4 = (byte)((filterSet >> 8) & 0xFF);
                byte num5 = (byte)(filterSet & 0xFF);
                if (nextName[nextReason + i] < 255)
                {
                    num2 = (byte)((num2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (num2 == 0)
                {
                    continue;
                }

                byte num6 = (byte)((num3 * num2 + 255) >> 8);
                byte num7 = (byte)((num4 * num2 + 255) >> 8);
                byte num8 = (byte)((num5 * num2 + 255) >> 8);
                byte b = parentLine[childLock + 4 * i];
                byte b2 = parentLine[childLock + 4 * i + 1];
                byte b3 = parentLine[childLock + 4 * i + 2];
                byte b4 = parentLine[childLock + 4 * i + 3];
                byte b5 = (byte)((b * b4 + 255) >> 8);
                byte b6 = (byte)((b2 * b4 + 255) >> 8);
                byte b7 = (byte)((b3 * b4 + 255) >> 8);
                byte b8 = (byte)(255 - b4);
                byte b9 = (byte)(255 - num2);
                // Per-channel blend with the same branch rule as the other ChangeGroup overloads.
                b = ((2 * b5 < b4) ? ((byte)((2 * num6 * b5 + num6 * b8 + b5 * b9) >> 8)) : ((byte)((num6 * (255 + b4) + b5 * (255 + num2) - 2 * b5 * num6 - b4 * num2 + 255) >> 8)));
                b2 = ((2 * b6 < b4) ? ((byte)((2 * num7 * b6 + num7 * b8 + b6 * b9) >> 8)) : ((byte)((num7 * (255 + b4) + b6 * (255 + num2) - 2 * b6 * num7 - b4 * num2 + 255) >> 8)));
                b3 = ((2 * b7 < b4) ? ((byte)((2 * num8 * b7 + num8 * b8 + b7 * b9) >> 8)) : ((byte)((num8 * (255 + b4) + b7 * (255 + num2) - 2 * b7 * num8 - b4 * num2 + 255) >> 8)));
                // Union alpha, at least the nonzero scaled source alpha.
                b4 = (byte)(num2 + b4 - ((num2 * b4 + 255) >> 8));
                b = (byte)System.Math.Min(255, b * 255 / b4);
                b2 = (byte)System.Math.Min(255, b2 * 255 / b4);
                b3 = (byte)System.Math.Min(255, b3 * 255 / b4);
                parentLine[childLock + 4 * i] = b;
                parentLine[childLock + 4 * i + 1] = b2;
                parentLine[childLock + 4 * i + 2] = b3;
                parentLine[childLock + 4 * i + 3] = b4;
            }
        }

        /// <summary>
        /// The destination has three bytes per pixel and no alpha, so b stands for its alpha and
        /// stays 255. Results are stored without dividing back. Source pixels are four bytes with
        /// alpha in byte 3, and offsets step by 3·i on the destination and 4·i on the source.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte b = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 4 * i];
                byte num3 = filterSet[nextName + 4 * i + 1];
                byte num4 = filterSet[nextName + 4 * i + 2];
                byte num5 = filterSet[nextName + 4 * i + 3];
                num2 = (byte)((num2 * num5 + 255) >> 8);
                num3 = (byte)((num3 * num5 + 255) >> 8);
                num4 = (byte)((num4 * num5 + 255) >> 8);
                // Partial coverage scales the colour bytes as well as alpha. Colour is
                // premultiplied above, so coverage keeps it in step with alpha.
                if (nextReason[optionsCache + i] < 255)
                {
                    num2 = (byte)((num2 * nextReason[optionsCache + i] + 255) >> 8);
                    num3 = (byte)((num3 * nextReason[optionsCache + i] + 255) >> 8);
                    num4 = (byte)((num4 * nextReason[optionsCache + i] + 255) >> 8);
                    num5 = (byte)((num5 * nextReason[optionsCache + i] + 255) >> 8);
                }

                // With nothing left of the source, the destination bytes stay as they are.
                if (num5 == 0)
                {
                    continue;
                }

                // Destination bytes are used as read. With alpha 255, (d·255 + 255) >> 8 equals d
                // for every byte value, so they already are their premultiplied values.
                byte num6 = parentLine[childLock + 3 * i];
                byte num7 = parentLine[childLock + 3 * i + 1];
                byte num8 = parentLine[childLock + 3 * i + 2];
                // num9 is 255 − 255 = 0, so the terms it weights add nothing. num17 is source
                // alpha times destination alpha.
                byte num9 = (byte)(255 - b);
                byte num16 = (byte)(255 - num5);
                int num17 = num5 * b;
                // Branch on 2·d < 255. The second branch is written as sa·da − 2·(da − d)·(sa − s)
                // + s·(255 − da) + d·(255 − sa), which expands to the same expression as in
                // ChangeGroup. For example, source 200 at alpha 128 premultiplies to 100.
                // Destination 100 then gives (2·100·100 + 100·127) >> 8 = 127, and destination 200
                // gives (32640 − 2·55·28 + 200·127 + 255) >> 8 = 215.
                num6 = ((2 * num6 < b) ? ((byte)((2 * num2 * num6 + num2 * num9 + num6 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num6) * (num5 - num2) + num2 * num9 + num6 * num16 + 255) >> 8)));
                num7 = ((2 * num7 < b) ? ((byte)((2 * num3 * num7 + num3 * num9 + num7 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num7) * (num5 - num3) + num3 * num9 + num7 * num16 + 255) >> 8)));
                num8 = ((2 * num8 < b) ? ((byte)((2 * num4 * num8 + num4 * num9 + num8 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num8) * (num5 - num4) + num4 * num9 + num8 * num16 + 255) >> 8)));
                // Only the colour bytes are written, since there is no destination alpha to
                // update.
                parentLine[childLock + 3 * i] = num6;
                parentLine[childLock + 3 * i + 1] = num7;
                parentLine[childLock + 3 * i + 2] = num8;
            }
        }

        /// <summary>
        /// Packed colour form: num2 is alpha from bits 24–31, and num3, num4 and num5 come from
        /// bits 16–23, 8–15 and 0–7 and go to destination bytes 0, 1 and 2.
        /// </summary>
        internal override void QuotePlugin(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte b = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                byte num2 = (byte)((filterSet >> 24) & 0xFF);
                byte num3 = (byte)((filterSet >> 16) & 0xFF);
                byte num4 = (byte)((filterSet >> 8) & 0xFF);
                byte num5 = (byte)(filterSet & 0xFF);
                // Colour is premultiplied by the unscaled alpha first, then coverage scales colour
                // and alpha together, in the same order as the per-pixel overload.
                num3 = (byte)((num3 * num2 + 255) >> 8);
                num4 = (byte)((num4 * num2 + 255) >> 8);
                num5 = (byte)((num5 * num2 + 255) >> 8);
                if (nextName[nextReason + i] < 255)
                {
                    num3 = (byte)((num3 * nextName[nextReason + i] + 255) >> 8);
                    num4 = (byte)((num4 * nextName[nextReason + i] + 255) >> 8);
                    num5 = (byte)((num5 * nextName[nextReason + i] + 255) >> 8);
                    num2 = (byte)((num2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (num2 == 0)
                {
                    continue;
                }

                byte num6 = parentLine[childLock + 3 * i];
                byte num7 = parentLine[childLock + 3 * i + 1];
                byte num8 = parentLine[childLock + 3 * i + 2];
                byte num9 = (byte)(255 - b);
                byte num16 = (byte)(255 - num2);
                int num17 = num2 * b;
                // Same two-branch blend as the per-pixel overload, with destination alpha fixed at
                // 255.
                num6 = ((2 * num6 < b) ? ((byte)((2 * num3 * num6 + num3 * num9 + num6 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num6) * (num2 - num3) + num3 * num9 + num6 * num16 + 255) >> 8)));
                num7 = ((2 * num7 < b) ? ((byte)((2 * num4 * num7 + num4 * num9 + num7 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num7) * (num2 - num4) + num4 * num9 + num7 * num16 + 255) >> 8)));
                num8 = ((2 * num8 < b) ? ((byte)((2 * num5 * num8 + num5 * num9 + num8 * num16) >> 8)) : ((byte)((num17 - 2 * (b - num8) * (num2 - num5) + num5 * num9 + num8 * num16 + 255) >> 8)));
                // Three bytes per pixel, so pixel i starts at childLock + 3·i.
                parentLine[childLock + 3 * i] = num6;
                parentLine[childLock + 3 * i + 1] = num7;
                parentLine[childLock + 3 * i + 2] = num8;
            }
        }

        /// <summary>
        /// Grey with alpha: source pixels are two bytes, grey then alpha, at offset + 2·i. The
        /// destination is one grey byte per pixel with alpha held at 255.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, byte[] filterSet, int nextName, byte[] nextReason, int optionsCache)
        {
            byte b = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextReason[optionsCache + i] == 0)
                {
                    continue;
                }

                byte num2 = filterSet[nextName + 2 * i];
                byte num3 = filterSet[nextName + 2 * i + 1];
                // Premultiplies grey by the unscaled alpha. Coverage below then scales both bytes,
                // as in QuotePlugin.
                num2 = (byte)((num2 * num3 + 255) >> 8);
                if (nextReason[optionsCache + i] < 255)
                {
                    num2 = (byte)((num2 * nextReason[optionsCache + i] + 255) >> 8);
                    num3 = (byte)((num3 * nextReason[optionsCache + i] + 255) >> 8);
                }

                // A zero scaled alpha leaves the destination grey untouched.
                if (num3 == 0)
                {
                    continue;
                }

                byte num4 = parentLine[childLock + i];
                byte b2 = (byte)(255 - b);
                byte num5 = (byte)(255 - num3);
                int num6 = num3 * b;
                // One-channel form of the two-branch blend. With destination alpha 255, the first
                // branch holds for destination grey 127 or less.
                num4 = ((2 * num4 < b) ? ((byte)((2 * num2 * num4 + num2 * b2 + num4 * num5) >> 8)) : ((byte)((num6 - 2 * (b - num4) * (num3 - num2) + num2 * b2 + num4 * num5 + 255) >> 8)));
                parentLine[childLock + i] = num4;
            }
        }

        /// <summary>
        /// Packed grey form: num2 is alpha from bits 8–15 and num3 is grey from bits 0–7.
        /// </summary>
        internal override void ConnectView(byte[] parentLine, int childLock, int currentUrl, int filterSet, byte[] nextName, int nextReason)
        {
            byte b = byte.MaxValue;

            for (int i = 0; i < currentUrl; i++)
            {
                if (nextName[nextReason + i] == 0)
                {
                    continue;
                }

                byte num2 = (byte)((filterSet >> 8) & 0xFF);
                byte num3 = (byte)(filterSet & 0xFF);
                // Grey is premultiplied before coverage, as in the per-pixel overload.
                num3 = (byte)((num3 * num2 + 255) >> 8);
                if (nextName[nextReason + i] < 255)
                {
                    num3 = (byte)((num3 * nextName[nextReason + i] + 255) >> 8);
                    num2 = (byte)((num2 * nextName[nextReason + i] + 255) >> 8);
                }

                if (num2 == 0)
                {
                    continue;
                }

                byte num4 = parentLine[childLock + i];
                byte b2 = (byte)(255 - b);
                byte num5 = (byte)(255 - num2);
                int num6 = num2 * b;
                // Written straight back, with no division because the destination alpha is fixed.
                num4 = ((2 * num4 < b) ? ((byte)((2 * num3 * num4 + num3 * b2 + num4 * num5) >> 8)) : ((byte)((num6 - 2 * (b - num4) * (num2 - num3) + num3 * b2 + num4 * num5 + 255) >> 8)));
                parentLine[childLock + i] = num4;
            }
        }
    }
}
