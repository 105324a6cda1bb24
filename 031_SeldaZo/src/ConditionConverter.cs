/*
 * Blends source pixels into a destination buffer in place, one pixel at a time, using a screen
 * combination: each channel becomes a + b - a*b/255 of the premultiplied source and destination
 * values, and alpha becomes the union of the two alphas. EditStore has four overloads, and
 * DeleteBookmark and RebuildConfig have two each. In every pair, one overload reads a per-pixel
 * source array and the other applies a single packed colour to every pixel. Every overload also
 * takes a per-pixel coverage byte: zero skips the pixel, and values below 255 scale the source.
 * EditStore handles 32-bit pixels (packed ints or four bytes), DeleteBookmark handles three-byte
 * destinations without alpha, and RebuildConfig handles one-byte destinations fed by two-byte
 * sources. The methods share no state, and every product uses (a*b + 255) >> 8 as an integer
 * approximation of a*b/255.
 */
namespace SeldaZo
{
    /// <summary>
    /// Supplies screen-blend overrides of DomainTable's methods; the class holds no fields, so its
    /// methods depend only on their arguments.
    /// </summary>
    internal class ConditionConverter : DomainTable
    {
        public ConditionConverter()
        {

        }
        /// <summary>
        /// Blends handlerToken packed ARGB ints from dataCount (starting at managerDisposed) into
        /// the ARGB ints of activeCancel (starting at optionsHandle). Coverage bytes come from
        /// currentGenerator starting at rootKeywords, and all three arrays are walked with the same
        /// index i. A count of zero or less does nothing. An index past any array end throws
        /// IndexOutOfRangeException partway through, leaving the earlier pixels already written.
        /// </summary>
        internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;

            for (int i = 0; i < handlerToken; i++)
            {
                // A coverage of 0 skips the pixel and leaves the destination int untouched.
                if (currentGenerator[rootKeywords + i] != 0)
                {
                    // Alpha sits in bits 24-31 and red, green and blue in the lower three bytes;
                    // the & 0xFF also removes the sign bits that the arithmetic shift copies in
                    // for negative ints.
                    srcA = (byte)((dataCount[managerDisposed + i] >> 24) & 0xFF);
                    srcR = (byte)((dataCount[managerDisposed + i] >> 16) & 0xFF);
                    srcG = (byte)((dataCount[managerDisposed + i] >> 8) & 0xFF);
                    srcB = (byte)((dataCount[managerDisposed + i]) & 0xFF);

                    // Coverage below 255 scales all four source channels, colour as well as alpha.
                    // For example, alpha 255 at coverage 128 gives (255*128 + 255) >> 8 = 128. At
                    // coverage 255 the formula would return every value unchanged, so the step is
                    // skipped.
                    if (currentGenerator[rootKeywords + i] < 0xFF)
                    {
                        srcR = (byte)((srcR * currentGenerator[rootKeywords + i] + 0xFF) >> 8);
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + i] + 0xFF) >> 8);
                        srcB = (byte)((srcB * currentGenerator[rootKeywords + i] + 0xFF) >> 8);
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + i] + 0xFF) >> 8);
                    }

                    // A source alpha of zero after scaling leaves the destination unchanged.
                    if (srcA != 0)
                    {
                        // Premultiplies the source colour by its alpha so that both operands of
                        // the screen step are premultiplied; where coverage was applied above, the
                        // colour is scaled by it once more here through the scaled alpha.
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstA = (byte)((activeCancel[optionsHandle + i] >> 24) & 0xFF);
                        dstR = (byte)((activeCancel[optionsHandle + i] >> 16) & 0xFF);
                        dstG = (byte)((activeCancel[optionsHandle + i] >> 8) & 0xFF);
                        dstB = (byte)((activeCancel[optionsHandle + i]) & 0xFF);

                        // ca, cr and cg hold the destination red, green and blue premultiplied by
                        // the destination alpha, in that order.
                        byte ca = (byte)((dstA * dstR + 0xFF) >> 8);
                        byte cr = (byte)((dstA * dstG + 0xFF) >> 8);
                        byte cg = (byte)((dstA * dstB + 0xFF) >> 8);

                        // Screen per channel: a + b - a*b/255. For example, 128 and 128 give 256 -
                        // ((16384 + 255) >> 8) = 256 - 64 = 192. If either operand is 0, the
                        // result is the other operand.
                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));
                        // Alpha union: srcA + dstA - srcA*dstA/255. If either alpha is 255, the
                        // result is 255, because (255*x + 255) >> 8 equals x.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                        // Repacks as ARGB. The parts do not overlap, so + acts as a bitwise or,
                        // and an alpha of 128 or more makes the int negative. The stored colour is
                        // the premultiplied screen result and is not divided back by alpha.
                        activeCancel[optionsHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;

                    }


                }
            }
        }

        /// <summary>
        /// Same blend as the overload above, but dataCount is one packed ARGB colour applied to
        /// every pixel. Only the destination activeCancel and the coverage bytes in
        /// managerDisposed, starting at currentGenerator, are indexed per pixel.
        /// </summary>
        internal override void EditStore(int[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;

            for (int i = 0; i < handlerToken; i++)
            {

                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // The colour is unpacked again for each pixel because the coverage step below
                    // overwrites these locals.
                    srcA = (byte)((dataCount >> 24) & 0xFF);
                    srcR = (byte)((dataCount >> 16) & 0xFF);
                    srcG = (byte)((dataCount >> 8) & 0xFF);
                    srcB = (byte)((dataCount) & 0xFF);

                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcR = (byte)((srcR * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcB = (byte)((srcB * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        dstA = (byte)((activeCancel[optionsHandle + i] >> 24) & 0xFF);
                        dstR = (byte)((activeCancel[optionsHandle + i] >> 16) & 0xFF);
                        dstG = (byte)((activeCancel[optionsHandle + i] >> 8) & 0xFF);
                        dstB = (byte)((activeCancel[optionsHandle + i]) & 0xFF);

                        byte ca = (byte)((dstA * dstR + 0xFF) >> 8);
                        byte cr = (byte)((dstA * dstG + 0xFF) >> 8);
                        byte cg = (byte)((dstA * dstB + 0xFF) >> 8);

                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                        // Written back in the same packed ARGB layout it was read from.
                        activeCancel[optionsHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;

                    }
                }
            }
        }
        /// <summary>
        /// Byte-array form of the per-pixel blend. Both arrays hold four bytes per pixel in the
        /// order blue, green, red, alpha, while the coverage array steps one byte per pixel. For
        /// example, j = 2 with both offsets 0 reads bytes 8 to 11 of each pixel array and coverage
        /// byte rootKeywords + 2.
        /// </summary>
        internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;
            int j, j4, i4;

            for (j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    // Converts the pixel index into a byte offset, used for both the source and
                    // the destination.
                    j4 = j * 4;
                    srcB = dataCount[managerDisposed + j4];
                    srcG = dataCount[managerDisposed + j4 + 1];
                    srcR = dataCount[managerDisposed + j4 + 2];
                    srcA = dataCount[managerDisposed + j4 + 3];

                    // Coverage scales all four channels here too, exactly as in the int overloads.
                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcR = (byte)((srcR * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcB = (byte)((srcB * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        // The destination pixel starts at the same byte offset j4, measured from
                        // optionsHandle.
                        i4 = optionsHandle + j4;
                        dstB = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstR = activeCancel[i4 + 2];
                        dstA = activeCancel[i4 + 3];

                        // Destination colour premultiplied by destination alpha, as in the int
                        // version.
                        byte ca = (byte)((dstA * dstR + 0xFF) >> 8);
                        byte cr = (byte)((dstA * dstG + 0xFF) >> 8);
                        byte cg = (byte)((dstA * dstB + 0xFF) >> 8);

                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));


                        // Stored back in the blue, green, red, alpha order it was read in.
                        activeCancel[i4] = dstB;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstR;
                        activeCancel[i4 + 3] = dstA;

                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour form for four-byte destinations. Unlike the per-pixel byte overload above,
        /// it reads and writes each destination pixel in the order red, green, blue, alpha,
        /// starting at optionsHandle + 4i.
        /// </summary>
        internal override void EditStore(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte dstA, dstR, dstG, dstB, srcA, srcR, srcG, srcB, rl, gl, bl;
            int i, i4;

            for (i = 0; i < handlerToken; i++)
            {

                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // Unpacked per pixel because the coverage step below overwrites these locals.
                    srcA = (byte)((dataCount >> 24) & 0xFF);
                    srcR = (byte)((dataCount >> 16) & 0xFF);
                    srcG = (byte)((dataCount >> 8) & 0xFF);
                    srcB = (byte)((dataCount) & 0xFF);

                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcR = (byte)((srcR * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcB = (byte)((srcB * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        // Destination stride is four bytes; coverage still advances one byte per
                        // pixel.
                        i4 = optionsHandle + (i * 4);
                        dstR = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstB = activeCancel[i4 + 2];
                        dstA = activeCancel[i4 + 3];

                        byte ca = (byte)((dstA * dstR + 0xFF) >> 8);
                        byte cr = (byte)((dstA * dstG + 0xFF) >> 8);
                        byte cg = (byte)((dstA * dstB + 0xFF) >> 8);

                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xFF) >> 8));

                        // Written back in the red-first order used when reading.
                        activeCancel[i4] = dstR;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstB;
                        activeCancel[i4 + 3] = dstA;

                    }
                }
            }
        }
        /// <summary>
        /// Blends four-byte BGRA source pixels into a destination of three bytes per pixel (blue,
        /// green, red) that has no alpha. The source stride is 4 and the destination stride is 3,
        /// so pixel j reads the source at managerDisposed + 4j and the destination at optionsHandle
        /// + 3j. The source alpha only weights the source colour, and no alpha is written.
        /// </summary>
        internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte srcA, dstR, dstG, dstB, srcR, srcG, srcB, rl, gl, bl, ca, cr, cg;
            // al = 255 treats every destination pixel as opaque.
            byte al = 0xFF;
            int j, j4, i4;

            for (j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    j4 = j * 4;
                    srcB = dataCount[managerDisposed + j4];
                    srcG = dataCount[managerDisposed + j4 + 1];
                    srcR = dataCount[managerDisposed + j4 + 2];
                    srcA = dataCount[managerDisposed + j4 + 3];

                    // Coverage scales all four source channels, as in EditStore.
                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcR = (byte)((srcR * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcB = (byte)((srcB * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        // Uses a stride of 3 for the destination, unlike the stride of 4 held in
                        // j4 for the source.
                        i4 = optionsHandle + j * 3;
                        dstB = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstR = activeCancel[i4 + 2];

                        // Multiplying by al = 255 leaves the value unchanged: (x*255 + 255) >> 8
                        // equals x for every byte, for example 128 gives 32895 >> 8 = 128.
                        ca = (byte)((dstR * al + 0xFF) >> 8);
                        cr = (byte)((dstG * al + 0xFF) >> 8);
                        cg = (byte)((dstB * al + 0xFF) >> 8);

                        // Screen per channel, as in EditStore; there is no alpha byte to update.
                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));

                        activeCancel[i4] = dstB;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstR;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the three-byte blend. The destination bytes are read and written as
        /// red, green, blue starting at optionsHandle + 3i, the reverse of the blue-first order in
        /// the overload above.
        /// </summary>
        internal override void DeleteBookmark(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte srcA, dstR, dstG, dstB, srcR, srcG, srcB, rl, gl, bl, ca, cr, cg;
            byte al = 0xFF;
            int i, i4;

            for (i = 0; i < handlerToken; i++)
            {
                if (managerDisposed[currentGenerator + i] != 0)
                {
                    // Unpacked again for each pixel because the coverage step overwrites these
                    // locals.
                    srcA = (byte)((dataCount >> 24) & 0xFF);
                    srcR = (byte)((dataCount >> 16) & 0xFF);
                    srcG = (byte)((dataCount >> 8) & 0xFF);
                    srcB = (byte)((dataCount) & 0xFF);

                    if (managerDisposed[currentGenerator + i] < 0xFF)
                    {
                        srcR = (byte)((srcR * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcB = (byte)((srcB * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + i] + 0xFF) >> 8);
                    }

                    if (srcA != 0)
                    {
                        rl = (byte)((srcR * srcA + 0xFF) >> 8);
                        gl = (byte)((srcG * srcA + 0xFF) >> 8);
                        bl = (byte)((srcB * srcA + 0xFF) >> 8);

                        i4 = optionsHandle + (i * 3);
                        dstR = activeCancel[i4];
                        dstG = activeCancel[i4 + 1];
                        dstB = activeCancel[i4 + 2];

                        ca = (byte)((dstR * al + 0xFF) >> 8);
                        cr = (byte)((dstG * al + 0xFF) >> 8);
                        cg = (byte)((dstB * al + 0xFF) >> 8);

                        dstR = (byte)(rl + ca - ((rl * ca + 0xFF) >> 8));
                        dstG = (byte)(gl + cr - ((gl * cr + 0xFF) >> 8));
                        dstB = (byte)(bl + cg - ((bl * cg + 0xFF) >> 8));

                        activeCancel[i4] = dstR;
                        activeCancel[i4 + 1] = dstG;
                        activeCancel[i4 + 2] = dstB;
                    }
                }
            }
        }
        /// <summary>
        /// Blends two-byte source pixels into a destination of one byte per pixel. The first source
        /// byte is a value and the second multiplies it; both are scaled by coverage below 255, and
        /// their product is screened onto the destination byte. Pixel j reads source bytes
        /// managerDisposed + 2j and + 2j + 1 and destination byte optionsHandle + j.
        /// </summary>
        internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, byte[] dataCount, int managerDisposed, byte[] currentGenerator, int rootKeywords)
        {
            byte srcA, dstA, resA, dstG, srcG, al = 0xFF;
            for (int j = 0; j < handlerToken; j++)
            {
                if (currentGenerator[rootKeywords + j] != 0)
                {
                    int j2 = j * 2;
                    srcA = dataCount[managerDisposed + j2];
                    srcG = dataCount[managerDisposed + j2 + 1];

                    if (currentGenerator[rootKeywords + j] < 0xFF)
                    {
                        srcA = (byte)((srcA * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                        srcG = (byte)((srcG * currentGenerator[rootKeywords + j] + 0xFF) >> 8);
                    }

                    // A zero second byte leaves the destination unchanged.
                    if (srcG != 0)
                    {
                        // Example: value 200 with second byte 128 gives (25600 + 255) >> 8 = 100.
                        resA = (byte)((srcA * srcG + 0xFF) >> 8);

                        dstA = activeCancel[optionsHandle + j];
                        // al = 255 makes this an identity, so dstG equals dstA.
                        dstG = (byte)((dstA * al + 0xFF) >> 8);
                        // Screen: for example, 100 onto 100 gives 200 - ((10000 + 255) >> 8) = 200
                        // - 40 = 160.
                        dstA = (byte)(resA + dstG - ((resA * dstG + 0xFF) >> 8));
                        activeCancel[optionsHandle + j] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form: the low byte of dataCount is the value and bits 8-15 are its multiplier; the
        /// upper 16 bits are ignored. Both bytes are re-read for each pixel because coverage
        /// overwrites them.
        /// </summary>
        internal override void RebuildConfig(byte[] activeCancel, int optionsHandle, int handlerToken, int dataCount, byte[] managerDisposed, int currentGenerator)
        {
            byte srcA, dstA, resA, dstG, srcG, al = 0xFF;
            for (int j = 0; j < handlerToken; j++)
            {
                if (managerDisposed[currentGenerator + j] != 0)
                {
                    srcA = (byte)((dataCount) & 0xFF);
                    srcG = (byte)((dataCount >> 8) & 0xFF);

                    if (managerDisposed[currentGenerator + j] < 0xFF)
                    {
                        srcG = (byte)((srcG * managerDisposed[currentGenerator + j] + 0xFF) >> 8);
                        srcA = (byte)((srcA * managerDisposed[currentGenerator + j] + 0xFF) >> 8);
                    }

                    if (srcG != 0)
                    {
                        resA = (byte)((srcA * srcG + 0xFF) >> 8);

                        dstA = activeCancel[optionsHandle + j];
                        dstG = (byte)((dstA * al + 0xFF) >> 8);
                        dstA = (byte)(resA + dstG - ((resA * dstG + 0xFF) >> 8));
                        activeCancel[optionsHandle + j] = dstA;
                    }
                }
            }
        }
    }
}
