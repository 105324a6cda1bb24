/*
 * Blends source pixels into a destination buffer in place under a coverage mask with one byte per
 * pixel. It covers packed 32-bit ARGB ints, four-byte R, G, B, A, three-byte R, G, B over an
 * opaque destination, and one-byte grey over an opaque destination. Each layout has one overload
 * that reads a source buffer and one that applies a single packed colour. Per pixel, a zero mask
 * byte skips the pixel, other mask values scale only the source alpha, and a zero result skips
 * again. Each channel saturates to Sa·Da + Sc·(255 − Da) + Dc·(255 − Sa) when Sc·Da + Dc·Sa ≥
 * Sa·Da. Otherwise it adds Dc·Sa / (255 − 256·Sc/Sa) to the complement terms, brightening the
 * destination.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps no fields; each override is independent of the others and of any earlier call.
    /// </summary>
    internal class ContextInvoker : QueueSerializer
    {
        public ContextInvoker() : base()
        {
        }

        /// <summary>
        /// Destination and source are packed ARGB ints starting at dataPosition and parentVersion.
        /// The mask starts at filterHandle, and nextFilter pixels are processed, one element per
        /// pixel in each array.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            int index;
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                if (currentLock[filterHandle + index] != 0)
                {
                    a2 = (byte)(managerToken[parentVersion + index] >> 24 & 0xFF);
                    r2 = (byte)(managerToken[parentVersion + index] >> 16 & 0xFF);
                    g2 = (byte)(managerToken[parentVersion + index] >> 8 & 0xFF);
                    b2 = (byte)(managerToken[parentVersion + index] & 0xFF);

                    // Coverage uses a rounded scale: alpha 200 at mask 128 gives (25600 + 255) >>
                    // 8 = 100. A mask of 255 leaves the alpha unchanged.
                    if (currentLock[filterHandle + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * currentLock[filterHandle + index] + 0xFF) >> 8);
                    }

                    // The skip leaves fully transparent contributions untouched. It also
                    // guarantees that the division by a2 in the second branch below never sees
                    // zero.
                    if (a2 != 0)
                    {
                        a1 = (byte)(activeManager[dataPosition + index] >> 24 & 0xFF);
                        r1 = (byte)(activeManager[dataPosition + index] >> 16 & 0xFF);
                        g1 = (byte)(activeManager[dataPosition + index] >> 8 & 0xFF);
                        b1 = (byte)(activeManager[dataPosition + index] & 0xFF);

                        // hct is 255 − Da and hctu is 255 − Sa. temp1..temp3 hold Dc·Sa,
                        // temp4..temp6 hold Sc·Da and temp7 holds Sa·Da.
                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        // With both alphas 255, Sc = 200 and Dc = 100: 51000 + 25500 ≥ 65025, so
                        // (65025 + 255) >> 8 = 255. With Sc = 100 and Dc = 50 the sum 38250 is
                        // smaller, giving 12750 / (255 − 25600/255) = 12750/155 = 82. The second
                        // branch needs Sc·Da < Sa·Da, so Sc < Sa and the divisor is at least 1.
                        // When Da = 0 the first branch is always taken.
                        r1 = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r1 * hctu + 0xFF >> 8));
                        g1 = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g1 * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g1 * hctu + 0xFF >> 8));
                        b1 = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b1 * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b1 * hctu + 0xFF >> 8));

                        // Merges the alphas with rounding: 128 and 128 give 256 − ((16384 + 255)
                        // >> 8) = 192.
                        a1 = (byte)(a2 + a1 - (a2 * a1 + 0xFF >> 8));

                        // The shifted bytes do not overlap, so adding them packs the pixel as
                        // bitwise OR would.
                        activeManager[dataPosition + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form: all four components are read again from managerToken for each covered
        /// pixel, because the coverage scaling overwrites a2.
        /// </summary>
        internal override void SearchAction(int[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            int index;
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    a2 = (byte)(managerToken >> 24 & 0xFF);
                    r2 = (byte)(managerToken >> 16 & 0xFF);
                    g2 = (byte)(managerToken >> 8 & 0xFF);
                    b2 = (byte)(managerToken & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        a2 = (byte)((a2 * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (a2 != 0)
                    {
                        a1 = (byte)(activeManager[dataPosition + index] >> 24 & 0xFF);
                        r1 = (byte)(activeManager[dataPosition + index] >> 16 & 0xFF);
                        g1 = (byte)(activeManager[dataPosition + index] >> 8 & 0xFF);
                        b1 = (byte)(activeManager[dataPosition + index] & 0xFF);

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r1 * a2;
                        int temp2 = g1 * a2;
                        int temp3 = b1 * a2;
                        int temp4 = r2 * a1;
                        int temp5 = g2 * a1;
                        int temp6 = b2 * a1;
                        int temp7 = a2 * a1;

                        r1 = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r1 * hctu + 0xFF >> 8));
                        g1 = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g1 * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g1 * hctu + 0xFF >> 8));
                        b1 = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b1 * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b1 * hctu + 0xFF >> 8));

                        a1 = (byte)(a2 + a1 - (a2 * a1 + 0xFF >> 8));

                        activeManager[dataPosition + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order for both buffers, reached with index &lt;&lt;
        /// 2. The mask advances one byte per pixel.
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
                        // The destination is read only after both alpha checks, so skipped pixels
                        // cost no reads.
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

                        r1 = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r1 * hctu + 0xFF >> 8));
                        g1 = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g1 * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g1 * hctu + 0xFF >> 8));
                        b1 = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b1 * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b1 * hctu + 0xFF >> 8));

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
        /// Byte RGBA destination with one packed ARGB colour. Only the alpha is scaled by coverage,
        /// and the colour channels are used at full strength.
        /// </summary>
        internal override void SearchAction(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            int index;
            byte a, b, g, r;
            byte a2, b2, g2, r2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    a2 = (byte)(managerToken >> 24 & 0xFF);
                    r2 = (byte)(managerToken >> 16 & 0xFF);
                    g2 = (byte)(managerToken >> 8 & 0xFF);
                    b2 = (byte)(managerToken & 0xFF);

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

                        // a is the destination alpha taken from the fourth byte; it feeds hct and
                        // the products before it is replaced by the merged alpha.
                        byte hct = (byte)(0xFF - a);
                        byte hctu = (byte)(0xFF - a2);
                        int temp1 = r * a2;
                        int temp2 = g * a2;
                        int temp3 = b * a2;
                        int temp4 = r2 * a;
                        int temp5 = g2 * a;
                        int temp6 = b2 * a;
                        int temp7 = a2 * a;

                        r = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r * hctu + 0xFF >> 8));
                        g = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g * hctu + 0xFF >> 8));
                        b = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b * hctu + 0xFF >> 8));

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
        /// Opaque three-byte destination with a four-byte source. Fixing a1 at 255 makes hct 0 and
        /// temp7 = 255·Sa, so the saturating branch becomes (255·Sa + Dc·(255 − Sa) + 255) &gt;&gt;
        /// 8. At full source alpha that is 255. No alpha byte is written.
        /// </summary>
        internal override void OrderProject(byte[] activeManager, int dataPosition, int nextFilter, byte[] managerToken, int parentVersion, byte[] currentLock, int filterHandle)
        {
            const byte a1 = 0xFF;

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
                        // The destination is addressed at index·3 while the source uses index <<
                        // 2, so the two offsets advance at different rates.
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

                        r1 = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r1 * hctu + 0xFF >> 8));
                        g1 = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g1 * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g1 * hctu + 0xFF >> 8));
                        b1 = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b1 * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b1 * hctu + 0xFF >> 8));

                        activeManager[dataPosition + (index * 3)] = r1;
                        activeManager[dataPosition + (index * 3) + 1] = g1;
                        activeManager[dataPosition + (index * 3) + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the opaque three-byte blend. Only alpha is scaled by coverage, and
        /// red, green and blue stay at full strength.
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
                    a2 = (byte)(managerToken >> 24 & 0xFF);
                    r2 = (byte)(managerToken >> 16 & 0xFF);
                    g2 = (byte)(managerToken >> 8 & 0xFF);
                    b2 = (byte)(managerToken & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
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

                        // Uses the same two branches as the per-pixel three-byte overload, with Da
                        // fixed at 255 keeping the second-branch divisor at least 1.
                        r1 = (byte)(temp4 + temp1 >= temp7 ? temp7 + r2 * hct + r1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((r2 << 8) / a2)) + (r2 * hct + r1 * hctu + 0xFF >> 8));
                        g1 = (byte)(temp5 + temp2 >= temp7 ? temp7 + g2 * hct + g1 * hctu + 0xFF >> 8 : temp2 / (0xFF - ((g2 << 8) / a2)) + (g2 * hct + g1 * hctu + 0xFF >> 8));
                        b1 = (byte)(temp6 + temp3 >= temp7 ? temp7 + b2 * hct + b1 * hctu + 0xFF >> 8 : temp3 / (0xFF - ((b2 << 8) / a2)) + (b2 * hct + b1 * hctu + 0xFF >> 8));

                        activeManager[dataPosition + (index * 3)] = r1;
                        activeManager[dataPosition + (index * 3) + 1] = g1;
                        activeManager[dataPosition + (index * 3) + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte grey destination treated as opaque, with a two-byte source of grey value then
        /// alpha stepping by index &lt;&lt; 1. The destination and mask step by one byte per pixel.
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

                        // Applies the channel rule to the single grey value. A source value of 100
                        // at full alpha turns 50 into 82, and a source value of 200 turns 100 into
                        // 255.
                        c1 = (byte)(temp2 + temp1 >= temp3 ? temp3 + a2 * hct + c1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((a2 << 8) / alpha)) + (a2 * hct + c1 * hctu + 0xFF >> 8));

                        activeManager[dataPosition + index] = c1;
                    }
                }
            }
        }

        /// <summary>
        /// Solid grey form taking the alpha from bits 8..15 and the grey value from bits 0..7 of
        /// managerToken.
        /// </summary>
        internal override void ConnectStream(byte[] activeManager, int dataPosition, int nextFilter, int managerToken, byte[] parentVersion, int currentLock)
        {
            const byte a1 = 0xFF;

            int index;
            byte alpha, c1, a2;

            for (index = 0; index < nextFilter; index++)
            {
                if (parentVersion[currentLock + index] != 0)
                {
                    // Both values are read again for each covered pixel because the coverage
                    // scaling overwrites alpha.
                    alpha = (byte)(managerToken >> 8 & 0xFF);
                    a2 = (byte)(managerToken & 0xFF);

                    if (parentVersion[currentLock + index] < 0xFF)
                    {
                        alpha = (byte)((alpha * parentVersion[currentLock + index] + 0xFF) >> 8);
                    }

                    if (alpha != 0)
                    {
                        c1 = activeManager[dataPosition + index];

                        byte hct = (byte)(0xFF - a1);
                        byte hctu = (byte)(0xFF - alpha);
                        int temp1 = c1 * alpha;
                        int temp2 = a2 * a1;
                        int temp3 = alpha * a1;

                        c1 = (byte)(temp2 + temp1 >= temp3 ? temp3 + a2 * hct + c1 * hctu + 0xFF >> 8 : temp1 / (0xFF - ((a2 << 8) / alpha)) + (a2 * hct + c1 * hctu + 0xFF >> 8));

                        activeManager[dataPosition + index] = c1;
                    }
                }
            }
        }

    }
}
