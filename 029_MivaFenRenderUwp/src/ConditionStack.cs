/*
 * Blends source pixels into a destination buffer in place using the multiply formula, one pixel
 * per loop step. It handles several pixel layouts: packed 32-bit ints, four bytes per pixel, three
 * opaque bytes, one grey byte, and grey-plus-alpha byte pairs. Each layout has two overloads of
 * the same method: one reads a source buffer at an offset, and one takes a single packed colour
 * for every pixel. Each pixel's coverage byte scales the source alpha, and pixels whose coverage
 * or scaled alpha is zero are skipped. The rest are premultiplied, blended, and, where the
 * destination has alpha, given a combined alpha with the colour divided back out.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Overrides the DialogManager pixel methods so that each applies the multiply blend. The class
    /// has no fields, so every result depends only on the arguments passed in.
    /// </summary>
    internal class ConditionStack : DialogManager
    {
        public ConditionStack()
        {
        }

        /// <summary>
        /// Multiply
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Packed-int overload with a source buffer. nameMap is the destination, read and
            // written at currentHandler + index. pathMap is the source, read at handlerList +
            // index. timerList is the coverage, read at currentOutput + index. containerInstance
            // is the pixel count. Each int holds alpha in bits 24-31, then red, green and blue in
            // descending bytes.
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;
            int index;

            // A count of zero or less runs no iterations and leaves nameMap untouched.
            for (index = 0; index < containerInstance; index++)
            {
                // Zero coverage skips the pixel entirely, so the destination keeps its old value.
                if (timerList[currentOutput + index] != 0)
                {
                    // An alpha of 128 or more leaves the packed int negative. The & 0xff keeps
                    // only the low byte of the sign-extended shift, so each value is 0-255 before
                    // the byte cast.
                    a3 = (byte)((pathMap[handlerList + index] >> 24) & 0xff);
                    r0 = (byte)((pathMap[handlerList + index] >> 16) & 0xff);
                    g0 = (byte)((pathMap[handlerList + index] >> 8) & 0xff);
                    b0 = (byte)((pathMap[handlerList + index] >> 0) & 0xff);

                    // Full coverage of 255 leaves the alpha as it is. Otherwise (x * c + 0xff) >>
                    // 8 stands in for x * c / 255: for example, alpha 200 at coverage 128 gives
                    // (25600 + 255) >> 8 = 100.
                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    // A scaled alpha of zero means the source adds nothing, so the destination is
                    // left unchanged.
                    if (a3 != 0)
                    {
                        // Source channels are premultiplied by the scaled alpha with the same
                        // rounding. An opaque channel survives exactly: 255 at alpha 255 gives
                        // (65025 + 255) >> 8 = 255.
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        a1 = (byte)((nameMap[currentHandler + index] >> 24) & 0xff);
                        r1 = (byte)((nameMap[currentHandler + index] >> 16) & 0xff);
                        g1 = (byte)((nameMap[currentHandler + index] >> 8) & 0xff);
                        b1 = (byte)((nameMap[currentHandler + index] >> 0) & 0xff);

                        // With destination alpha zero, the combined alpha would be a3 + 0 - 0 =
                        // a3. The else branch stores that alpha with the unblended source colour.
                        if (a1 != 0)
                        {
                            r2 = (byte)((r1 * a1 + 0xff) >> 8);
                            g2 = (byte)((g1 * a1 + 0xff) >> 8);
                            b2 = (byte)((b1 * a1 + 0xff) >> 8);

                            var ia3 = (byte)(0xff - a3);
                            var ia1 = (byte)(0xff - a1);

                            // Premultiplied multiply: Cs*Cd, plus the source where the destination
                            // is uncovered (1 - ad), plus the destination where the source is
                            // uncovered (1 - as). Each product of two 0-255 values is shifted back
                            // down by 8 bits.
                            r1 = (byte)(((r3 * r2) + (r3 * ia1) + (r2 * ia3) + 0xff) >> 8);
                            g1 = (byte)(((g3 * g2) + (g3 * ia1) + (g2 * ia3) + 0xff) >> 8);
                            b1 = (byte)(((b3 * b2) + (b3 * ia1) + (b2 * ia3) + 0xff) >> 8);

                            // The combined alpha as + ad - as*ad is never below the larger of the
                            // two alphas, because the subtracted term is at most the smaller one.
                            // Both alphas are nonzero here, so the divisor below is at least 1;
                            // for example, alphas of 1 and 1 give 2 - 1 = 1.
                            a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                            // Dividing by the new alpha turns the premultiplied result back into
                            // straight colour. Min stops a channel that rounding left slightly
                            // above the alpha from going past 255 before the byte cast.
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                            g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                            b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);
                        }
                        else
                        {
                            // Straight source colour, like the blended result after its divide.
                            r1 = r0;
                            g1 = g0;
                            b1 = b0;
                            a1 = a3;
                        }

                        // The pixel is repacked in the byte order it was read. Putting a1 of 128
                        // or more into bits 24-31 gives a negative int, and the masked reads above
                        // recover the same alpha.
                        nameMap[currentHandler + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void SplitResource(int[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour packed-int overload. pathMap is the colour applied to every pixel, and
            // handlerList is the coverage array read at timerList + index. The other parameters
            // match the buffer overload.
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            // The colour channels are the same for every pixel, so they are unpacked once before
            // the loop.
            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    // Unlike the colour, the alpha is re-read on each pass, because the coverage
                    // step below overwrites a3 for the current pixel.
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        a1 = (byte)((nameMap[currentHandler + index] >> 24) & 0xff);
                        r1 = (byte)((nameMap[currentHandler + index] >> 16) & 0xff);
                        g1 = (byte)((nameMap[currentHandler + index] >> 8) & 0xff);
                        b1 = (byte)((nameMap[currentHandler + index] >> 0) & 0xff);

                        if (a1 != 0)
                        {
                            r2 = (byte)((r1 * a1 + 0xff) >> 8);
                            g2 = (byte)((g1 * a1 + 0xff) >> 8);
                            b2 = (byte)((b1 * a1 + 0xff) >> 8);

                            var ia3 = (byte)(0xff - a3);
                            var ia1 = (byte)(0xff - a1);

                            r1 = (byte)(((r3 * r2) + (r3 * ia1) + (r2 * ia3) + 0xff) >> 8);
                            g1 = (byte)(((g3 * g2) + (g3 * ia1) + (g2 * ia3) + 0xff) >> 8);
                            b1 = (byte)(((b3 * b2) + (b3 * ia1) + (b2 * ia3) + 0xff) >> 8);

                            a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                            g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                            b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);
                        }
                        else
                        {
                            // r0, g0 and b0 are the straight channels unpacked before the loop, so
                            // they are stored unchanged along with the scaled alpha a3.
                            r1 = r0;
                            g1 = g0;
                            b1 = b0;
                            a1 = a3;
                        }

                        nameMap[currentHandler + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Four bytes per pixel in the order red, green, blue, alpha, for both nameMap and
            // pathMap. Pixel index maps to currentHandler + 4 * index in the destination and
            // handlerList + 4 * index in the source, while coverage stays one byte per pixel.
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r0 = pathMap[handlerList + 4 * index];
                    g0 = pathMap[handlerList + 4 * index + 1];
                    b0 = pathMap[handlerList + 4 * index + 2];
                    a3 = pathMap[handlerList + 4 * index + 3];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 4 * index];
                        g1 = nameMap[currentHandler + 4 * index + 1];
                        b1 = nameMap[currentHandler + 4 * index + 2];
                        a1 = nameMap[currentHandler + 4 * index + 3];

                        if (a1 != 0)
                        {
                            r2 = (byte)((r1 * a1 + 0xff) >> 8);
                            g2 = (byte)((g1 * a1 + 0xff) >> 8);
                            b2 = (byte)((b1 * a1 + 0xff) >> 8);

                            var ia3 = (byte)(0xff - a3);
                            var ia1 = (byte)(0xff - a1);

                            r1 = (byte)(((r3 * r2) + (r3 * ia1) + (r2 * ia3) + 0xff) >> 8);
                            g1 = (byte)(((g3 * g2) + (g3 * ia1) + (g2 * ia3) + 0xff) >> 8);
                            b1 = (byte)(((b3 * b2) + (b3 * ia1) + (b2 * ia3) + 0xff) >> 8);

                            a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                            g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                            b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);
                        }
                        else
                        {
                            r1 = r0;
                            g1 = g0;
                            b1 = b0;
                            a1 = a3;
                        }

                        // Channels are written back in the same red, green, blue, alpha order they
                        // were read.
                        nameMap[currentHandler + 4 * index] = r1;
                        nameMap[currentHandler + 4 * index + 1] = g1;
                        nameMap[currentHandler + 4 * index + 2] = b1;
                        nameMap[currentHandler + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void SplitResource(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Four-byte destination with one packed colour. The colour still arrives as an int
            // with alpha in its top byte, while the destination stores alpha as the fourth byte of
            // each pixel.
            byte a1, r1, g1, b1;
            byte a2, r2, g2, b2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 4 * index];
                        g1 = nameMap[currentHandler + 4 * index + 1];
                        b1 = nameMap[currentHandler + 4 * index + 2];
                        a1 = nameMap[currentHandler + 4 * index + 3];

                        if (a1 != 0)
                        {
                            r2 = (byte)((r1 * a1 + 0xff) >> 8);
                            g2 = (byte)((g1 * a1 + 0xff) >> 8);
                            b2 = (byte)((b1 * a1 + 0xff) >> 8);

                            var ia3 = (byte)(0xff - a3);
                            var ia1 = (byte)(0xff - a1);

                            r1 = (byte)(((r3 * r2) + (r3 * ia1) + (r2 * ia3) + 0xff) >> 8);
                            g1 = (byte)(((g3 * g2) + (g3 * ia1) + (g2 * ia3) + 0xff) >> 8);
                            b1 = (byte)(((b3 * b2) + (b3 * ia1) + (b2 * ia3) + 0xff) >> 8);

                            a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                            g1 = (byte)System.Math.Min(0xff, g1 * 0xff / a1);
                            b1 = (byte)System.Math.Min(0xff, b1 * 0xff / a1);
                        }
                        else
                        {
                            r1 = r0;
                            g1 = g0;
                            b1 = b0;
                            a1 = a3;
                        }

                        nameMap[currentHandler + 4 * index] = r1;
                        nameMap[currentHandler + 4 * index + 1] = g1;
                        nameMap[currentHandler + 4 * index + 2] = b1;
                        nameMap[currentHandler + 4 * index + 3] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Three bytes per destination pixel (red, green, blue, no alpha) against a four-byte
            // source, so the destination advances by 3 bytes per pixel and the source by 4. a1 is
            // fixed at 0xff, so every destination pixel counts as opaque.
            byte r1, g1, b1, a1 = 0xff;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 4 * index];
                    g3 = pathMap[handlerList + 4 * index + 1];
                    b3 = pathMap[handlerList + 4 * index + 2];
                    a3 = pathMap[handlerList + 4 * index + 3];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);
                        g3 = (byte)((g3 * a3 + 0xff) >> 8);
                        b3 = (byte)((b3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 3 * index];
                        g1 = nameMap[currentHandler + 3 * index + 1];
                        b1 = nameMap[currentHandler + 3 * index + 2];
                        // With a1 = 255 this premultiply is exact: (r1 * 255 + 255) >> 8 equals r1
                        // for every byte value. For example, 100 gives 25755 >> 8 = 100.
                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        // The (0xff - a1) terms are zero, leaving Cs*Cd + Cd*(1 - as). The pixel
                        // stays opaque, so no alpha is combined and no divide follows.
                        r1 = (byte)(((r3 * r2) + (r3 * (0xff - a1)) + (r2 * (0xff - a3)) + 0xff) >> 8);
                        g1 = (byte)(((g3 * g2) + (g3 * (0xff - a1)) + (g2 * (0xff - a3)) + 0xff) >> 8);
                        b1 = (byte)(((b3 * b2) + (b3 * (0xff - a1)) + (b2 * (0xff - a3)) + 0xff) >> 8);

                        nameMap[currentHandler + 3 * index] = r1;
                        nameMap[currentHandler + 3 * index + 1] = g1;
                        nameMap[currentHandler + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void CleanSymbol(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour form of the three-byte overload. The colour's alpha byte is scaled by
            // coverage per pixel, and a1 = 0xff again treats the destination as opaque.
            byte r1, g1, b1, a1 = 0xff;
            byte r2, g2, b2, a2;
            byte r3, g3, b3;
            byte r0, g0, b0;

            byte a3;

            r0 = (byte)((pathMap >> 16) & 0xff);
            g0 = (byte)((pathMap >> 8) & 0xff);
            b0 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a3 = (byte)((pathMap >> 24) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a3 = (byte)((a3 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r0 * a3 + 0xff) >> 8);
                        g3 = (byte)((g0 * a3 + 0xff) >> 8);
                        b3 = (byte)((b0 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 3 * index];
                        g1 = nameMap[currentHandler + 3 * index + 1];
                        b1 = nameMap[currentHandler + 3 * index + 2];
                        r2 = (byte)((r1 * a1 + 0xff) >> 8);
                        g2 = (byte)((g1 * a1 + 0xff) >> 8);
                        b2 = (byte)((b1 * a1 + 0xff) >> 8);

                        r1 = (byte)(((r3 * r2) + (r3 * (0xff - a1)) + (r2 * (0xff - a3)) + 0xff) >> 8);
                        g1 = (byte)(((g3 * g2) + (g3 * (0xff - a1)) + (g2 * (0xff - a3)) + 0xff) >> 8);
                        b1 = (byte)(((b3 * b2) + (b3 * (0xff - a1)) + (b2 * (0xff - a3)) + 0xff) >> 8);

                        nameMap[currentHandler + 3 * index] = r1;
                        nameMap[currentHandler + 3 * index + 1] = g1;
                        nameMap[currentHandler + 3 * index + 2] = b1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // One grey byte per destination pixel against a source of grey-alpha byte pairs, so
            // the source advances by 2 bytes per pixel and the destination by 1. a1 = 0xff treats
            // the destination as opaque.
            byte r1, a1 = 0xff;
            byte r2, a2;
            byte r3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 2 * index];
                    a3 = pathMap[handlerList + 2 * index + 1];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + index];
                        // Copying r1 unchanged is the opaque premultiply, since scaling by 255
                        // with this rounding returns the same byte.
                        r2 = r1;

                        // With a1 = 255 the (0xff - a1) term vanishes. For example, source grey
                        // 255 at alpha 255 over destination 100 gives (25500 + 0 + 0 + 255) >> 8 =
                        // 100.
                        r1 = (byte)(((r3 * r2) + (r3 * (0xff - a1)) + (r2 * (0xff - a3)) + 0xff) >> 8);

                        nameMap[currentHandler + index] = r1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void DisconnectActivity(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour grey overload: pathMap carries grey in bits 0-7 and alpha in bits
            // 8-15. Here a2 is the source alpha, r2 the premultiplied source grey and r4 the
            // destination grey, so the names play different roles than in the buffer overload.
            byte r1, a1 = 0xff;
            byte r2, a2;
            byte r3, r4;

            r3 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    // Re-read on each pixel, because the coverage scaling below overwrites a2.
                    a2 = (byte)((pathMap >> 8) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a2 = (byte)((a2 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r2 = (byte)((r3 * a2 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + index];
                        r4 = r1;

                        r1 = (byte)(((r2 * r4) + (r2 * (0xff - a1)) + (r4 * (0xff - a2)) + 0xff) >> 8);

                        nameMap[currentHandler + index] = r1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, byte[] pathMap, int handlerList, byte[] timerList, int currentOutput)
        {
            // Grey-alpha byte pairs on both sides, read at offset + 2 * index. Among the
            // single-channel layouts here, this one reads the destination alpha, combines it with
            // the source alpha and writes it back.
            byte r1, a1;
            byte r2, a2;
            byte r3;

            byte a3;
            int index;

            for (index = 0; index < containerInstance; index++)
            {
                if (timerList[currentOutput + index] != 0)
                {
                    r3 = pathMap[handlerList + 2 * index];
                    a3 = pathMap[handlerList + 2 * index + 1];

                    if (timerList[currentOutput + index] < 255)
                    {
                        a3 = (byte)((a3 * timerList[currentOutput + index] + 0xff) >> 8);
                    }

                    if (a3 != 0)
                    {
                        r3 = (byte)((r3 * a3 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 2 * index];
                        a1 = nameMap[currentHandler + 2 * index + 1];
                        if (a1 != 0)
                        {
                            // The destination grey is premultiplied by a1, as in the four-channel
                            // overloads.
                            r2 = (byte)((r1 * a1 + 0xff) >> 8);

                            r1 = (byte)(((r3 * r2) + (r3 * (0xff - a1)) + (r2 * (0xff - a3)) + 0xff) >> 8);
                            a1 = (byte)(a3 + a1 - ((a3 * a1 + 0xff) >> 8));
                            // As in the four-channel case, the combined alpha is at least max(a3,
                            // a1), so this divide has a nonzero divisor.
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        }
                        else
                        {
                            // r3 was premultiplied in place above, so the straight source grey is
                            // re-read from pathMap rather than taken from r3.
                            r1 = pathMap[handlerList + 2 * index];
                            a1 = a3;
                        }

                        nameMap[currentHandler + 2 * index] = r1;
                        nameMap[currentHandler + 2 * index + 1] = a1;
                    }
                }
            }
        }


        /// <summary>
        /// Multiply
        /// </summary>
        internal override void ShowDirectory(byte[] nameMap, int currentHandler, int containerInstance, int pathMap, byte[] handlerList, int timerList)
        {
            // Single-colour grey-alpha overload: grey comes from bits 0-7 of pathMap and alpha
            // from bits 8-15. r2 is the premultiplied source grey and r4 the premultiplied
            // destination grey.
            byte r1, a1;
            byte r2, a2;
            byte r3, r4;

            r3 = (byte)((pathMap >> 0) & 0xff);

            for (int index = 0; index < containerInstance; index++)
            {
                if (handlerList[timerList + index] != 0)
                {
                    a2 = (byte)((pathMap >> 8) & 0xff);

                    if (handlerList[timerList + index] < 255)
                    {
                        a2 = (byte)((a2 * handlerList[timerList + index] + 0xff) >> 8);
                    }

                    if (a2 != 0)
                    {
                        r2 = (byte)((r3 * a2 + 0xff) >> 8);

                        r1 = nameMap[currentHandler + 2 * index];
                        a1 = nameMap[currentHandler + 2 * index + 1];
                        if (a1 != 0)
                        {
                            // As in the buffer overload, the destination grey is premultiplied by a1.
                            r4 = (byte)((r1 * a1 + 0xff) >> 8);

                            r1 = (byte)(((r2 * r4) + (r2 * (0xff - a1)) + (r4 * (0xff - a2)) + 0xff) >> 8);
                            a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));
                            r1 = (byte)System.Math.Min(0xff, r1 * 0xff / a1);
                        }
                        else
                        {
                            // r3 is never overwritten in this overload, so it still holds the
                            // straight colour's grey and is stored directly.
                            r1 = r3;
                            a1 = a2;
                        }

                        nameMap[currentHandler + 2 * index] = r1;
                        nameMap[currentHandler + 2 * index + 1] = a1;
                    }
                }
            }
        }

    }
}
