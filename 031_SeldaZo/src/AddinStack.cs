/*
 * Blends a run of source pixels into a run of destination pixels in place, one pixel at a time,
 * under a per-pixel 8-bit mask. Each colour channel takes one of two branches: where twice the
 * destination channel is below destination alpha it uses a doubled product of source and
 * destination, and otherwise a screen-like complement. Together the two branches are the usual
 * overlay blend in premultiplied form. Every method has two overloads: one reads a source pixel
 * for each position from an array, the other applies one packed colour to the whole run.
 * GenerateNetwork handles four-channel pixels (packed ints or four bytes), LoadDeployment handles
 * three-byte opaque destinations, and EnableVector handles one-byte opaque destinations fed by a
 * two-channel source. A mask of 0 leaves a pixel untouched, 255 uses the source as it is, and
 * values in between scale the source first.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides BuilderList members and declares no fields of its own, so every call works only on
    /// the arrays passed in.
    /// </summary>
    class AddinStack : BuilderList
    {
        public AddinStack() { }
        /// <summary>
        /// Blends valuesLength packed 32-bit pixels from rootLine, starting at addressDisposed,
        /// into activeVersion, starting at currentUri. Mask bytes come from childKeywords starting
        /// at uriLength. Alpha sits in the top byte of each int and the other three channels in the
        /// lower bytes. Results go back into the same bit positions, so channels are paired by
        /// position, not by variable name. No range is checked here, so an offset that runs past an
        /// array ends in IndexOutOfRangeException from the array access.
        /// </summary>
        internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            byte bBH, gBH, rBH, aBH, aB, bB, gB, rB, bBp, gBp, rBp, bBr, gBr, rBr;
            for (int i = 0; i < valuesLength; i++)
            {
                // A zero mask skips the pixel entirely, leaving the destination value as it was.
                if (childKeywords[uriLength + i] != 0)
                {
                    aBH = (byte)((rootLine[addressDisposed + i] >> 24) & 0xff);
                    rBH = (byte)((rootLine[addressDisposed + i] >> 16) & 0xff);
                    gBH = (byte)((rootLine[addressDisposed + i] >> 8) & 0xff);
                    bBH = (byte)(rootLine[addressDisposed + i] & 0xff);

                    // A mask of 255 means full coverage, so the multiply is skipped. Otherwise
                    // alpha is scaled with rounding: alpha 200 and mask 128 give (25600 + 255) >>
                    // 8 = 100.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    // Once source alpha is 0 the pixel cannot change, so the blend is skipped.
                    // This also covers a small mask rounding a low alpha down to 0.
                    if (aBH != 0)
                    {
                        // Premultiplies the source colour by its mask-scaled alpha, because the
                        // blend formula below works on premultiplied values.
                        rBr = (byte)(((rBH * aBH + 255) >> 8));
                        gBr = (byte)(((gBH * aBH + 255) >> 8));
                        bBr = (byte)(((bBH * aBH + 255) >> 8));
                        // The destination uses the same layout: alpha in bits 24–31, then three
                        // channels in bits 16–23, 8–15 and 0–7.
                        aB = (byte)((activeVersion[currentUri + i] >> 24) & 0xff);
                        bB = (byte)((activeVersion[currentUri + i] >> 16) & 0xff);
                        gB = (byte)((activeVersion[currentUri + i] >> 8) & 0xff);
                        rB = (byte)(activeVersion[currentUri + i] & 0xff);
                        // These are the premultiplied destination channels. The unpremultiplied
                        // values in bB, gB and rB are still needed for the branch test below, so
                        // they are kept rather than overwritten.
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        // The two inverse alphas (255 minus destination alpha, 255 minus source
                        // alpha) weight the part of each layer that the other layer does not
                        // cover.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        #region black_magick
                        // Picks the branch by comparing twice the unpremultiplied destination
                        // channel with destination alpha. Below it, the result is 2·s·d plus the
                        // uncovered shares; otherwise it is s·(255+da) + d·(255+sa) − 2·s·d −
                        // sa·da. Only the second branch adds 255 before the shift. Intermediate
                        // sums stay far inside int range (the largest term is about 255·510), and
                        // >> 8 divides by 256.
                        bB = (byte)((bB * 2 < aB ? 2 * rBr * bBp + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE :
                            rBr * (255 + aB) + bBp * (255 + aBH) - 2 * bBp * rBr - aB * aBH + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBr * gBp + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE :
                            gBr * (255 + aB) + gBp * (255 + aBH) - 2 * gBp * gBr - aB * aBH + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBr * rBp + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE :
                            bBr * (255 + aB) + rBp * (255 + aBH) - 2 * rBp * bBr - aB * aBH + 255) >> 8); /*B*/
                        #endregion
                        // Result alpha is the union of both coverages, a + b − a·b/255. Source 100
                        // over destination 200 gives 300 − ((20000 + 255) >> 8) = 300 − 79 = 221.
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        // Repacks each channel into the bit position it was read from.
                        activeVersion[currentUri + i] = (aB << 24) | (bB << 16) | (gB << 8) | rB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload: rootLine is one packed colour applied to every pixel of the run,
        /// addressDisposed is the mask array, and childKeywords is the starting offset into that
        /// mask. The three colour channels never change, so they are extracted once before the
        /// loop.
        /// </summary>
        internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            byte aBH, aB, bB, gB, rB, bBp, gBp, rBp, bBr, gBr, rBr;
            byte rBHI = (byte)((rootLine >> 16) & 0xff);
            byte gBHI = (byte)((rootLine >> 8) & 0xff);
            byte bBHI = (byte)(rootLine & 0xff);
            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    // Alpha is re-read on every masked pixel because the mask scaling below
                    // overwrites it.
                    aBH = (byte)((rootLine >> 24) & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        aBH = (byte)(((aBH * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // The colour is constant, but its premultiplied form depends on this
                        // pixel's scaled alpha, so it is recomputed per pixel.
                        rBr = (byte)(((rBHI * aBH + 255) >> 8));
                        gBr = (byte)(((gBHI * aBH + 255) >> 8));
                        bBr = (byte)(((bBHI * aBH + 255) >> 8));
                        // The destination is unpacked exactly as in the per-pixel overload.
                        aB = (byte)((activeVersion[currentUri + i] >> 24) & 0xff);
                        bB = (byte)((activeVersion[currentUri + i] >> 16) & 0xff);
                        gB = (byte)((activeVersion[currentUri + i] >> 8) & 0xff);
                        rB = (byte)(activeVersion[currentUri + i] & 0xff);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        #region black_magick
                        // Same overlay branches and rounding as the per-pixel overload.
                        bB = (byte)((bB * 2 < aB ? 2 * rBr * bBp + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE :
                            rBr * (255 + aB) + bBp * (255 + aBH) - 2 * bBp * rBr - aB * aBH + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBr * gBp + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE :
                            gBr * (255 + aB) + gBp * (255 + aBH) - 2 * gBp * gBr - aB * aBH + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBr * rBp + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE :
                            bBr * (255 + aB) + rBp * (255 + aBH) - 2 * rBp * bBr - aB * aBH + 255) >> 8); /*B*/
                        #endregion
                        // Result alpha is the union of the scaled colour alpha and the destination
                        // alpha.
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        activeVersion[currentUri + i] = (aB << 24) | (bB << 16) | (gB << 8) | rB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the four-channel blend. Each pixel is four consecutive bytes, so
        /// pixel i sits at offset + 4·i in both arrays, while the mask still advances one byte per
        /// pixel. The source byte at offset 3 is its alpha.
        /// </summary>
        internal override void GenerateNetwork(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            byte bBH, gBH, rBH, aBH, aB, bB, gB, rB, bBp, gBp, rBp, bBr, gBr, rBr;
            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    rBH = rootLine[addressDisposed + 4 * i];
                    gBH = rootLine[addressDisposed + 4 * i + 1];
                    bBH = rootLine[addressDisposed + 4 * i + 2];
                    aBH = rootLine[addressDisposed + 4 * i + 3];

                    // Only source alpha is scaled by the mask; the colour bytes are weighted
                    // through the premultiply that follows.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        rBr = (byte)(((rBH * aBH + 255) >> 8));
                        gBr = (byte)(((gBH * aBH + 255) >> 8));
                        bBr = (byte)(((bBH * aBH + 255) >> 8));
                        // Destination alpha is likewise the fourth byte. Destination byte k is
                        // blended with source byte k, for k from 0 to 2.
                        bB = (byte)(activeVersion[currentUri + 4 * i]);
                        gB = (byte)(activeVersion[currentUri + 4 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 4 * i + 2]);
                        aB = (byte)(activeVersion[currentUri + 4 * i + 3]);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        #region black_magick
                        // The (byte) cast keeps only the low 8 bits of each shifted sum.
                        bB = (byte)((bB * 2 < aB ? 2 * rBr * bBp + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE :
                            rBr * (255 + aB) + bBp * (255 + aBH) - 2 * bBp * rBr - aB * aBH + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBr * gBp + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE :
                            gBr * (255 + aB) + gBp * (255 + aBH) - 2 * gBp * gBr - aB * aBH + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBr * rBp + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE :
                            bBr * (255 + aB) + rBp * (255 + aBH) - 2 * rBp * bBr - aB * aBH + 255) >> 8); /*B*/
                        #endregion
                        // Union alpha as in the packed-int overload; it goes back into the fourth
                        // byte.
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        activeVersion[currentUri + 4 * i] = bB;
                        activeVersion[currentUri + 4 * i + 1] = gB;
                        activeVersion[currentUri + 4 * i + 2] = rB;
                        activeVersion[currentUri + 4 * i + 3] = aB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into four-byte pixels. The three colour channels are extracted once from
        /// the packed int, while alpha is taken from its top byte on each masked pixel.
        /// </summary>
        internal override void GenerateNetwork(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            byte aBH, aB, bB, gB, rB, bBp, gBp, rBp, bBr, gBr, rBr;
            byte rBHI = (byte)((rootLine >> 16) & 0xff);
            byte gBHI = (byte)((rootLine >> 8) & 0xff);
            byte bBHI = (byte)(rootLine & 0xff);
            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    // Reset on every pixel, since the mask scaling overwrites it.
                    aBH = (byte)((rootLine >> 24) & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        aBH = (byte)(((aBH * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        rBr = (byte)(((rBHI * aBH + 255) >> 8));
                        gBr = (byte)(((gBHI * aBH + 255) >> 8));
                        bBr = (byte)(((bBHI * aBH + 255) >> 8));
                        // The destination stride is 4 bytes, with alpha last.
                        bB = (byte)(activeVersion[currentUri + 4 * i]);
                        gB = (byte)(activeVersion[currentUri + 4 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 4 * i + 2]);
                        aB = (byte)(activeVersion[currentUri + 4 * i + 3]);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        #region black_magick
                        // Same overlay formula as the other four-channel overloads.
                        bB = (byte)((bB * 2 < aB ? 2 * rBr * bBp + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE :
                            rBr * (255 + aB) + bBp * (255 + aBH) - 2 * bBp * rBr - aB * aBH + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBr * gBp + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE :
                            gBr * (255 + aB) + gBp * (255 + aBH) - 2 * gBp * gBr - aB * aBH + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBr * rBp + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE :
                            bBr * (255 + aB) + rBp * (255 + aBH) - 2 * rBp * bBr - aB * aBH + 255) >> 8); /*B*/
                        #endregion
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        activeVersion[currentUri + 4 * i] = bB;
                        activeVersion[currentUri + 4 * i + 1] = gB;
                        activeVersion[currentUri + 4 * i + 2] = rB;
                        activeVersion[currentUri + 4 * i + 3] = aB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels into three-byte destination pixels that have no alpha
        /// byte. The destination is treated as fully opaque through the constant 255. Source pixels
        /// advance 4 bytes each and destination pixels 3.
        /// </summary>
        internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            const byte aB = 255;
            byte bB, gB, rB, rBH, gBH, bBH, aBH;

            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    rBH = rootLine[addressDisposed + 4 * i];
                    gBH = rootLine[addressDisposed + 4 * i + 1];
                    bBH = rootLine[addressDisposed + 4 * i + 2];
                    aBH = rootLine[addressDisposed + 4 * i + 3];

                    // Here the mask scales all four source bytes, not just alpha, and the colour
                    // is never multiplied by source alpha. The source colour bytes therefore enter
                    // the formula exactly as read, after any mask scaling.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        rBH = (byte)(((rBH * childKeywords[uriLength + i]) + 255) >> 8);
                        gBH = (byte)(((gBH * childKeywords[uriLength + i]) + 255) >> 8);
                        bBH = (byte)(((bBH * childKeywords[uriLength + i]) + 255) >> 8);
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    // A source alpha of 0 after mask scaling leaves the three destination bytes
                    // untouched.
                    if (aBH != 0)
                    {
                        bB = (byte)(activeVersion[currentUri + 3 * i]);
                        gB = (byte)(activeVersion[currentUri + 3 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 3 * i + 2]);

                        // With destination alpha fixed at 255 the first weight is 0, so every term
                        // using it drops out. blendImageFactor is source alpha times 255.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        int blendImageFactor = aBH * aB;
                        #region black_magick
                        // Worked numbers with a full mask and source alpha 255. Destination 100
                        // with source 200 takes the first branch (200 < 255) and gives 2·200·100
                        // >> 8 = 156. Destination 200 with source 100 takes the second branch and
                        // gives (65025 − 2·55·155 + 255) >> 8 = 48230 >> 8 = 188.
                        bB = (byte)((bB * 2 < aB ? 2 * rBH * bB + rBH * pdfRTRodsHD + bB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - bB) * (aBH - rBH) + rBH * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBH * gB + gBH * pdfRTRodsHD + gB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - gB) * (aBH - gBH) + gBH * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBH * rB + bBH * pdfRTRodsHD + rB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - rB) * (aBH - bBH) + bBH * pdfRTRodsHD + rB * pdfRTRodsNTDE + 255) >> 8); /*B*/

                        #endregion

                        // Only the three colour bytes are written, since the destination has no
                        // alpha to update.
                        activeVersion[currentUri + 3 * i] = bB;
                        activeVersion[currentUri + 3 * i + 1] = gB;
                        activeVersion[currentUri + 3 * i + 2] = rB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into three-byte opaque pixels. All four packed components are re-extracted
        /// on every masked pixel, because the mask scaling below overwrites each of them.
        /// </summary>
        internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            const byte aB = 255;
            byte bB, gB, rB, aBH;
            byte rBHI, gBHI, bBHI;
            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    aBH = (byte)((rootLine >> 24) & 0xff);
                    rBHI = (byte)((rootLine >> 16) & 0xff);
                    gBHI = (byte)((rootLine >> 8) & 0xff);
                    bBHI = (byte)(rootLine & 0xff);

                    // As in the per-pixel overload, the mask scales all four components alike.
                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        rBHI = (byte)(((rBHI * addressDisposed[childKeywords + i]) + 255) >> 8);
                        gBHI = (byte)(((gBHI * addressDisposed[childKeywords + i]) + 255) >> 8);
                        bBHI = (byte)(((bBHI * addressDisposed[childKeywords + i]) + 255) >> 8);
                        aBH = (byte)(((aBH * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Destination pixels advance 3 bytes each.
                        bB = (byte)(activeVersion[currentUri + 3 * i]);
                        gB = (byte)(activeVersion[currentUri + 3 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 3 * i + 2]);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        int blendImageFactor = aBH * aB;
                        #region black_magick
                        // Same opaque-destination overlay formula as the per-pixel overload.
                        bB = (byte)((bB * 2 < aB ? 2 * rBHI * bB + rBHI * pdfRTRodsHD + bB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - bB) * (aBH - rBHI) + rBHI * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255) >> 8); /*R*/
                        gB = (byte)((gB * 2 < aB ? 2 * gBHI * gB + gBHI * pdfRTRodsHD + gB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - gB) * (aBH - gBHI) + gBHI * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255) >> 8); /*G*/
                        rB = (byte)((rB * 2 < aB ? 2 * bBHI * rB + bBHI * pdfRTRodsHD + rB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - rB) * (aBH - bBHI) + bBHI * pdfRTRodsHD + rB * pdfRTRodsNTDE + 255) >> 8); /*B*/
                        #endregion
                        activeVersion[currentUri + 3 * i] = bB;
                        activeVersion[currentUri + 3 * i + 1] = gB;
                        activeVersion[currentUri + 3 * i + 2] = rB;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel destination, one byte per pixel at currentUri + i, blended with a
        /// two-byte source (value, then alpha) at addressDisposed + 2·i. The destination is treated
        /// as opaque.
        /// </summary>
        internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            const byte aB = 255;
            byte bB, aBH, gBH;
            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    gBH = rootLine[addressDisposed + 2 * i];
                    aBH = rootLine[addressDisposed + 2 * i + 1];

                    // Both source bytes are scaled by the mask, matching LoadDeployment.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        gBH = (byte)((gBH * childKeywords[uriLength + i] + 255) >> 8);
                        aBH = (byte)((aBH * childKeywords[uriLength + i] + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // A destination of one byte per pixel means its index advances by i, not
                        // by a multiple of i.
                        bB = (byte)(activeVersion[currentUri + i]);

                        // The first weight is 0 because destination alpha is the constant 255.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        int blendImageFactor = aBH * aB;
                        #region black_magick
                        // The single value goes through the same two-branch formula as each colour
                        // channel of LoadDeployment.
                        bB = (byte)((bB * 2 < aB ? 2 * gBH * bB + gBH * pdfRTRodsHD + bB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - bB) * (aBH - gBH) + gBH * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255) >> 8);/*L*/
                        #endregion

                        activeVersion[currentUri + i] = bB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-value form: bits 0–7 of rootLine give the value and bits 8–15 give its alpha. The
        /// upper 16 bits are not read.
        /// </summary>
        internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            const byte aB = 255;
            byte bB;
            byte bBHI;
            byte gBHI;
            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    // Both components are reset on each masked pixel because the mask scaling
                    // overwrites them.
                    gBHI = (byte)((rootLine >> 8) & 0xff);
                    bBHI = (byte)(rootLine & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        bBHI = (byte)((bBHI * addressDisposed[childKeywords + i] + 255) >> 8);
                        gBHI = (byte)((gBHI * addressDisposed[childKeywords + i] + 255) >> 8);
                    }

                    // gBHI holds the mask-scaled alpha, so 0 here means the pixel is skipped.
                    if (gBHI != 0)
                    {
                        bB = activeVersion[currentUri + i];

                        // blendImageFactor is that alpha times 255, since the destination is
                        // opaque.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - gBHI);
                        int blendImageFactor = gBHI * aB;
                        #region black_magick
                        bB = (byte)((bB * 2 < aB ? 2 * bBHI * bB + bBHI * pdfRTRodsHD + bB * pdfRTRodsNTDE :
                            blendImageFactor - 2 * (aB - bB) * (gBHI - bBHI) + bBHI * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255) >> 8);/*L*/
                        #endregion

                        activeVersion[currentUri + i] = bB;
                    }
                }
            }
        }
    }
}
