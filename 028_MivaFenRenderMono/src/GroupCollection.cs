/*
 * Blends source pixels into a destination buffer in place using a multiply rule, S*D + S*(1-Da) +
 * D*(1-Sa), in premultiplied 0..255 arithmetic. ReplaceVector works on packed ARGB ints or RGBA
 * byte quads, DisposeOptions on three-byte opaque colour, CleanVector on one-byte values, and
 * ExitAssembly on two-byte value-plus-alpha pixels. Each takes either a parallel source array or
 * one packed colour. Every pixel is gated by a coverage mask: zero coverage leaves it untouched,
 * and partial coverage scales the source alpha first. The four-channel and two-byte forms also
 * combine alphas as Sa + Da - Sa*Da. When a four-channel destination pixel has zero alpha, the
 * source is written without blending.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Multiply versions of the FileList blend overrides. Products use (x * y + 255) &gt;&gt; 8 as
    /// an approximation of x * y / 255.
    /// </summary>
    internal class GroupCollection : FileList
    {
        public GroupCollection()
        {

        }

        #region blend operations

        /// <summary>
        /// Multiplies packed ARGB source ints onto packed ARGB destination ints, gated per pixel by
        /// the timer mask starting at containerCount. Destination, source and mask ranges must each
        /// extend addressCollection entries past their offsets.
        /// </summary>
        internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {

            byte aS, rS, gS, bS;
            byte aD, rD, gD, bD;
            // These locals hold the source colour bytes as unpacked, before any alpha scaling.
            // They are kept separately because the zero-alpha destination case writes them out
            // directly.
            byte rS_MulAlpha, gS_MulAlpha, bS_MulAlpha;

            for (int i = 0; i < addressCollection; i++)
            {
                if (timer[containerCount + i] != 0)
                {
                    aS = (byte)((fontMap[reasonCache + i] >> 24) & 0xff);
                    rS_MulAlpha = (byte)((fontMap[reasonCache + i] >> 16) & 0xff);
                    gS_MulAlpha = (byte)((fontMap[reasonCache + i] >> 8) & 0xff);
                    bS_MulAlpha = (byte)(fontMap[reasonCache + i] & 0xff);

                    // Coverage below 255 lowers the source alpha, and through it the premultiplied
                    // colour computed next. At 255 the alpha is used unchanged.
                    if (timer[containerCount + i] < 255)
                    {
                        aS = (byte)(((aS * timer[containerCount + i]) + 255) >> 8);
                    }

                    if (aS != 0)
                    {
                        rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
                        gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
                        bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

                        aD = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
                        rD = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
                        gD = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
                        bD = (byte)(parentOptions[valuesPosition + i] & 0xff);

                        // A destination with some alpha is premultiplied and blended. A fully
                        // transparent one is replaced by the source instead.
                        if (aD != 0)
                        {
                            rD = (byte)(((rD * aD) + 255) >> 8);
                            gD = (byte)(((gD * aD) + 255) >> 8);
                            bD = (byte)(((bD * aD) + 255) >> 8);

                            byte _invASrc = (byte)(255 - aS);
                            byte _invADst = (byte)(255 - aD);

                            // Multiply term S*D plus each side's colour where the other is
                            // transparent. For example, with opaque pixels, source 100 times
                            // destination 200 gives (20000 + 0 + 0 + 255) >> 8 = 79, close to 100
                            // * 200 / 255.
                            rD = (byte)((rS * rD + rS * _invADst + rD * _invASrc + 255) >> 8);
                            gD = (byte)((gS * gD + gS * _invADst + gD * _invASrc + 255) >> 8);
                            bD = (byte)((bS * bD + bS * _invADst + bD * _invASrc + 255) >> 8);

                            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));
                        }
                        else
                        {
                            // Running the formula on a zero-alpha destination would store the
                            // premultiplied source. This branch stores the unscaled bytes instead,
                            // together with the coverage-scaled alpha. For example, red 200 at
                            // alpha 128 is written as 200 with alpha 128, not about 100.
                            rD = rS_MulAlpha;
                            gD = gS_MulAlpha;
                            bD = bS_MulAlpha;

                            aD = aS;
                        }

                        // Repacks as ARGB. An alpha of 128 or more makes the stored int negative
                        // while keeping the intended bits.
                        parentOptions[valuesPosition + i] = (aD << 24) + (rD << 16) + (gD << 8) + bD;
                    }
                }
            }
        }

        /// <summary>
        /// Multiply blend of one packed ARGB colour into packed ARGB destination ints, with
        /// reasonCache as the mask and timer as its offset. The colour bytes are unpacked once, and
        /// the alpha is re-read on every pixel because coverage scaling overwrites aS.
        /// </summary>
        internal override void ReplaceVector(int[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {

            byte aS, rS, gS, bS;
            byte aD, rD, gD, bD;

            byte rS_MulAlpha = (byte)((fontMap >> 16) & 0xff);
            byte gS_MulAlpha = (byte)((fontMap >> 8) & 0xff);
            byte bS_MulAlpha = (byte)(fontMap & 0xff);

            for (int i = 0; i < addressCollection; i++)
            {
                if (reasonCache[timer + i] != 0)
                {
                    aS = (byte)((fontMap >> 24) & 0xff);
                    if (reasonCache[timer + i] < 255)
                    {
                        aS = (byte)(((aS * reasonCache[timer + i]) + 255) >> 8);
                    }

                    if (aS != 0)
                    {
                        rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
                        gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
                        bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

                        aD = (byte)((parentOptions[valuesPosition + i] >> 24) & 0xff);
                        rD = (byte)((parentOptions[valuesPosition + i] >> 16) & 0xff);
                        gD = (byte)((parentOptions[valuesPosition + i] >> 8) & 0xff);
                        bD = (byte)(parentOptions[valuesPosition + i] & 0xff);

                        if (aD != 0)
                        {
                            rD = (byte)(((rD * aD) + 255) >> 8);
                            gD = (byte)(((gD * aD) + 255) >> 8);
                            bD = (byte)(((bD * aD) + 255) >> 8);

                            byte _invASrc = (byte)(255 - aS);
                            byte _invADst = (byte)(255 - aD);

                            rD = (byte)((rS * rD + rS * _invADst + rD * _invASrc + 255) >> 8);
                            gD = (byte)((gS * gD + gS * _invADst + gD * _invASrc + 255) >> 8);
                            bD = (byte)((bS * bD + bS * _invADst + bD * _invASrc + 255) >> 8);

                            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));
                        }
                        else
                        {
                            rD = rS_MulAlpha;
                            gD = gS_MulAlpha;
                            bD = bS_MulAlpha;

                            aD = aS;
                        }

                        parentOptions[valuesPosition + i] = (aD << 24) + (rD << 16) + (gD << 8) + bD;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per pixel in R, G, B, A order for both sides. Pixel i
        /// starts at offset + 4*i, and the zero-alpha destination case copies the source bytes in
        /// that same order.
        /// </summary>
        internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {

            byte aS, rS, gS, bS;
            byte aD, rD, gD, bD;
            byte rS_MulAlpha, gS_MulAlpha, bS_MulAlpha;

            for (int i = 0; i < addressCollection; i++)
            {
                if (timer[containerCount + i] != 0)
                {
                    rS_MulAlpha = fontMap[reasonCache + (4 * i) + 0];
                    gS_MulAlpha = fontMap[reasonCache + (4 * i) + 1];
                    bS_MulAlpha = fontMap[reasonCache + (4 * i) + 2];
                    aS = fontMap[reasonCache + (4 * i) + 3];

                    if (timer[containerCount + i] < 255)
                    {
                        aS = (byte)((aS * timer[containerCount + i] + 255) >> 8);
                    }

                    if (aS != 0)
                    {
                        rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
                        gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
                        bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

                        rD = parentOptions[valuesPosition + (4 * i) + 0];
                        gD = parentOptions[valuesPosition + (4 * i) + 1];
                        bD = parentOptions[valuesPosition + (4 * i) + 2];
                        aD = parentOptions[valuesPosition + (4 * i) + 3];


                        // The test uses the destination alpha as stored, before any
                        // premultiplication.
                        if (aD != 0)
                        {
                            rD = (byte)(((rD * aD) + 255) >> 8);
                            gD = (byte)(((gD * aD) + 255) >> 8);
                            bD = (byte)(((bD * aD) + 255) >> 8);

                            byte _invASrc = (byte)(255 - aS);
                            byte _invADst = (byte)(255 - aD);

                            rD = (byte)((rS * rD + rS * _invADst + rD * _invASrc + 255) >> 8);
                            gD = (byte)((gS * gD + gS * _invADst + gD * _invASrc + 255) >> 8);
                            bD = (byte)((bS * bD + bS * _invADst + bD * _invASrc + 255) >> 8);

                            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));
                        }
                        else
                        {
                            rD = rS_MulAlpha;
                            gD = gS_MulAlpha;
                            bD = bS_MulAlpha;

                            aD = aS;
                        }


                        parentOptions[valuesPosition + (4 * i) + 0] = rD;
                        parentOptions[valuesPosition + (4 * i) + 1] = gD;
                        parentOptions[valuesPosition + (4 * i) + 2] = bD;
                        parentOptions[valuesPosition + (4 * i) + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into an RGBA byte destination. The channels are taken
        /// from the int's bytes, high to low, as A, R, G, B.
        /// </summary>
        internal override void ReplaceVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {

            byte aS, rS, gS, bS;
            byte aD, rD, gD, bD;

            byte rS_MulAlpha = (byte)((fontMap >> 16) & 0xff);
            byte gS_MulAlpha = (byte)((fontMap >> 8) & 0xff);
            byte bS_MulAlpha = (byte)(fontMap & 0xff);

            for (int i = 0; i < addressCollection; i++)
            {
                if (reasonCache[timer + i] != 0)
                {
                    aS = (byte)((fontMap >> 24) & 0xff);
                    if (reasonCache[timer + i] < 255)
                    {
                        aS = (byte)(((aS * reasonCache[timer + i]) + 255) >> 8);
                    }

                    if (aS != 0)
                    {
                        rS = (byte)(((rS_MulAlpha * aS) + 255) >> 8);
                        gS = (byte)(((gS_MulAlpha * aS) + 255) >> 8);
                        bS = (byte)(((bS_MulAlpha * aS) + 255) >> 8);

                        rD = parentOptions[valuesPosition + (4 * i) + 0];
                        gD = parentOptions[valuesPosition + (4 * i) + 1];
                        bD = parentOptions[valuesPosition + (4 * i) + 2];
                        aD = parentOptions[valuesPosition + (4 * i) + 3];

                        if (aD != 0)
                        {
                            rD = (byte)(((rD * aD) + 255) >> 8);
                            gD = (byte)(((gD * aD) + 255) >> 8);
                            bD = (byte)(((bD * aD) + 255) >> 8);

                            byte _invASrc = (byte)(255 - aS);
                            byte _invADst = (byte)(255 - aD);

                            rD = (byte)((rS * rD + rS * _invADst + rD * _invASrc + 255) >> 8);
                            gD = (byte)((gS * gD + gS * _invADst + gD * _invASrc + 255) >> 8);
                            bD = (byte)((bS * bD + bS * _invADst + bD * _invASrc + 255) >> 8);

                            aD = (byte)(aS + aD - ((aS * aD + 255) >> 8));
                        }
                        else
                        {
                            rD = rS_MulAlpha;
                            gD = gS_MulAlpha;
                            bD = bS_MulAlpha;

                            aD = aS;
                        }

                        parentOptions[valuesPosition + (4 * i) + 0] = rD;
                        parentOptions[valuesPosition + (4 * i) + 1] = gD;
                        parentOptions[valuesPosition + (4 * i) + 2] = bD;
                        parentOptions[valuesPosition + (4 * i) + 3] = aD;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies four-byte RGBA source pixels into three-byte RGB destination pixels treated
        /// as opaque through the fixed opacity of 255. The destination has no alpha byte, so only
        /// colour is rewritten.
        /// </summary>
        internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            byte opacity = 255;
            byte oR, oG, oB;
            byte R, G, B, op;

            for (int i = 0; i < addressCollection; i++)
            {
                if (timer[containerCount + i] != 0)
                {
                    R = fontMap[reasonCache + 4 * i + 0];
                    G = fontMap[reasonCache + 4 * i + 1];
                    B = fontMap[reasonCache + 4 * i + 2];
                    op = fontMap[reasonCache + 4 * i + 3];

                    if (timer[containerCount + i] < 255)
                    {
                        // Coverage is applied to alpha before the zero test, so a masked-down
                        // pixel is skipped before any colour work.
                        op = (byte)(((op * timer[containerCount + i]) + 255) >> 8);
                    }


                    if (op != 0)
                    {
                        // Colour is premultiplied by the already coverage-scaled alpha, so a
                        // single scaling step covers both alpha and mask.
                        R = (byte)((R * op + 255) >> 8);
                        G = (byte)((G * op + 255) >> 8);
                        B = (byte)((B * op + 255) >> 8);

                        oR = parentOptions[valuesPosition + 3 * i];
                        oG = parentOptions[valuesPosition + 3 * i + 1];
                        oB = parentOptions[valuesPosition + 3 * i + 2];
                        byte tR = oR;
                        byte tG = oG;
                        byte tB = oB;
                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);
                        // With _invADst at 0, this reduces to S*D + D*(1-Sa). For example, an
                        // opaque source 100 over destination 200 gives 20255 >> 8 = 79.
                        oR = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        oG = (byte)((G * tG + G * _invADst + tG * _invASrc + 255) >> 8);
                        oB = (byte)((B * tB + B * _invADst + tB * _invASrc + 255) >> 8);

                        parentOptions[valuesPosition + 3 * i] = oR;
                        parentOptions[valuesPosition + 3 * i + 1] = oG;
                        parentOptions[valuesPosition + 3 * i + 2] = oB;
                    }
                }

            }
        }

        /// <summary>
        /// Three-byte opaque multiply with one packed ARGB colour. The colour bytes are unpacked
        /// before the loop, and only alpha and the premultiplied colour are recomputed for each
        /// pixel.
        /// </summary>
        internal override void DisposeOptions(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            byte opacity = 255;
            byte oR, oG, oB;
            byte R, G, B, op;
            byte R_MulAlpha = (byte)((fontMap >> 16) & 0xff);
            byte G_MulAlpha = (byte)((fontMap >> 8) & 0xff);
            byte B_MulAlpha = (byte)(fontMap & 0xff);

            for (int i = 0; i < addressCollection; i++)
            {
                if (reasonCache[timer + i] != 0)
                {
                    op = (byte)((fontMap >> 24) & 0xff);
                    if (reasonCache[timer + i] < 255)
                    {
                        op = (byte)(((op * reasonCache[timer + i]) + 255) >> 8);
                    }


                    if (op != 0)
                    {
                        R = (byte)((R_MulAlpha * op + 255) >> 8);
                        G = (byte)((G_MulAlpha * op + 255) >> 8);
                        B = (byte)((B_MulAlpha * op + 255) >> 8);

                        oR = parentOptions[valuesPosition + 3 * i];
                        oG = parentOptions[valuesPosition + 3 * i + 1];
                        oB = parentOptions[valuesPosition + 3 * i + 2];
                        byte tR = oR;
                        byte tG = oG;
                        byte tB = oB;
                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);
                        oR = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        oG = (byte)((G * tG + G * _invADst + tG * _invASrc + 255) >> 8);
                        oB = (byte)((B * tB + B * _invADst + tB * _invASrc + 255) >> 8);

                        parentOptions[valuesPosition + 3 * i] = oR;
                        parentOptions[valuesPosition + 3 * i + 1] = oG;
                        parentOptions[valuesPosition + 3 * i + 2] = oB;
                    }
                }

            }
        }

        /// <summary>
        /// Single-channel multiply. The destination holds one byte per pixel, and the source holds
        /// two bytes per pixel: value, then alpha. The destination is treated as opaque, so the
        /// _invADst term drops out.
        /// </summary>
        internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            byte opacity = 255;
            byte o;
            byte R, op;

            for (int i = 0; i < addressCollection; i++)
            {
                if (timer[containerCount + i] != 0)
                {
                    R = fontMap[reasonCache + 2 * i];
                    op = fontMap[reasonCache + 2 * i + 1];

                    if (timer[containerCount + i] < 255)
                    {
                        op = (byte)((op * timer[containerCount + i] + 255) >> 8);
                    }

                    if (op != 0)
                    {
                        R = (byte)((R * op + 255) >> 8);

                        o = parentOptions[valuesPosition + i];

                        byte tR = o;


                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);

                        o = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        parentOptions[valuesPosition + i] = o;
                    }
                }
            }
        }


        /// <summary>
        /// Single-channel multiply with one packed colour, whose low byte is the value and next
        /// byte the alpha. The upper two bytes of fontMap are not used.
        /// </summary>
        internal override void CleanVector(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            byte opacity = 255;
            byte o;
            byte R, op;
            byte R_MulAlpha = (byte)(fontMap & 0xff);

            for (int i = 0; i < addressCollection; i++)
            {
                if (reasonCache[timer + i] != 0)
                {
                    op = (byte)((fontMap >> 8) & 0xff);
                    if (reasonCache[timer + i] < 255)
                    {
                        op = (byte)(((op * reasonCache[timer + i]) + 255) >> 8);
                    }

                    if (op != 0)
                    {
                        R = (byte)((R_MulAlpha * op + 255) >> 8);

                        o = parentOptions[valuesPosition + i];

                        byte tR = o;


                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);

                        o = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        parentOptions[valuesPosition + i] = o;
                    }
                }
            }

        }

        /// <summary>
        /// Multiplies two-byte value-plus-alpha source pixels into two-byte value-plus-alpha
        /// destination pixels. Unlike the one-byte form, the destination alpha is read for each
        /// pixel and updated, so a transparent destination picks up the source.
        /// </summary>
        internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, byte[] fontMap, int reasonCache, byte[] timer, int containerCount)
        {
            byte opacity, op;
            byte o;
            byte R;
            for (int i = 0; i < addressCollection; i++)
            {
                if (timer[containerCount + i] != 0)
                {
                    R = fontMap[reasonCache + 2 * i];
                    op = fontMap[reasonCache + 2 * i + 1];

                    if (timer[containerCount + i] < 255)
                    {
                        op = (byte)((op * timer[containerCount + i] + 255) >> 8);
                    }

                    if (op != 0)
                    {
                        R = (byte)((R * op + 255) >> 8);

                        o = parentOptions[valuesPosition + 2 * i];
                        // The destination alpha feeds _invADst, so the S*(1-Da) term is active
                        // here. The destination value is used as stored, without being
                        // premultiplied.
                        opacity = parentOptions[valuesPosition + 2 * i + 1];

                        byte tR = o;


                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);

                        // The value is computed before alpha is updated, because this line needs
                        // the old destination alpha. For example, destination value 200 at alpha 0
                        // with opaque source 100 gives (20000 + 25500 + 0 + 255) >> 8 = 178, and
                        // alpha becomes 255 + 0 - 0 = 255.
                        o = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        opacity = (byte)(op + opacity - ((op * opacity + 255) >> 8));

                        parentOptions[valuesPosition + 2 * i] = o;
                        parentOptions[valuesPosition + 2 * i + 1] = opacity;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte value-plus-alpha multiply with one packed colour, whose low byte is the value
        /// and next byte the alpha. The value is taken once, and the alpha is re-read on every
        /// pixel because coverage scaling changes op.
        /// </summary>
        internal override void ExitAssembly(byte[] parentOptions, int valuesPosition, int addressCollection, int fontMap, byte[] reasonCache, int timer)
        {
            byte opacity, op;
            byte o;
            byte R;
            byte R_MulAlpha = (byte)(fontMap & 0xff);
            for (int i = 0; i < addressCollection; i++)
            {
                if (reasonCache[timer + i] != 0)
                {
                    op = (byte)((fontMap >> 8) & 0xff);
                    if (reasonCache[timer + i] < 255)
                    {
                        op = (byte)(((op * reasonCache[timer + i]) + 255) >> 8);
                    }

                    if (op != 0)
                    {
                        // The value is premultiplied by the coverage-scaled alpha, matching the
                        // array-source overload.
                        R = (byte)((R_MulAlpha * op + 255) >> 8);

                        o = parentOptions[valuesPosition + 2 * i];
                        opacity = parentOptions[valuesPosition + 2 * i + 1];

                        byte tR = o;


                        byte _invASrc = (byte)(255 - op);
                        byte _invADst = (byte)(255 - opacity);

                        o = (byte)((R * tR + R * _invADst + tR * _invASrc + 255) >> 8);
                        opacity = (byte)(op + opacity - ((op * opacity + 255) >> 8));

                        parentOptions[valuesPosition + 2 * i] = o;
                        parentOptions[valuesPosition + 2 * i + 1] = opacity;
                    }
                }
            }

        }
        #endregion blend operations
    }
}
