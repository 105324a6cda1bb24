/*
 * Blends source pixels into destination pixels in place under a per-pixel 8-bit mask. Per channel
 * it keeps the larger of the two alpha-weighted values and adds each layer's uncovered share,
 * which is the lighten blend in premultiplied form. Overloads come in pairs: one reads a source
 * pixel for each position, the other applies one packed colour to the whole run. GenerateNetwork
 * covers four-channel pixels, LoadDeployment three-byte opaque destinations, EnableVector one-byte
 * opaque destinations with a two-byte source, and DisconnectTemplate two-byte value-and-alpha
 * destinations. A mask of 0 skips a pixel, a mask below 255 scales only source alpha, and a source
 * alpha that ends at 0 also leaves the pixel unchanged.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Overrides BuilderList members and declares no fields of its own; all work happens on the
    /// arrays passed in.
    /// </summary>
    class ProjectTable : BuilderList
    {
        public ProjectTable() { }
        /// <summary>
        /// Packed-int form: in both arrays alpha is in bits 24–31 and the three channels are below
        /// it. Source entries start at addressDisposed, destination entries at currentUri, and mask
        /// bytes at uriLength, one entry per pixel in each.
        /// </summary>
        internal override void GenerateNetwork(int[] activeVersion, int currentUri, int valuesLength, int[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            byte bBH, gBH, rBH, aBH, aB, bB, gB, rB, bBp, gBp, rBp, bBr, gBr, rBr;
            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    aBH = (byte)((rootLine[addressDisposed + i] >> 24) & 0xff);
                    rBH = (byte)((rootLine[addressDisposed + i] >> 16) & 0xff);
                    gBH = (byte)((rootLine[addressDisposed + i] >> 8) & 0xff);
                    bBH = (byte)(rootLine[addressDisposed + i] & 0xff);

                    // Mask scaling with rounding: alpha 255 and mask 64 give (16320 + 255) >> 8 =
                    // 64.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Premultiplied source colour, which is what the lighten formula expects.
                        rBr = (byte)(((rBH * aBH + 255) >> 8));
                        gBr = (byte)(((gBH * aBH + 255) >> 8));
                        bBr = (byte)(((bBH * aBH + 255) >> 8));
                        aB = (byte)((activeVersion[currentUri + i] >> 24) & 0xff);
                        bB = (byte)((activeVersion[currentUri + i] >> 16) & 0xff);
                        gB = (byte)((activeVersion[currentUri + i] >> 8) & 0xff);
                        rB = (byte)(activeVersion[currentUri + i] & 0xff);
                        // Premultiplied destination channels. Channels are paired by bit position,
                        // not by variable name.
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        // Inverse alphas weight the part of each layer that the other does not
                        // cover.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // Math.Max(s·da, d·sa) keeps the larger alpha-weighted value; then
                        // s·(255−da) and d·(255−sa) add the parts each layer shows where the other
                        // is absent. With both alphas 255 the inverse weights are 0, so source 100
                        // and destination 180 give (max(25500, 45900) + 255) >> 8 = 180.
                        bB = (byte)(Math.Max(rBr * aB, bBp * aBH) + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gBp * aBH) + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rBp * aBH) + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE + 255 >> 8); /*B*/
                        // Union alpha, a + b − a·b/255, rounded the same way.
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        // Repacks each channel into the bit position it came from.
                        activeVersion[currentUri + i] = (aB << 24) | (bB << 16) | (gB << 8) | rB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour overload: rootLine is one packed colour for the whole run, addressDisposed
        /// is the mask and childKeywords the offset into it. The colour channels are extracted once
        /// before the loop.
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
                    // Re-read on each masked pixel because the mask scaling overwrites it.
                    aBH = (byte)((rootLine >> 24) & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        aBH = (byte)(((aBH * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Recomputed per pixel, since the scaled alpha differs from pixel to
                        // pixel.
                        rBr = (byte)(((rBHI * aBH + 255) >> 8));
                        gBr = (byte)(((gBHI * aBH + 255) >> 8));
                        bBr = (byte)(((bBHI * aBH + 255) >> 8));
                        aB = (byte)((activeVersion[currentUri + i] >> 24) & 0xff);
                        bB = (byte)((activeVersion[currentUri + i] >> 16) & 0xff);
                        gB = (byte)((activeVersion[currentUri + i] >> 8) & 0xff);
                        rB = (byte)(activeVersion[currentUri + i] & 0xff);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // Same lighten formula as the per-pixel overload.
                        bB = (byte)(Math.Max(rBr * aB, bBp * aBH) + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gBp * aBH) + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rBp * aBH) + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE + 255 >> 8); /*B*/
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        activeVersion[currentUri + i] = (aB << 24) | (bB << 16) | (gB << 8) | rB;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: four bytes per pixel at offset + 4·i in both arrays, with alpha as the
        /// fourth byte, while the mask advances one byte per pixel.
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

                    // Only alpha is scaled; the colour bytes pick up the mask through the
                    // premultiply below.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        rBr = (byte)(((rBH * aBH + 255) >> 8));
                        gBr = (byte)(((gBH * aBH + 255) >> 8));
                        bBr = (byte)(((bBH * aBH + 255) >> 8));
                        // Destination byte k pairs with source byte k for the three colour bytes.
                        bB = (byte)(activeVersion[currentUri + 4 * i]);
                        gB = (byte)(activeVersion[currentUri + 4 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 4 * i + 2]);
                        aB = (byte)(activeVersion[currentUri + 4 * i + 3]);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // Lighten per channel as in the packed-int overload.
                        bB = (byte)(Math.Max(rBr * aB, bBp * aBH) + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gBp * aBH) + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rBp * aBH) + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE + 255 >> 8); /*B*/
                        aB = (byte)(aBH + aB - ((aBH * aB + 255) >> 8));               /*A*/

                        // All four bytes are written back, alpha last.
                        activeVersion[currentUri + 4 * i] = bB;
                        activeVersion[currentUri + 4 * i + 1] = gB;
                        activeVersion[currentUri + 4 * i + 2] = rB;
                        activeVersion[currentUri + 4 * i + 3] = aB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into four-byte pixels. The colour is hoisted out of the loop, and alpha is
        /// read from the top byte of rootLine on each masked pixel.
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
                    // Reset on every pixel before mask scaling.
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
                        // Destination pixels advance 4 bytes each, with alpha last.
                        bB = (byte)(activeVersion[currentUri + 4 * i]);
                        gB = (byte)(activeVersion[currentUri + 4 * i + 1]);
                        rB = (byte)(activeVersion[currentUri + 4 * i + 2]);
                        aB = (byte)(activeVersion[currentUri + 4 * i + 3]);
                        bBp = (byte)(bB * aB + 255 >> 8);
                        gBp = (byte)(gB * aB + 255 >> 8);
                        rBp = (byte)(rB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // Same lighten formula and rounding.
                        bB = (byte)(Math.Max(rBr * aB, bBp * aBH) + rBr * pdfRTRodsHD + bBp * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gBp * aBH) + gBr * pdfRTRodsHD + gBp * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rBp * aBH) + bBr * pdfRTRodsHD + rBp * pdfRTRodsNTDE + 255 >> 8); /*B*/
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
        /// Four-byte source into a three-byte opaque destination. Unlike the overlay counterpart in
        /// AddinStack, the source colour is premultiplied by its alpha here, and the mask scales
        /// only alpha.
        /// </summary>
        internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            const byte aB = 255;
            byte bB, gB, rB, rBH, gBH, bBH, aBH, rBr, gBr, bBr;

            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    rBH = rootLine[addressDisposed + 4 * i];
                    gBH = rootLine[addressDisposed + 4 * i + 1];
                    bBH = rootLine[addressDisposed + 4 * i + 2];
                    aBH = rootLine[addressDisposed + 4 * i + 3];

                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Source colour premultiplied by the mask-scaled alpha.
                        rBr = (byte)(((rBH * aBH + 255) >> 8));
                        gBr = (byte)(((gBH * aBH + 255) >> 8));
                        bBr = (byte)(((bBH * aBH + 255) >> 8));
                        // Destination bytes need no premultiply because their alpha is the
                        // constant 255.
                        bB = activeVersion[currentUri + 3 * i];
                        gB = activeVersion[currentUri + 3 * i + 1];
                        rB = activeVersion[currentUri + 3 * i + 2];

                        // The first weight is 0 because destination alpha is 255.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // With destination alpha 255 this reduces to max(s·255, d·sa) +
                        // d·(255−sa), rounded and shifted.
                        bB = (byte)(Math.Max(rBr * aB, bB * aBH) + rBr * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gB * aBH) + gBr * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rB * aBH) + bBr * pdfRTRodsHD + rB * pdfRTRodsNTDE + 255 >> 8); /*B*/

                        // No alpha byte exists to update, so only three bytes are written.
                        activeVersion[currentUri + 3 * i] = bB;
                        activeVersion[currentUri + 3 * i + 1] = gB;
                        activeVersion[currentUri + 3 * i + 2] = rB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid colour into three-byte opaque pixels. The colour is hoisted and alpha is re-read
        /// per masked pixel.
        /// </summary>
        internal override void LoadDeployment(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            const byte aB = 255;
            byte bB, gB, rB, aBH, rBr, gBr, bBr;
            byte rBHI = (byte)((rootLine >> 16) & 0xff);
            byte gBHI = (byte)((rootLine >> 8) & 0xff);
            byte bBHI = (byte)(rootLine & 0xff);
            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    aBH = (byte)((rootLine >> 24) & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        aBH = (byte)(((aBH * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Premultiplied per pixel because the scaled alpha varies with the mask.
                        rBr = (byte)(((rBHI * aBH + 255) >> 8));
                        gBr = (byte)(((gBHI * aBH + 255) >> 8));
                        bBr = (byte)(((bBHI * aBH + 255) >> 8));
                        bB = activeVersion[currentUri + 3 * i];
                        gB = activeVersion[currentUri + 3 * i + 1];
                        rB = activeVersion[currentUri + 3 * i + 2];

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // Same opaque lighten formula as the per-pixel overload.
                        bB = (byte)(Math.Max(rBr * aB, bB * aBH) + rBr * pdfRTRodsHD + bB * pdfRTRodsNTDE + 255 >> 8); /*R*/
                        gB = (byte)(Math.Max(gBr * aB, gB * aBH) + gBr * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255 >> 8); /*G*/
                        rB = (byte)(Math.Max(bBr * aB, rB * aBH) + bBr * pdfRTRodsHD + rB * pdfRTRodsNTDE + 255 >> 8); /*B*/

                        activeVersion[currentUri + 3 * i] = bB;
                        activeVersion[currentUri + 3 * i + 1] = gB;
                        activeVersion[currentUri + 3 * i + 2] = rB;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte source (value, then alpha) at addressDisposed + 2·i into a one-byte opaque
        /// destination at currentUri + i.
        /// </summary>
        internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            const byte aB = 255;
            byte bB, gB, aBH, gBH, aBr;
            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    gBH = rootLine[addressDisposed + 2 * i];
                    aBH = rootLine[addressDisposed + 2 * i + 1];

                    if (childKeywords[uriLength + i] < 255)
                    {
                        aBH = (byte)(((aBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (aBH != 0)
                    {
                        // Source value premultiplied by its mask-scaled alpha.
                        aBr = (byte)(((gBH * aBH + 255) >> 8));
                        bB = (byte)(activeVersion[currentUri + i]);
                        // Premultiplying by the constant 255 returns the same byte: (b·255 + 255)
                        // >> 8 equals b for every b from 0 to 255, so 200 gives 51255 >> 8 = 200.
                        gB = (byte)(bB * aB + 255 >> 8);

                        // The first weight is 0 because destination alpha is 255.
                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - aBH);
                        // One-channel lighten: the larger of s·255 and d·sa, plus d·(255−sa).
                        bB = (byte)(Math.Max(aBr * aB, gB * aBH) + aBr * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255 >> 8); /*L*/

                        activeVersion[currentUri + i] = bB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-value form: bits 0–7 of rootLine are the value, extracted once, and bits 8–15 its
        /// alpha, re-read per pixel. The upper 16 bits are not read.
        /// </summary>
        internal override void EnableVector(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            const byte aB = 255;
            byte bB, gB, aBH;
            byte bBHI = (byte)(rootLine & 0xff);
            byte gBHI;

            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    gBHI = (byte)((rootLine >> 8) & 0xff);

                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        // Only alpha is scaled by the mask.
                        gBHI = (byte)(((gBHI * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    // gBHI is the scaled alpha; 0 skips the pixel.
                    if (gBHI != 0)
                    {
                        // aBH holds the value premultiplied by that scaled alpha.
                        aBH = (byte)(((bBHI * gBHI + 255) >> 8));
                        bB = (byte)(activeVersion[currentUri + i]);
                        gB = (byte)(bB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - gBHI);
                        // Same one-channel lighten as the per-pixel overload.
                        bB = (byte)(Math.Max(aBH * aB, gB * gBHI) + aBH * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255 >> 8); /*L*/

                        activeVersion[currentUri + i] = bB;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte pixels on both sides, value then alpha, at offset + 2·i. The destination is not
        /// opaque here, so its alpha is read, used as a weight and updated.
        /// </summary>
        internal override void DisconnectTemplate(byte[] activeVersion, int currentUri, int valuesLength, byte[] rootLine, int addressDisposed, byte[] childKeywords, int uriLength)
        {
            byte bB, gB, bBH, aBH, aB, bBr;
            for (int i = 0; i < valuesLength; i++)
            {
                if (childKeywords[uriLength + i] != 0)
                {
                    // Source byte 0 is the value and byte 1 its alpha.
                    aBH = rootLine[(addressDisposed) + (2 * i)];
                    bBH = rootLine[(addressDisposed) + (2 * i) + 1];

                    // Only source alpha is scaled by the mask.
                    if (childKeywords[uriLength + i] < 255)
                    {
                        bBH = (byte)(((bBH * childKeywords[uriLength + i]) + 255) >> 8);
                    }

                    if (bBH != 0)
                    {
                        // Source value premultiplied by its scaled alpha.
                        bBr = (byte)(((aBH * bBH + 255) >> 8));
                        bB = (byte)(activeVersion[currentUri + 2 * i]);                // backdrop
                        aB = (byte)(activeVersion[currentUri + 2 * i + 1]);            // backdrop
                        // Destination value premultiplied by destination alpha.
                        gB = (byte)(bB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - bBH);
                        // Lighten with both inverse weights live, since neither alpha is fixed.
                        bB = (byte)(Math.Max(bBr * aB, gB * bBH) + bBr * pdfRTRodsHD + gB * pdfRTRodsNTDE + 255 >> 8); /*L*/
                        // Union alpha: source 128 over destination 128 gives 256 − ((16384 + 255)
                        // >> 8) = 256 − 64 = 192.
                        aB = (byte)(bBH + aB - ((bBH * aB + 255) >> 8));          /*A*/

                        // Writes value then alpha back into the two destination bytes.
                        activeVersion[currentUri + 2 * i] = bB;
                        activeVersion[currentUri + 2 * i + 1] = aB;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-value form for two-byte pixels: bits 0–7 of rootLine are the value, extracted
        /// once, and bits 8–15 its alpha, re-read per pixel.
        /// </summary>
        internal override void DisconnectTemplate(byte[] activeVersion, int currentUri, int valuesLength, int rootLine, byte[] addressDisposed, int childKeywords)
        {
            byte bB, gB, bBp, aB;
            byte bBH = (byte)(rootLine & 0xff);
            byte aBH;

            for (int i = 0; i < valuesLength; i++)
            {
                if (addressDisposed[childKeywords + i] != 0)
                {
                    // gB holds the source alpha here, reset on every masked pixel before mask
                    // scaling.
                    gB = (byte)((rootLine >> 8) & 0xff);
                    if (addressDisposed[childKeywords + i] < 255)
                    {
                        gB = (byte)(((gB * addressDisposed[childKeywords + i]) + 255) >> 8);
                    }

                    if (gB != 0)
                    {
                        // aBH holds the source value premultiplied by that alpha.
                        aBH = (byte)(((bBH * gB + 255) >> 8));
                        bB = (byte)(activeVersion[currentUri + 2 * i]);                // backdrop
                        aB = (byte)(activeVersion[currentUri + 2 * i + 1]);            // backdrop
                        // Destination value premultiplied by destination alpha.
                        bBp = (byte)(bB * aB + 255 >> 8);

                        int pdfRTRodsHD = (byte)(255 - aB), pdfRTRodsNTDE = (byte)(255 - gB);
                        // Same two-byte lighten as the per-pixel overload.
                        bB = (byte)(Math.Max(aBH * aB, bBp * gB) + aBH * pdfRTRodsHD + bBp * pdfRTRodsNTDE + 255 >> 8); /*L*/
                        // Union of source and destination alpha.
                        aB = (byte)(gB + aB - ((gB * aB + 255) >> 8));          /*A*/

                        activeVersion[currentUri + 2 * i] = bB;
                        activeVersion[currentUri + 2 * i + 1] = aB;
                    }
                }
            }
        }
    }
}
