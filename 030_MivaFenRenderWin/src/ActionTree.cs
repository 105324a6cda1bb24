/*
 * Blends a run of source pixels into a destination buffer in place, under a coverage mask with one
 * byte per pixel. It handles five layouts: packed 32-bit ARGB ints, four bytes R, G, B, A, three
 * bytes R, G, B over an opaque destination, one grey byte over an opaque destination, and two
 * bytes of grey plus alpha. Each layout has one overload that reads a source buffer and one that
 * applies a single packed colour. Every method skips pixels whose mask byte is zero, scales the
 * source alpha by the mask and skips again if that reaches zero. It then combines each channel
 * with a two-branch rule chosen by comparing Sc·Da + Dc·Sa with Sa·Da, and merges alphas as Sa +
 * Da − Sa·Da where the layout has alpha. No state is kept between calls, and the offsets and
 * counts the caller passes are used as given.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Overrides the base class's per-layout hooks with a rule that gives Sc·(255 − Da) + Dc·(255 −
    /// Sa) while Sc·Da + Dc·Sa stays at or below Sa·Da. Past that point it adds Sa·(Sc·Da + Dc·Sa −
    /// Sa·Da)/Sc. Every result is scaled back by &gt;&gt; 8.
    /// </summary>
    internal class ActionTree : QueueSerializer
    {
        public ActionTree() : base()
        {
        }

        /// <summary>
        /// activeManager is the packed ARGB destination starting at dataPosition, and managerToken
        /// is the packed ARGB source starting at parentVersion. currentLock is the coverage mask
        /// starting at filterHandle, and nextFilter is the pixel count. All three arrays advance
        /// one element per pixel. Coverage scales only the source alpha; the source colour channels
        /// are used as stored.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            int index;
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                // A zero mask byte leaves the destination pixel exactly as it was, so fully
                // uncovered pixels cost no arithmetic.
                if (currentLock[filterHandle + index] != 0)
                {
                    // Unpacks A from bits 24..31, R from 16..23, G from 8..15 and B from 0..7. The
                    // & 0xFF after each shift also drops the sign-extended bits of a negative int.
                    a2 = (byte)(managerToken[parentVersion + index] >> 24 & 0xFF);
                    r2 = (byte)(managerToken[parentVersion + index] >> 16 & 0xFF);
                    g2 = (byte)(managerToken[parentVersion + index] >> 8 & 0xFF);
                    b2 = (byte)(managerToken[parentVersion + index] & 0xFF);

                    // Full coverage keeps the source alpha unchanged. Any other mask value scales
                    // it by (alpha·mask + 255) >> 8; for example, alpha 200 at mask 128 gives
                    // (25600 + 255) >> 8 = 100.
                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    // The skip is needed for exactness: with alpha 0 the formula would still run,
                    // hctu would be 255, and the first branch would return (Dc·255) >> 8. That
                    // lowers each nonzero channel by one, so 100 would become 99.
                    if (a2 != 0)
                    {
                        a1 = (byte)(activeManager[dataPosition + index] >> 24 & 0xFF);
                        r1 = (byte)(activeManager[dataPosition + index] >> 16 & 0xFF);
                        g1 = (byte)(activeManager[dataPosition + index] >> 8 & 0xFF);
                        b1 = (byte)(activeManager[dataPosition + index] & 0xFF);

                        // hct and hctu are the complements 255 − Da and 255 − Sa. temp1..temp3
                        // hold Dc·Sa, temp4..temp6 hold Sc·Da and temp7 holds Sa·Da. Each product
                        // is at most 65025, so the sums below stay well inside int.
                        byte hct = (byte)(255 - a1);
                        byte hctu = (byte)(255 - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        // If the source channel is zero, or Sc·Da + Dc·Sa ≤ Sa·Da, the result is
                        // Sc·hct + Dc·hctu. Otherwise the excess is divided by Sc and added, plus
                        // 255 for rounding, capped at 0xFFFF so the shift fits a byte. The zero
                        // test keeps the division away from Sc = 0. With both alphas 255 and Sc =
                        // 100: Dc = 50 gives 25500 + 12750 ≤ 65025, so 0. Dc = 200 gives
                        // 255·11475/100 + 255 = 29516, and 29516 >> 8 = 115.
                        r1 = (byte)((r2 == 0 || temp4 + temp1 <= temp7 ? r2 * hct + r1 * hctu : System.Math.Min(a2 * (temp4 + temp1 - temp7) / r2 + r2 * hct + r1 * hctu + 0xFF, 0xffff)) >> 8);
                        g1 = (byte)((g2 == 0 || temp5 + temp2 <= temp7 ? g2 * hct + g1 * hctu : System.Math.Min(a2 * (temp5 + temp2 - temp7) / g2 + g2 * hct + g1 * hctu + 0xFF, 0xffff)) >> 8);
                        b1 = (byte)((b2 == 0 || temp6 + temp3 <= temp7 ? b2 * hct + b1 * hctu : System.Math.Min(a2 * (temp6 + temp3 - temp7) / b2 + b2 * hct + b1 * hctu + 0xFF, 0xffff)) >> 8);

                        // Merges the alphas as Sa + Da − Sa·Da/255 with rounding. For example, 128
                        // and 128 give 128 + 128 − ((16384 + 255) >> 8) = 192.
                        a1 = (byte)(a2 + a1 - (a2 * a1 + 0xFF >> 8));

                        // Repacks with alpha in the top byte. The shifted bytes never overlap, so
                        // the additions act like bitwise OR. An alpha of 128 or more yields a
                        // negative int that carries the intended bit pattern.
                        activeManager[dataPosition + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one packed ARGB colour, managerToken, to nextFilter destination pixels, reading
        /// the mask from parentVersion starting at currentLock. Here color holds the destination
        /// alpha and bb, bc and a hold the destination red, green and blue. backR, backG and backB
        /// are the fixed source channels, and the arithmetic matches the per-pixel overload.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            int index;
            byte a, color, ba, bb, bc;
            byte backR = (byte)(managerToken >> 16 & 0xFF);
            byte backG = (byte)(managerToken >> 8 & 0xFF);
            byte backB = (byte)(managerToken & 0xFF);

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    // The colour's alpha is read again for every pixel because the coverage
                    // scaling below overwrites ba.
                    ba = (byte)(managerToken >> 24 & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        ba = (byte)((ba * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (ba != 0)
                    {
                        color = (byte)(activeManager[dataPosition + index] >> 24 & 0xFF);
                        bb = (byte)(activeManager[dataPosition + index] >> 16 & 0xFF);
                        bc = (byte)(activeManager[dataPosition + index] >> 8 & 0xFF);
                        a = (byte)(activeManager[dataPosition + index] & 0xFF);

                        byte hct = (byte)(255 - color);
                        byte hctu = (byte)(255 - ba);
                        int temp1 = bb * ba;
                        int temp2 = bc * ba;
                        int temp3 = a * ba;
                        int temp4 = backR * color;
                        int temp5 = backG * color;
                        int temp6 = backB * color;
                        int temp7 = ba * color;

                        bb = (byte)((backR == 0 || temp4 + temp1 <= temp7 ? backR * hct + bb * hctu : System.Math.Min(ba * (temp4 + temp1 - temp7) / backR + backR * hct + bb * hctu + 0xFF, 0xffff)) >> 8);
                        bc = (byte)((backG == 0 || temp5 + temp2 <= temp7 ? backG * hct + bc * hctu : System.Math.Min(ba * (temp5 + temp2 - temp7) / backG + backG * hct + bc * hctu + 0xFF, 0xffff)) >> 8);
                        a = (byte)((backB == 0 || temp6 + temp3 <= temp7 ? backB * hct + a * hctu : System.Math.Min(ba * (temp6 + temp3 - temp7) / backB + backB * hct + a * hctu + 0xFF, 0xffff)) >> 8);

                        // Uses the same rounded alpha merge as the per-pixel overload: ba + color
                        // − ((ba·color + 255) >> 8).
                        color = (byte)(ba + color - (ba * color + 0xFF >> 8));

                        activeManager[dataPosition + index] = (color << 24) + (bb << 16) + (bc << 8) + a;
                    }
                }
            }
        }


        /// <summary>
        /// Applies the same rule to byte buffers holding four bytes per pixel in R, G, B, A order.
        /// index &lt;&lt; 2 reaches a pixel's first byte, so dataPosition and parentVersion are
        /// byte offsets, while the mask still advances one byte per pixel.
        /// </summary>
        internal override void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            int index;
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                if (currentLock[filterHandle + index] != 0)
                {
                    r2 = managerToken[parentVersion + (index << 2)];
                    g2 = managerToken[parentVersion + (index << 2) + 1];
                    b2 = managerToken[parentVersion + (index << 2) + 2];
                    a2 = managerToken[parentVersion + (index << 2) + 3];

                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // The destination bytes are read only after the alpha checks, so skipped
                        // pixels are never read.
                        r1 = activeManager[dataPosition + (index << 2)];
                        g1 = activeManager[dataPosition + (index << 2) + 1];
                        b1 = activeManager[dataPosition + (index << 2) + 2];
                        a1 = activeManager[dataPosition + (index << 2) + 3];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        r1 = (byte)((r2 == 0 || temp4 + temp1 <= temp7 ? r2 * hct + r1 * hctu : System.Math.Min(a2 * (temp4 + temp1 - temp7) / r2 + r2 * hct + r1 * hctu + 0xFF, 0xffff)) >> 8);
                        g1 = (byte)((g2 == 0 || temp5 + temp2 <= temp7 ? g2 * hct + g1 * hctu : System.Math.Min(a2 * (temp5 + temp2 - temp7) / g2 + g2 * hct + g1 * hctu + 0xFF, 0xffff)) >> 8);
                        b1 = (byte)((b2 == 0 || temp6 + temp3 <= temp7 ? b2 * hct + b1 * hctu : System.Math.Min(a2 * (temp6 + temp3 - temp7) / b2 + b2 * hct + b1 * hctu + 0xFF, 0xffff)) >> 8);

                        a1 = (byte)(a2 + a1 - (a2 * a1 + 0xFF >> 8));

                        activeManager[dataPosition + (index << 2)] = r1;
                        activeManager[dataPosition + (index << 2) + 1] = g1;
                        activeManager[dataPosition + (index << 2) + 2] = b1;
                        activeManager[dataPosition + (index << 2) + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Byte RGBA destination with one packed ARGB colour. The colour channels are unpacked once
        /// before the loop, and only the alpha is rebuilt per pixel because coverage scaling
        /// changes it.
        /// </summary>
        internal override void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            int index;
            byte a, b, g, r;
            byte a2, b2, g2, r2;

            r2 = (byte)(managerToken >> 16 & 0xFF);
            g2 = (byte)(managerToken >> 8 & 0xFF);
            b2 = (byte)(managerToken & 0xFF);

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    a2 = (byte)(managerToken >> 24 & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r = activeManager[dataPosition + (index << 2)];
                        g = activeManager[dataPosition + (index << 2) + 1];
                        b = activeManager[dataPosition + (index << 2) + 2];
                        a = activeManager[dataPosition + (index << 2) + 3];

                        // a is the destination alpha read from the fourth byte of the pixel; a2 is
                        // the coverage-scaled colour alpha.
                        byte hct = (byte)(0xFF - a);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r * a2;
                        int temp2 = g * a2;
                        int temp3 = b * a2;
                        int temp4 = r2 * a;
                        int temp5 = g2 * a;
                        int temp6 = b2 * a;
                        int temp7 = a2 * a;

                        r = (byte)((r2 == 0 || temp4 + temp1 <= temp7 ? r2 * hct + r * hctu : System.Math.Min(a2 * (temp4 + temp1 - temp7) / r2 + r2 * hct + r * hctu + 0xFF, 0xffff)) >> 8);
                        g = (byte)((g2 == 0 || temp5 + temp2 <= temp7 ? g2 * hct + g * hctu : System.Math.Min(a2 * (temp5 + temp2 - temp7) / g2 + g2 * hct + g * hctu + 0xFF, 0xffff)) >> 8);
                        b = (byte)((b2 == 0 || temp6 + temp3 <= temp7 ? b2 * hct + b * hctu : System.Math.Min(a2 * (temp6 + temp3 - temp7) / b2 + b2 * hct + b * hctu + 0xFF, 0xffff)) >> 8);

                        a = (byte)(a2 + a - (a2 * a + 0xFF >> 8));

                        activeManager[dataPosition + (index << 2)] = r;
                        activeManager[dataPosition + (index << 2) + 1] = g;
                        activeManager[dataPosition + (index << 2) + 2] = b;
                        activeManager[dataPosition + (index << 2) + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte R, G, B destination with no alpha channel. a1 is fixed at 255, so hct is 0,
        /// the Sc·(255 − Da) term drops out, and no alpha is written. The source is four bytes per
        /// pixel.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            byte a1 = 0xFF;
            int index;
            byte r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                if (currentLock[filterHandle + index] != 0)
                {
                    r2 = managerToken[parentVersion + (index << 2)];
                    g2 = managerToken[parentVersion + (index << 2) + 1];
                    b2 = managerToken[parentVersion + (index << 2) + 2];
                    a2 = managerToken[parentVersion + (index << 2) + 3];

                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        // The destination is addressed at index·3 and the source at index·4.
                        r1 = activeManager[dataPosition + (index * 3)];
                        g1 = activeManager[dataPosition + (index * 3) + 1];
                        b1 = activeManager[dataPosition + (index * 3) + 2];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        // No Sc == 0 test is needed here: with Da = 255, a zero source channel
                        // makes temp4 = 0, and Dc·Sa ≤ 255·Sa = temp7. The first branch is
                        // therefore always taken, and the division by r2 is never reached with
                        // zero.
                        r1 = (byte)((temp4 + temp1 <= temp7 ? r2 * hct + r1 * hctu : a2 * (temp4 + temp1 - temp7) / r2 + r2 * hct + r1 * hctu + 0xFF) >> 8);
                        g1 = (byte)((temp5 + temp2 <= temp7 ? g2 * hct + g1 * hctu : a2 * (temp5 + temp2 - temp7) / g2 + g2 * hct + g1 * hctu + 0xFF) >> 8);
                        b1 = (byte)((temp6 + temp3 <= temp7 ? b2 * hct + b1 * hctu : a2 * (temp6 + temp3 - temp7) / b2 + b2 * hct + b1 * hctu + 0xFF) >> 8);

                        activeManager[dataPosition + (index * 3)] = r1;
                        activeManager[dataPosition + (index * 3) + 1] = g1;
                        activeManager[dataPosition + (index * 3) + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the three-byte blend. With Da fixed at 255, the same argument keeps
        /// the division from seeing a zero channel.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            const byte a1 = 0xFF;
            int index;
            byte r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    // The colour is unpacked inside the loop because the scaling below overwrites
                    // r2, g2, b2 and a2 for partially covered pixels.
                    r2 = (byte)(managerToken >> 16 & 0xFF);
                    g2 = (byte)(managerToken >> 8 & 0xFF);
                    b2 = (byte)(managerToken & 0xFF);
                    a2 = (byte)(managerToken >> 24 & 0xFF);

                    // In this overload partial coverage scales red, green and blue as well as
                    // alpha, so the pixel blends a darker colour at a lower alpha. For example,
                    // channel 200 at mask 128 becomes (25600 + 255) >> 8 = 100. A nonzero channel
                    // never drops to 0, because the smallest case gives (1 + 255) >> 8 = 1.
                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        r2 = (byte)((r2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                        g2 = (byte)((g2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                        b2 = (byte)((b2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                        a2 = (byte)((a2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r1 = activeManager[dataPosition + (index * 3)];
                        g1 = activeManager[dataPosition + (index * 3) + 1];
                        b1 = activeManager[dataPosition + (index * 3) + 2];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        r1 = (byte)((temp4 + temp1 <= temp7 ? r2 * hct + r1 * hctu : a2 * (temp4 + temp1 - temp7) / r2 + r2 * hct + r1 * hctu + 0xFF) >> 8);
                        g1 = (byte)((temp5 + temp2 <= temp7 ? g2 * hct + g1 * hctu : a2 * (temp5 + temp2 - temp7) / g2 + g2 * hct + g1 * hctu + 0xFF) >> 8);
                        b1 = (byte)((temp6 + temp3 <= temp7 ? b2 * hct + b1 * hctu : a2 * (temp6 + temp3 - temp7) / b2 + b2 * hct + b1 * hctu + 0xFF) >> 8);

                        activeManager[dataPosition + (index * 3)] = r1;
                        activeManager[dataPosition + (index * 3) + 1] = g1;
                        activeManager[dataPosition + (index * 3) + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte grey destination treated as opaque, with a two-byte source holding grey
        /// value then alpha. Source offsets step by index &lt;&lt; 1, and the destination and mask
        /// step by one byte. As in the three-byte case, Da = 255 makes hct 0 and keeps a zero
        /// source value on the first branch.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            const byte a1 = 0xFF;
            int index;
            byte c1;
            byte alpha, a2;

            for (index = 0; index < nextFilter; index++)
            {
                if (currentLock[filterHandle + index] != 0)
                {
                    a2 = managerToken[parentVersion + (index << 1)];
                    alpha = managerToken[parentVersion + (index << 1) + 1];

                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        alpha = (byte)((alpha * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    if (alpha != 0)
                    {
                        c1 = activeManager[dataPosition + index];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - alpha);
                        int temp1 = c1 * alpha;
                        int temp2 = a2 * a1;
                        int temp3 = alpha * a1;

                        // Applies the channel rule above to the one grey value. A source value of
                        // 100 at full alpha turns 50 into 0 and 200 into 115.
                        c1 = (byte)((temp2 + temp1 <= temp3 ? a2 * hct + c1 * hctu : alpha * (temp2 + temp1 - temp3) / a2 + a2 * hct + c1 * hctu + 0xFF) >> 8);

                        activeManager[dataPosition + index] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form: the low byte of managerToken is the grey value and the next byte is its
        /// alpha. Bits above 15 are not read.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            const byte a1 = 0xFF;
            int index;
            byte c1, a2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    // Only the alpha is scaled by coverage; the grey value is masked out of
                    // managerToken again at each use.
                    a2 = (byte)(managerToken >> 8 & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        c1 = activeManager[dataPosition + index];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = c1 * a2;
                        int temp2 = (managerToken & 0xFF) * a1;
                        int temp3 = a2 * a1;

                        c1 = (byte)((temp2 + temp1 <= temp3 ? (managerToken & 0xFF) * hct + c1 * hctu : a2 * (temp2 + temp1 - temp3) / (managerToken & 0xFF) + (managerToken & 0xFF) * hct + c1 * hctu + 0xFF) >> 8);

                        activeManager[dataPosition + index] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte grey-plus-alpha layout for both destination and source, each stepping by index
        /// &lt;&lt; 1 with the value first. Because the destination alpha is real here, the
        /// zero-value test and the 0xFFFF cap are needed, and the merged alpha is written back
        /// beside the value.
        /// </summary>
        internal override void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            int index;
            byte alpha, c1, a1, a2;

            for (index = 0; index < nextFilter; index++)
            {
                if (currentLock[filterHandle + index] != 0)
                {
                    a2 = managerToken[parentVersion + (index << 1)];
                    alpha = managerToken[parentVersion + (index << 1) + 1];

                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        alpha = (byte)((alpha * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    if (alpha != 0)
                    {
                        c1 = activeManager[dataPosition + (index << 1)];
                        a1 = activeManager[dataPosition + (index << 1) + 1];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - alpha);
                        int temp1 = c1 * alpha;
                        int temp2 = a2 * a1;
                        int temp3 = alpha * a1;

                        c1 = (byte)((a2 == 0 || temp2 + temp1 <= temp3 ? a2 * hct + c1 * hctu : System.Math.Min(alpha * (temp2 + temp1 - temp3) / a2 + a2 * hct + c1 * hctu + 0xFF, 0xffff)) >> 8);
                        // Uses the same rounded merge as the colour overloads, so a destination
                        // alpha of 0 takes the scaled source alpha unchanged.
                        a1 = (byte)(alpha + a1 - (alpha * a1 + 0xFF >> 8));

                        activeManager[dataPosition + (index << 1)] = c1;
                        activeManager[dataPosition + (index << 1) + 1] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the grey-plus-alpha blend, taking the value from bits 0..7 and the alpha
        /// from bits 8..15 of managerToken. Here alpha names the destination alpha and a2 the
        /// coverage-scaled source alpha.
        /// </summary>
        internal override void BuildMenu(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            int index;
            byte alpha, c1, a2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    a2 = (byte)(managerToken >> 8 & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        c1 = activeManager[dataPosition + (index << 1)];
                        alpha = activeManager[dataPosition + (index << 1) + 1];

                        byte hct = (byte)(0xFF - alpha);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = c1 * a2;
                        int temp2 = (managerToken & 0xFF) * alpha;
                        int temp3 = a2 * alpha;

                        // Tests the colour's grey value for zero before the division, because the
                        // destination alpha can be below 255 in this layout.
                        c1 = (byte)(((managerToken & 0xFF) == 0 || temp2 + temp1 <= temp3 ? (managerToken & 0xFF) * hct + c1 * hctu : System.Math.Min(a2 * (temp2 + temp1 - temp3) / (managerToken & 0xFF) + (managerToken & 0xFF) * hct + c1 * hctu + 0xFF, 0xffff)) >> 8);
                        alpha = (byte)(a2 + alpha - (a2 * alpha + 0xFF >> 8));

                        activeManager[dataPosition + (index << 1)] = c1;
                        activeManager[dataPosition + (index << 1) + 1] = alpha;
                    }
                }
            }
        }
    }
}
