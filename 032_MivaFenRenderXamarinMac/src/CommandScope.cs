/*
 * Blends source pixels into a destination buffer in place, using an overlay-style two-branch
 * formula in 8-bit fixed-point arithmetic. Each routine walks windowEnabled pixels and reads one
 * coverage byte per pixel from a mask array. A mask byte of 0 skips the pixel, and a mask byte
 * below 255 scales the source alpha. The GenerateDockingPane overloads handle destinations that
 * carry alpha, as packed ARGB ints or 4-byte RGBA. EnablePackage handles 3-byte RGB destinations
 * and HideCondition handles 1-byte gray destinations, and both treat destination alpha as a
 * constant 255. Each kind has one overload that takes a per-pixel source buffer and one that takes
 * a single packed colour.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Declares no fields; each override reads and writes only the arrays passed to it.
    /// </summary>
    internal class CommandScope : CommandAttribute
    {
        public CommandScope()
        {
        }

        /// <summary>
        /// Blends ARGB source ints into ARGB destination ints. Source pixel i is lineSet[reasonMap
        /// + i], destination pixel i is keywords[valuesInitialized + i], and its mask byte is
        /// reasonLength[lineID + i]; each array must hold windowEnabled entries from its offset, or
        /// indexing throws.
        /// </summary>
        internal override void GenerateDockingPane(int[] keywords, int valuesInitialized, int windowEnabled, int[] lineSet, int reasonMap, byte[] reasonLength, int lineID)
        {
            byte ini, inig, inib, inir, ls, lsg, lsb, lsr, resg, resb, resr, ent, entg, entb;
            // windowEnabled is the pixel count; zero or a negative count leaves the buffer
            // unchanged.
            for (int i = 0; i < windowEnabled; i++)
            {
                // A mask byte of 0 means no coverage, so the destination pixel is left untouched.
                if (reasonLength[lineID + i] != 0)
                {
                    // Unpacks the source in ARGB order: lsr receives the alpha byte (bits 24-31),
                    // and lsg, lsb and ls receive the red, green and blue bytes.
                    lsr = (byte)((lineSet[reasonMap + i] >> 24) & 0xFF);
                    lsg = (byte)((lineSet[reasonMap + i] >> 16) & 0xFF);
                    lsb = (byte)((lineSet[reasonMap + i] >> 8) & 0xFF);
                    ls = (byte)((lineSet[reasonMap + i]) & 0xFF);
                    // Partial coverage scales the source alpha, and (a*m+255)>>8 approximates
                    // a*m/255; for example, alpha 200 with mask 128 gives (25600+255)>>8 = 100.
                    if (reasonLength[lineID + i] < 255)
                    {
                        lsr = (byte)((lsr * (reasonLength[lineID + i]) + 255) >> 8);
                    }
                    // After scaling, a zero alpha contributes nothing, so the pixel is skipped.
                    if (lsr != 0)
                    {
                        // Premultiplies the source colour by its effective alpha; the red result
                        // comes from lsg because lsr holds alpha.
                        resr = (byte)((lsg * lsr + 255) >> 8);
                        resg = (byte)((lsb * lsr + 255) >> 8);
                        resb = (byte)((ls * lsr + 255) >> 8);


                        // The destination uses the same ARGB packing, with ini as its alpha.
                        ini = (byte)((keywords[valuesInitialized + i] >> 24) & 0xFF);
                        inir = (byte)((keywords[valuesInitialized + i] >> 16) & 0xFF);
                        inig = (byte)((keywords[valuesInitialized + i] >> 8) & 0xFF);
                        inib = (byte)((keywords[valuesInitialized + i]) & 0xFF);

                        // Premultiplies the destination colour by the destination alpha; the
                        // branch test below still uses the stored, unmultiplied channel.
                        ent = (byte)((inir * ini + 255) >> 8);
                        entg = (byte)((inig * ini + 255) >> 8);
                        entb = (byte)((inib * ini + 255) >> 8);

                        // One minus each alpha, in 0-255 units, for the terms that carry through
                        // the uncovered parts of source and destination.
                        var _resa = (byte)(255 - ini);
                        var _sa = (byte)(255 - lsr);

                        // Let S and D be the premultiplied colours and Sa and Da the alphas. When
                        // twice the stored destination channel is below Da, the result is 2SD +
                        // S(1-Da) + D(1-Sa); otherwise it is S(1+Da) + D(1+Sa) - 2SD - SaDa, and
                        // only that branch adds 255 before the shift. With both alphas 255, S=200
                        // and inir=100, the first branch gives 40000>>8 = 156.
                        inir = (byte)(((2 * inir < ini) ? 2 * resr * ent + resr * _resa + ent * _sa : resr * (255 + ini) + ent * (255 + lsr) - 2 * ent * resr - ini * lsr + 255) >> 8);
                        inig = (byte)(((2 * inig < ini) ? 2 * resg * entg + resg * _resa + entg * _sa : resg * (255 + ini) + entg * (255 + lsr) - 2 * entg * resg - ini * lsr + 255) >> 8);
                        inib = (byte)(((2 * inib < ini) ? 2 * resb * entb + resb * _resa + entb * _sa : resb * (255 + ini) + entb * (255 + lsr) - 2 * entb * resb - ini * lsr + 255) >> 8);

                        // The result alpha is Sa + Da - SaDa; for example, 128 and 128 give 128 +
                        // 128 - ((16384+255)>>8 = 64) = 192.
                        ini = (byte)(lsr + ini - ((lsr * ini + 255) >> 8));

                        // Repacks in ARGB order; an alpha of 128 or more lands in bit 31 and makes
                        // the int negative, which keeps the same bit pattern.
                        keywords[valuesInitialized + i] = (ini << 24) + (inir << 16) + (inig << 8) + inib;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same blend as the per-pixel ARGB overload, but every pixel uses the one packed
        /// ARGB colour lineSet. The mask byte is reasonMap[reasonLength + i] and the destination is
        /// keywords[valuesInitialized + i].
        /// </summary>
        internal override void GenerateDockingPane(int[] keywords, int valuesInitialized, int windowEnabled, int lineSet, byte[] reasonMap, int reasonLength)
        {
            byte ini, inig, inib, inir, ls, lsg, lsb, lsr, resg, resb, resr, ent, entg, entb;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonMap[reasonLength + i] != 0)
                {
                    // The colour is unpacked again for each pixel because the mask scaling below
                    // overwrites lsr, which must start from the full alpha every time.
                    lsr = (byte)((lineSet >> 24) & 0xFF);
                    lsg = (byte)((lineSet >> 16) & 0xFF);
                    lsb = (byte)((lineSet >> 8) & 0xFF);
                    ls = (byte)((lineSet) & 0xFF);
                    if (reasonMap[reasonLength + i] < 255)
                    {
                        lsr = (byte)((lsr * (reasonMap[reasonLength + i]) + 255) >> 8);
                    }
                    if (lsr != 0)
                    {
                        resr = (byte)((lsg * lsr + 255) >> 8);
                        resg = (byte)((lsb * lsr + 255) >> 8);
                        resb = (byte)((ls * lsr + 255) >> 8);


                        ini = (byte)((keywords[valuesInitialized + i] >> 24) & 0xFF);
                        inir = (byte)((keywords[valuesInitialized + i] >> 16) & 0xFF);
                        inig = (byte)((keywords[valuesInitialized + i] >> 8) & 0xFF);
                        inib = (byte)((keywords[valuesInitialized + i]) & 0xFF);

                        ent = (byte)((inir * ini + 255) >> 8);
                        entg = (byte)((inig * ini + 255) >> 8);
                        entb = (byte)((inib * ini + 255) >> 8);

                        var _resa = (byte)(255 - ini);
                        var _sa = (byte)(255 - lsr);

                        // Uses the same two branches as the per-pixel ARGB overload.
                        inir = (byte)(((2 * inir < ini) ? 2 * resr * ent + resr * _resa + ent * _sa : resr * (255 + ini) + ent * (255 + lsr) - 2 * ent * resr - ini * lsr + 255) >> 8);
                        inig = (byte)(((2 * inig < ini) ? 2 * resg * entg + resg * _resa + entg * _sa : resg * (255 + ini) + entg * (255 + lsr) - 2 * entg * resg - ini * lsr + 255) >> 8);
                        inib = (byte)(((2 * inib < ini) ? 2 * resb * entb + resb * _resa + entb * _sa : resb * (255 + ini) + entb * (255 + lsr) - 2 * entb * resb - ini * lsr + 255) >> 8);

                        ini = (byte)(lsr + ini - ((lsr * ini + 255) >> 8));

                        keywords[valuesInitialized + i] = (ini << 24) + (inir << 16) + (inig << 8) + inib;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels (lineSet from reasonMap, stride 4) into 4-byte RGBA
        /// destination pixels (keywords from valuesInitialized, stride 4). There is one mask byte
        /// per pixel at reasonLength[lineID + i].
        /// </summary>
        internal override void GenerateDockingPane(byte[] keywords, int valuesInitialized, int windowEnabled, byte[] lineSet, int reasonMap, byte[] reasonLength, int lineID)
        {
            byte ini, inig, inib, inir, lsb, lsg, lsr, lsa, resb, resg, resr, entr, entg, entb;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonLength[lineID + i] != 0)
                {
                    // The bytes are in R, G, B, A order here, so lsa holds alpha, unlike the int
                    // overloads where lsr holds it.
                    lsr = lineSet[reasonMap + (4 * i)];
                    lsg = lineSet[reasonMap + (4 * i) + 1];
                    lsb = lineSet[reasonMap + (4 * i) + 2];
                    lsa = lineSet[reasonMap + (4 * i) + 3];
                    if (reasonLength[lineID + i] < 255)
                    {
                        lsa = (byte)((lsa * (reasonLength[lineID + i]) + 255) >> 8);
                    }
                    if (lsa != 0)
                    {
                        resr = (byte)((lsr * lsa + 255) >> 8);
                        resg = (byte)((lsg * lsa + 255) >> 8);
                        resb = (byte)((lsb * lsa + 255) >> 8);


                        // Destination bytes are also in RGBA order, and the colour is multiplied
                        // by ini just below.
                        inir = keywords[valuesInitialized + (4 * i)];
                        inig = keywords[valuesInitialized + (4 * i) + 1];
                        inib = keywords[valuesInitialized + (4 * i) + 2];
                        ini = keywords[valuesInitialized + (4 * i) + 3];

                        entr = (byte)((inir * ini + 255) >> 8);
                        entg = (byte)((inig * ini + 255) >> 8);
                        entb = (byte)((inib * ini + 255) >> 8);

                        var _resa = (byte)(255 - ini);
                        var _sa = (byte)(255 - lsa);

                        inir = (byte)(((2 * inir < ini) ? 2 * resr * entr + resr * _resa + entr * _sa : resr * (255 + ini) + entr * (255 + lsa) - 2 * entr * resr - ini * lsa + 255) >> 8);
                        inig = (byte)(((2 * inig < ini) ? 2 * resg * entg + resg * _resa + entg * _sa : resg * (255 + ini) + entg * (255 + lsa) - 2 * entg * resg - ini * lsa + 255) >> 8);
                        inib = (byte)(((2 * inib < ini) ? 2 * resb * entb + resb * _resa + entb * _sa : resb * (255 + ini) + entb * (255 + lsa) - 2 * entb * resb - ini * lsa + 255) >> 8);

                        // Combines the two alphas the same way as in the ARGB overloads.
                        ini = (byte)(lsa + ini - ((lsa * ini + 255) >> 8));

                        // Writes back in the same RGBA order that was read.
                        keywords[valuesInitialized + (4 * i)] = inir;
                        keywords[valuesInitialized + (4 * i) + 1] = inig;
                        keywords[valuesInitialized + (4 * i) + 2] = inib;
                        keywords[valuesInitialized + (4 * i) + 3] = ini;
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed colour into 4-byte RGBA destination pixels; the source int is in ARGB
        /// order while the destination bytes are RGBA.
        /// </summary>
        internal override void GenerateDockingPane(byte[] keywords, int valuesInitialized, int windowEnabled, int lineSet, byte[] reasonMap, int reasonLength)
        {
            byte ini, inig, inib, inir, lsb, lsg, lsr, lsa, resb, resg, resr, entr, entg, entb;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonMap[reasonLength + i] != 0)
                {
                    // Re-read for each pixel because mask scaling overwrites lsa.
                    lsa = (byte)((lineSet >> 24) & 0xFF);
                    lsr = (byte)((lineSet >> 16) & 0xFF);
                    lsg = (byte)((lineSet >> 8) & 0xFF);
                    lsb = (byte)((lineSet) & 0xFF);
                    if (reasonMap[reasonLength + i] < 255)
                    {
                        lsa = (byte)((lsa * (reasonMap[reasonLength + i]) + 255) >> 8);
                    }
                    if (lsa != 0)
                    {
                        resr = (byte)((lsr * lsa + 255) >> 8);
                        resg = (byte)((lsg * lsa + 255) >> 8);
                        resb = (byte)((lsb * lsa + 255) >> 8);

                        inir = keywords[valuesInitialized + (4 * i)];
                        inig = keywords[valuesInitialized + (4 * i) + 1];
                        inib = keywords[valuesInitialized + (4 * i) + 2];
                        ini = keywords[valuesInitialized + (4 * i) + 3];


                        entr = (byte)((inir * ini + 255) >> 8);
                        entg = (byte)((inig * ini + 255) >> 8);
                        entb = (byte)((inib * ini + 255) >> 8);

                        var _resa = (byte)(255 - ini);
                        var _sa = (byte)(255 - lsa);

                        inir = (byte)(((2 * inir < ini) ? 2 * resr * entr + resr * _resa + entr * _sa : resr * (255 + ini) + entr * (255 + lsa) - 2 * entr * resr - ini * lsa + 255) >> 8);
                        inig = (byte)(((2 * inig < ini) ? 2 * resg * entg + resg * _resa + entg * _sa : resg * (255 + ini) + entg * (255 + lsa) - 2 * entg * resg - ini * lsa + 255) >> 8);
                        inib = (byte)(((2 * inib < ini) ? 2 * resb * entb + resb * _resa + entb * _sa : resb * (255 + ini) + entb * (255 + lsa) - 2 * entb * resb - ini * lsa + 255) >> 8);

                        ini = (byte)(lsa + ini - ((lsa * ini + 255) >> 8));

                        keywords[valuesInitialized + (4 * i)] = inir;
                        keywords[valuesInitialized + (4 * i) + 1] = inig;
                        keywords[valuesInitialized + (4 * i) + 2] = inib;
                        keywords[valuesInitialized + (4 * i) + 3] = ini;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels into 3-byte RGB destination pixels that carry no alpha.
        /// The destination alpha sa is fixed at 255, the destination stride is 3, the source stride
        /// is 4, and the mask byte is reasonLength[lineID + i].
        /// </summary>
        internal override void EnablePackage(byte[] keywords, int valuesInitialized, int windowEnabled, byte[] lineSet, int reasonMap, byte[] reasonLength, int lineID)
        {
            byte sa = 255;
            byte inr, ing, inb, resr, resg, resb, resa;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonLength[lineID + i] != 0)
                {
                    resr = lineSet[reasonMap + (4 * i)];
                    resg = lineSet[reasonMap + (4 * i) + 1];
                    resb = lineSet[reasonMap + (4 * i) + 2];
                    resa = lineSet[reasonMap + (4 * i) + 3];
                    // Premultiplies the source colour before masking, so the mask then scales
                    // colour and alpha by the same factor.
                    resr = (byte)((resr * (resa) + 255) >> 8);
                    resg = (byte)((resg * (resa) + 255) >> 8);
                    resb = (byte)((resb * (resa) + 255) >> 8);
                    // Partial coverage scales all four channels; for example, premultiplied red
                    // 200 with mask 64 becomes (12800+255)>>8 = 50.
                    if (reasonLength[lineID + i] < 255)
                    {
                        resr = (byte)((resr * (reasonLength[lineID + i]) + 255) >> 8);
                        resg = (byte)((resg * (reasonLength[lineID + i]) + 255) >> 8);
                        resb = (byte)((resb * (reasonLength[lineID + i]) + 255) >> 8);
                        resa = (byte)((resa * (reasonLength[lineID + i]) + 255) >> 8);
                    }
                    if (resa != 0)
                    {
                        // Reads the destination bytes at stride 3, only once the masked source
                        // alpha is known to be non-zero.
                        inr = keywords[valuesInitialized + (3 * i)];
                        ing = keywords[valuesInitialized + (3 * i) + 1];
                        inb = keywords[valuesInitialized + (3 * i) + 2];

                        // With sa at 255, _sa is 0, so the S(1-Da) terms drop out; temp_srca is Sa
                        // times Da.
                        var _sa = (byte)(255 - sa);
                        var _resa = (byte)(255 - resa);
                        int temp_srca = resa * sa;

                        // Uses the same two branches as GenerateDockingPane, with the opaque
                        // destination channel used directly as D. For S=200, Sa=255 and inr=100,
                        // the first branch gives 2*200*100 = 40000, shifted to 156.
                        inr = (byte)(((2 * inr < sa) ? 2 * resr * inr + resr * _sa + inr * _resa : temp_srca - (2 * (sa - inr) * (resa - resr)) + resr * _sa + inr * _resa + 255) >> 8);
                        ing = (byte)(((2 * ing < sa) ? 2 * resg * ing + resg * _sa + ing * _resa : temp_srca - (2 * (sa - ing) * (resa - resg)) + resg * _sa + ing * _resa + 255) >> 8);
                        inb = (byte)(((2 * inb < sa) ? 2 * resb * inb + resb * _sa + inb * _resa : temp_srca - (2 * (sa - inb) * (resa - resb)) + resb * _sa + inb * _resa + 255) >> 8);
                        // No alpha byte is written because the destination layout has none.
                        keywords[valuesInitialized + (3 * i)] = inr;
                        keywords[valuesInitialized + (3 * i) + 1] = ing;
                        keywords[valuesInitialized + (3 * i) + 2] = inb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the RGB blend: lineSet is one ARGB int, and the mask bytes come
        /// from reasonMap starting at reasonLength.
        /// </summary>
        internal override void EnablePackage(byte[] keywords, int valuesInitialized, int windowEnabled, int lineSet, byte[] reasonMap, int reasonLength)
        {
            byte sa = 255;
            byte inr, ing, inb, resr, resg, resb, resa;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonMap[reasonLength + i] != 0)
                {
                    // Unpacked for each pixel because premultiplying and mask scaling overwrite
                    // these locals.
                    resa = (byte)((lineSet >> 24) & 0xFF);
                    resr = (byte)((lineSet >> 16) & 0xFF);
                    resg = (byte)((lineSet >> 8) & 0xFF);
                    resb = (byte)((lineSet) & 0xFF);
                    resr = (byte)((resr * (resa) + 255) >> 8);
                    resg = (byte)((resg * (resa) + 255) >> 8);
                    resb = (byte)((resb * (resa) + 255) >> 8);
                    if (reasonMap[reasonLength + i] < 255)
                    {
                        resr = (byte)((resr * (reasonMap[reasonLength + i]) + 255) >> 8);
                        resg = (byte)((resg * (reasonMap[reasonLength + i]) + 255) >> 8);
                        resb = (byte)((resb * (reasonMap[reasonLength + i]) + 255) >> 8);
                        resa = (byte)((resa * (reasonMap[reasonLength + i]) + 255) >> 8);
                    }
                    if (resa != 0)
                    {
                        inr = keywords[valuesInitialized + (3 * i)];
                        ing = keywords[valuesInitialized + (3 * i) + 1];
                        inb = keywords[valuesInitialized + (3 * i) + 2];

                        var _sa = (byte)(255 - sa);
                        var _resa = (byte)(255 - resa);
                        int temp_srca = resa * sa;

                        inr = (byte)(((2 * inr < sa) ? 2 * resr * inr + resr * _sa + inr * _resa : temp_srca - (2 * (sa - inr) * (resa - resr)) + resr * _sa + inr * _resa + 255) >> 8);
                        ing = (byte)(((2 * ing < sa) ? 2 * resg * ing + resg * _sa + ing * _resa : temp_srca - (2 * (sa - ing) * (resa - resg)) + resg * _sa + ing * _resa + 255) >> 8);
                        inb = (byte)(((2 * inb < sa) ? 2 * resb * inb + resb * _sa + inb * _resa : temp_srca - (2 * (sa - inb) * (resa - resb)) + resb * _sa + inb * _resa + 255) >> 8);
                        keywords[valuesInitialized + (3 * i)] = inr;
                        keywords[valuesInitialized + (3 * i) + 1] = ing;
                        keywords[valuesInitialized + (3 * i) + 2] = inb;
                    }
                }
            }
        }


        /// <summary>
        /// Blends 2-byte gray-plus-alpha source pixels (gray at reasonMap + 2i, alpha in the next
        /// byte) into 1-byte gray destination pixels with an implied alpha of 255. The mask byte is
        /// reasonLength[lineID + i].
        /// </summary>
        internal override void HideCondition(byte[] keywords, int valuesInitialized, int windowEnabled, byte[] lineSet, int reasonMap, byte[] reasonLength, int lineID)
        {
            byte sa = 255;
            byte ins, scols, ssals;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonLength[lineID + i] != 0)
                {
                    scols = lineSet[reasonMap + (2 * i)];
                    ssals = lineSet[reasonMap + (2 * i) + 1];
                    // Premultiplies the gray value by its alpha before the mask is applied.
                    scols = (byte)((scols * (ssals) + 255) >> 8);

                    if (reasonLength[lineID + i] < 255)
                    {
                        scols = (byte)((scols * (reasonLength[lineID + i]) + 255) >> 8);
                        ssals = (byte)((ssals * (reasonLength[lineID + i]) + 255) >> 8);
                    }
                    // A zero alpha after masking leaves the destination gray unchanged.
                    if (ssals != 0)
                    {
                        // The destination gray is one byte per pixel at valuesInitialized + i.
                        ins = keywords[valuesInitialized + i];

                        byte _sa = (byte)(255 - sa);
                        byte _ssals = (byte)(255 - ssals);
                        int temp_ssal = ssals * sa;

                        // Single-channel form of the RGB blend in EnablePackage; _sa is 0, so the
                        // source-only term drops out.
                        ins = (byte)(((2 * ins < sa) ? 2 * scols * ins + scols * _sa + ins * _ssals : temp_ssal - (2 * (sa - ins) * (ssals - scols)) + scols * _sa + ins * _ssals + 255) >> 8);
                        keywords[valuesInitialized + i] = ins;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour gray blend: lineSet holds gray in bits 0-7 and alpha in bits 8-15, and its
        /// higher bits are not read.
        /// </summary>
        internal override void HideCondition(byte[] keywords, int valuesInitialized, int windowEnabled, int lineSet, byte[] reasonMap, int reasonLength)
        {
            byte sa = 255;
            byte ins, scols, ssals;
            for (int i = 0; i < windowEnabled; i++)
            {
                if (reasonMap[reasonLength + i] != 0)
                {
                    // Unpacked for each pixel because premultiplication and mask scaling overwrite
                    // scols and ssals.
                    ssals = (byte)((lineSet >> 8) & 0xFF);
                    scols = (byte)((lineSet) & 0xFF);
                    scols = (byte)((scols * (ssals) + 255) >> 8);

                    if (reasonMap[reasonLength + i] < 255)
                    {
                        scols = (byte)((scols * (reasonMap[reasonLength + i]) + 255) >> 8);
                        ssals = (byte)((ssals * (reasonMap[reasonLength + i]) + 255) >> 8);
                    }
                    if (ssals != 0)
                    {
                        ins = keywords[valuesInitialized + i];

                        byte _sa = (byte)(255 - sa);
                        byte _ssals = (byte)(255 - ssals);
                        int temp_ssal = ssals * sa;

                        ins = (byte)(((2 * ins < sa) ? 2 * scols * ins + scols * _sa + ins * _ssals : temp_ssal - (2 * (sa - ins) * (ssals - scols)) + scols * _sa + ins * _ssals + 255) >> 8);
                        keywords[valuesInitialized + i] = ins;
                    }
                }
            }
        }
    }
}
