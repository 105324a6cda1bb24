/*
 * Blends source pixels into a destination buffer in place with an overlay formula, chosen per
 * channel by comparing twice the destination channel with destination alpha. As in CommandSet,
 * ConnectForm has four overloads for packed-int or four-byte destinations, ReduceOutline writes
 * three opaque colour bytes and ShowDomain one opaque grey byte. In each pair one overload reads a
 * per-pixel source buffer and the other applies one packed colour to every pixel. Coverage bytes
 * scale source alpha, and in ReduceOutline and ShowDomain the premultiplied colour as well; pixels
 * with zero coverage or zero resulting alpha are left unchanged.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Has no fields of its own, so each method depends only on its arguments.
    /// </summary>
    internal class FormSerializer : OutlineList
    {
        public FormSerializer()
            : base()
        {
        }

        /// <summary>
        /// Overlay of packed ARGB source ints into packed ARGB destination ints, with one coverage
        /// byte per pixel starting at lastWrapper. There is no separate transparent-destination
        /// branch: with Da = 0 the premultiplied destination is 0, the test 2·Dc &lt; 0 fails, and
        /// the light formula reduces to (Sc·255 + 255) &gt;&gt; 8, which returns the premultiplied
        /// source; e.g. Sc 100 gives 100.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            int c = 0;
            while (c < activeTimer)
            {
                // Zero coverage skips the pixel entirely.
                if (nodeCache[lastWrapper + c] != 0)
                {
                    // Each byte is masked after the shift because >> sign-extends negative ints,
                    // which every alpha of 128 or more produces.
                    byte existModuleX = (byte)((optionsCount[sessionSet + c] >> 24) & 0xff);
                    byte existModuleY = (byte)((optionsCount[sessionSet + c] >> 16) & 0xff);
                    byte existModuleZ = (byte)((optionsCount[sessionSet + c] >> 8) & 0xff);
                    byte existModuleW = (byte)(optionsCount[sessionSet + c] & 0xff);

                    // Coverage below 255 scales alpha with rounding, e.g. 255 at coverage 64 gives
                    // (16320 + 255) >> 8 = 64.
                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        existModuleX = (byte)(((existModuleX * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    // Zero effective alpha leaves the destination unwritten.
                    if (existModuleX != 0)
                    {
                        //pre-multily alpha
                        byte currentFormZ = (byte)(existModuleY * existModuleX + 255 >> 8);
                        byte currentFormW = (byte)(existModuleZ * existModuleX + 255 >> 8);
                        byte currentType = (byte)(existModuleW * existModuleX + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;

                        // Destination unpacked alpha-high, the same packing the source uses.
                        transformA = (byte)((versionCache[currentHandler + c] >> 24) & 0xff);
                        transformB = (byte)((versionCache[currentHandler + c] >> 16) & 0xff);
                        transformG = (byte)((versionCache[currentHandler + c] >> 8) & 0xff);
                        transformR = (byte)(versionCache[currentHandler + c] & 0xff);

                        // The destination is premultiplied even when its alpha is 0, which makes
                        // these values 0.
                        byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                        byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                        byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                        // existingMatrixInvAlpha is 255 − Da and multiplies the source;
                        // backgroundMatrixInvAlpha is 255 − Sa and multiplies the destination.
                        byte existingMatrixInvAlpha = (byte)(255 - transformA);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleX);

                        // The branch test compares twice the unpremultiplied destination channel
                        // with Da. Dark branch: 2·Sc·Dc + Sc·(1−Da) + Dc·(1−Sa), with no +255
                        // rounding. Light branch: Sc·(1+Da) + Dc·(1+Sa) − 2·Sc·Dc − Sa·Da, with
                        // 255 standing for 1. Example, both opaque, Sc 100: destination 50 gives
                        // 10000 >> 8 = 39; destination 200 gives (51000 + 102000 − 40000 − 65025 +
                        // 255) >> 8 = 188.
                        transformB = (byte)((2 * transformB < transformA) ? (2 * currentFormZ * currentMatrixR + currentFormZ * existingMatrixInvAlpha + currentMatrixR * backgroundMatrixInvAlpha) >> 8 : (currentFormZ * (255 + transformA) + currentMatrixR * (255 + existModuleX) - 2 * currentMatrixR * currentFormZ - transformA * existModuleX + 255) >> 8);
                        transformG = (byte)((2 * transformG < transformA) ? (2 * currentFormW * currentMatrixG + currentFormW * existingMatrixInvAlpha + currentMatrixG * backgroundMatrixInvAlpha) >> 8 : (currentFormW * (255 + transformA) + currentMatrixG * (255 + existModuleX) - 2 * currentMatrixG * currentFormW - transformA * existModuleX + 255) >> 8);
                        transformR = (byte)((2 * transformR < transformA) ? (2 * currentType * currentMatrixB + currentType * existingMatrixInvAlpha + currentMatrixB * backgroundMatrixInvAlpha) >> 8 : (currentType * (255 + transformA) + currentMatrixB * (255 + existModuleX) - 2 * currentMatrixB * currentType - transformA * existModuleX + 255) >> 8);
                        // Alpha union Sa + Da − Sa·Da, computed after the colour channels because
                        // they still need the old destination alpha.
                        transformA = (byte)(existModuleX + transformA - ((existModuleX * transformA + 255) >> 8));

                        // Alpha-high repack; the masked reads undo any sign bit that a shift by 24
                        // sets.
                        versionCache[currentHandler + c] = (transformA << 24) + (transformB << 16) + (transformG << 8) + transformR;
                    }

                }

                c++;
            }
        }

        /// <summary>
        /// Overlay with one packed ARGB colour for every pixel; all four components are unpacked
        /// inside the loop for each covered pixel.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            int c = 0;
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Alpha in the top byte, colour in the lower three; each byte is masked after
                    // the shift.
                    byte existModuleX = (byte)((optionsCount >> 24) & 0xff);
                    byte existModuleY = (byte)((optionsCount >> 16) & 0xff);
                    byte existModuleZ = (byte)((optionsCount >> 8) & 0xff);
                    byte existModuleW = (byte)(optionsCount & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        // Coverage scales only alpha; colour is scaled through premultiplication.
                        existModuleX = (byte)(((existModuleX * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleX != 0)
                    {
                        //pre-multily alpha
                        byte currentFormZ = (byte)(existModuleY * existModuleX + 255 >> 8);
                        byte currentFormW = (byte)(existModuleZ * existModuleX + 255 >> 8);
                        byte currentType = (byte)(existModuleW * existModuleX + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;

                        // Destination unpacked in the same alpha-high order.
                        transformA = (byte)((versionCache[currentHandler + c] >> 24) & 0xff);
                        transformB = (byte)((versionCache[currentHandler + c] >> 16) & 0xff);
                        transformG = (byte)((versionCache[currentHandler + c] >> 8) & 0xff);
                        transformR = (byte)(versionCache[currentHandler + c] & 0xff);

                        // Premultiplied destination colour, which is 0 when Da is 0.
                        byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                        byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                        byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                        byte existingMatrixInvAlpha = (byte)(255 - transformA);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleX);

                        // Same two-branch overlay as the buffer overload, comparing 2·Dc
                        // (unpremultiplied) with Da.
                        transformB = (byte)((2 * transformB < transformA) ? (2 * currentFormZ * currentMatrixR + currentFormZ * existingMatrixInvAlpha + currentMatrixR * backgroundMatrixInvAlpha) >> 8 : (currentFormZ * (255 + transformA) + currentMatrixR * (255 + existModuleX) - 2 * currentMatrixR * currentFormZ - transformA * existModuleX + 255) >> 8);
                        transformG = (byte)((2 * transformG < transformA) ? (2 * currentFormW * currentMatrixG + currentFormW * existingMatrixInvAlpha + currentMatrixG * backgroundMatrixInvAlpha) >> 8 : (currentFormW * (255 + transformA) + currentMatrixG * (255 + existModuleX) - 2 * currentMatrixG * currentFormW - transformA * existModuleX + 255) >> 8);
                        transformR = (byte)((2 * transformR < transformA) ? (2 * currentType * currentMatrixB + currentType * existingMatrixInvAlpha + currentMatrixB * backgroundMatrixInvAlpha) >> 8 : (currentType * (255 + transformA) + currentMatrixB * (255 + existModuleX) - 2 * currentMatrixB * currentType - transformA * existModuleX + 255) >> 8);
                        // Alpha union, after the channels that still read the old Da.
                        transformA = (byte)(existModuleX + transformA - ((existModuleX * transformA + 255) >> 8));

                        // Repacked in alpha-high order.
                        versionCache[currentHandler + c] = (transformA << 24) + (transformB << 16) + (transformG << 8) + transformR;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Byte-buffer overlay with four bytes per pixel in both buffers, so pixel c starts at
        /// offset + 4·c. The source is read as three colour bytes then alpha, and the destination
        /// as B, G, R, A.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {

                    // Alpha is the fourth byte here, unlike the packed-int form where it is the
                    // top byte.
                    byte existModuleX = optionsCount[sessionSet + 4 * c];
                    byte existModuleY = optionsCount[sessionSet + 4 * c + 1];
                    byte existModuleZ = optionsCount[sessionSet + 4 * c + 2];
                    byte existModuleW = optionsCount[sessionSet + 4 * c + 3];

                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        // Coverage scales the alpha byte with +255 rounding.
                        existModuleW = (byte)(((existModuleW * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    if (existModuleW != 0)
                    {
                        //pre-multily alpha
                        byte currentFormZ = (byte)(existModuleX * existModuleW + 255 >> 8);
                        byte currentFormW = (byte)(existModuleY * existModuleW + 255 >> 8);
                        byte currentType = (byte)(existModuleZ * existModuleW + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;

                        // Source byte 0 pairs with destination byte 0, and so on, so both buffers
                        // must share a channel order.
                        transformB = versionCache[currentHandler + 4 * c];
                        transformG = versionCache[currentHandler + 4 * c + 1];
                        transformR = versionCache[currentHandler + 4 * c + 2];
                        transformA = versionCache[currentHandler + 4 * c + 3];

                        // Premultiplies the destination by its own alpha; a transparent
                        // destination becomes 0, which forces the light branch.
                        byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                        byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                        byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                        byte existingMatrixInvAlpha = (byte)(255 - transformA);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleW);

                        // Same overlay as the packed form; the light branch uses existModuleW, the
                        // fourth source byte, as source alpha.
                        transformB = (byte)((2 * transformB < transformA) ? (2 * currentFormZ * currentMatrixR + currentFormZ * existingMatrixInvAlpha + currentMatrixR * backgroundMatrixInvAlpha) >> 8 : (currentFormZ * (255 + transformA) + currentMatrixR * (255 + existModuleW) - 2 * currentMatrixR * currentFormZ - transformA * existModuleW + 255) >> 8);
                        transformG = (byte)((2 * transformG < transformA) ? (2 * currentFormW * currentMatrixG + currentFormW * existingMatrixInvAlpha + currentMatrixG * backgroundMatrixInvAlpha) >> 8 : (currentFormW * (255 + transformA) + currentMatrixG * (255 + existModuleW) - 2 * currentMatrixG * currentFormW - transformA * existModuleW + 255) >> 8);
                        transformR = (byte)((2 * transformR < transformA) ? (2 * currentType * currentMatrixB + currentType * existingMatrixInvAlpha + currentMatrixB * backgroundMatrixInvAlpha) >> 8 : (currentType * (255 + transformA) + currentMatrixB * (255 + existModuleW) - 2 * currentMatrixB * currentType - transformA * existModuleW + 255) >> 8);
                        // Alpha union, written after the colour channels.
                        transformA = (byte)(existModuleW + transformA - ((existModuleW * transformA + 255) >> 8));


                        // Stored back in B, G, R, A order.
                        versionCache[currentHandler + 4 * c] = transformB;
                        versionCache[currentHandler + 4 * c + 1] = transformG;
                        versionCache[currentHandler + 4 * c + 2] = transformR;
                        versionCache[currentHandler + 4 * c + 3] = transformA;
                    }

                }

                c++;
            }
        }

        /// <summary>
        /// One packed ARGB colour into a four-byte destination. The colour's bits 16–23, 8–15 and
        /// 0–7 pair with destination bytes 0, 1 and 2, and alpha ends in byte 3.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            int c = 0;
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Re-read for every pixel because the coverage step replaces the alpha value.
                    byte existModuleX = (byte)((optionsCount >> 24) & 0xff);
                    byte existModuleY = (byte)((optionsCount >> 16) & 0xff);
                    byte existModuleZ = (byte)((optionsCount >> 8) & 0xff);
                    byte existModuleW = (byte)(optionsCount & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        // Coverage below 255 scales alpha; full coverage leaves it as given.
                        existModuleX = (byte)(((existModuleX * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleX != 0)
                    {
                        //pre-multily alpha
                        byte currentFormZ = (byte)(existModuleY * existModuleX + 255 >> 8);
                        byte currentFormW = (byte)(existModuleZ * existModuleX + 255 >> 8);
                        byte currentType = (byte)(existModuleW * existModuleX + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;

                        // Destination read as B, G, R, A.
                        transformB = versionCache[currentHandler + 4 * c];
                        transformG = versionCache[currentHandler + 4 * c + 1];
                        transformR = versionCache[currentHandler + 4 * c + 2];
                        transformA = versionCache[currentHandler + 4 * c + 3];

                        // Premultiplied destination, zero for a transparent pixel.
                        byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                        byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                        byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                        byte existingMatrixInvAlpha = (byte)(255 - transformA);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleX);

                        // Two-branch overlay. E.g. opaque colour 100 over opaque destination 50
                        // gives 39, and over 200 gives 188.
                        transformB = (byte)((2 * transformB < transformA) ? (2 * currentFormZ * currentMatrixR + currentFormZ * existingMatrixInvAlpha + currentMatrixR * backgroundMatrixInvAlpha) >> 8 : (currentFormZ * (255 + transformA) + currentMatrixR * (255 + existModuleX) - 2 * currentMatrixR * currentFormZ - transformA * existModuleX + 255) >> 8);
                        transformG = (byte)((2 * transformG < transformA) ? (2 * currentFormW * currentMatrixG + currentFormW * existingMatrixInvAlpha + currentMatrixG * backgroundMatrixInvAlpha) >> 8 : (currentFormW * (255 + transformA) + currentMatrixG * (255 + existModuleX) - 2 * currentMatrixG * currentFormW - transformA * existModuleX + 255) >> 8);
                        transformR = (byte)((2 * transformR < transformA) ? (2 * currentType * currentMatrixB + currentType * existingMatrixInvAlpha + currentMatrixB * backgroundMatrixInvAlpha) >> 8 : (currentType * (255 + transformA) + currentMatrixB * (255 + existModuleX) - 2 * currentMatrixB * currentType - transformA * existModuleX + 255) >> 8);
                        // Union alpha, stored as byte 3.
                        transformA = (byte)(existModuleX + transformA - ((existModuleX * transformA + 255) >> 8));


                        // Written back at the same four offsets.
                        versionCache[currentHandler + 4 * c] = transformB;
                        versionCache[currentHandler + 4 * c + 1] = transformG;
                        versionCache[currentHandler + 4 * c + 2] = transformR;
                        versionCache[currentHandler + 4 * c + 3] = transformA;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Overlay into an opaque three-byte destination from a four-byte source with alpha in the
        /// fourth byte. The source colour is premultiplied before coverage is applied, and the
        /// light branch is written as Sa·Da − 2·(Da − Dc)·(Sa − Sc) plus the inverse-alpha terms.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            // Fixed destination alpha for this alpha-less layout.
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {
                    byte existModuleX = optionsCount[sessionSet + 4 * c];
                    byte existModuleY = optionsCount[sessionSet + 4 * c + 1];
                    byte existModuleZ = optionsCount[sessionSet + 4 * c + 2];
                    byte existModuleW = optionsCount[sessionSet + 4 * c + 3];
                    // Premultiplies source colour by its alpha, e.g. colour 200 at alpha 128 gives
                    // (25600 + 255) >> 8 = 100.
                    existModuleX = (byte)(((existModuleX * existModuleW) + 255) >> 8);
                    existModuleY = (byte)(((existModuleY * existModuleW) + 255) >> 8);
                    existModuleZ = (byte)(((existModuleZ * existModuleW) + 255) >> 8);

                    // Unlike the other overloads, coverage scales all four source bytes, after
                    // the colour bytes have been premultiplied by source alpha.
                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        existModuleW = (byte)(((existModuleW * nodeCache[lastWrapper + c]) + 255) >> 8);
                        existModuleX = (byte)(((existModuleX * nodeCache[lastWrapper + c]) + 255) >> 8);
                        existModuleY = (byte)(((existModuleY * nodeCache[lastWrapper + c]) + 255) >> 8);
                        existModuleZ = (byte)(((existModuleZ * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    // Zero alpha after coverage means the pixel is skipped.
                    if (existModuleW != 0)
                    {
                        byte currentFormW;
                        byte currentType;
                        byte pixelNum;
                        byte transformB;
                        byte transformG;
                        byte transformR;
                        transformB = versionCache[currentHandler + 3 * c];
                        transformG = versionCache[currentHandler + 3 * c + 1];
                        transformR = versionCache[currentHandler + 3 * c + 2];
                        // With Da = 255 the raw destination bytes are already their premultiplied
                        // values, so they serve both as blend operand and as branch-test input.
                        currentFormW = transformB;
                        currentType = transformG;
                        pixelNum = transformR;

                        // existingMatrixInvAlpha is 255 − Da, so always zero here;
                        // backgroundMatrixInvAlpha is 255 − Sa and weights the destination.
                        byte existingMatrixInvAlpha = (byte)(255 - currentFormZ);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleW);

                        // Sa·Da, the first term of the light branch; with Da fixed it is Sa·255.
                        int propertyX = existModuleW * currentFormZ;

                        // Dark branch when 2·Dc < 255, i.e. Dc 127 or less: 2·Sc·Dc + Dc·(1−Sa).
                        // Light branch: Sa·255 − 2·(255 − Dc)·(Sa − Sc) + Dc·(1−Sa), rounded by
                        // +255. Example, opaque source 100 at full coverage: destination 50 gives
                        // 10000 >> 8 = 39, and destination 200 gives (65025 − 17050 + 255) >> 8 =
                        // 188, matching the packed overlay.
                        transformB = (byte)((2 * transformB < currentFormZ) ? (2 * existModuleX * currentFormW + existModuleX * existingMatrixInvAlpha + transformB * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformB) * (existModuleW - existModuleX) + existModuleX * existingMatrixInvAlpha + transformB * backgroundMatrixInvAlpha + 255) >> 8);
                        transformG = (byte)((2 * transformG < currentFormZ) ? (2 * existModuleY * currentType + existModuleY * existingMatrixInvAlpha + transformG * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformG) * (existModuleW - existModuleY) + existModuleY * existingMatrixInvAlpha + transformG * backgroundMatrixInvAlpha + 255) >> 8);
                        transformR = (byte)((2 * transformR < currentFormZ) ? (2 * existModuleZ * pixelNum + existModuleZ * existingMatrixInvAlpha + transformR * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformR) * (existModuleW - existModuleZ) + existModuleZ * existingMatrixInvAlpha + transformR * backgroundMatrixInvAlpha + 255) >> 8);


                        // Only colour is written, so the buffer stays alpha-less.
                        versionCache[currentHandler + 3 * c] = transformB;
                        versionCache[currentHandler + 3 * c + 1] = transformG;
                        versionCache[currentHandler + 3 * c + 2] = transformR;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Packed colour into an opaque three-byte destination. Alpha is in bits 24–31, and bits
        /// 16–23, 8–15 and 0–7 pair with destination bytes 0, 1 and 2.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Unpacked and premultiplied again on every covered pixel, since coverage
                    // overwrites these values.
                    byte existModuleW = (byte)((optionsCount >> 24) & 0xff);
                    byte existModuleX = (byte)((optionsCount >> 16) & 0xff);
                    byte existModuleY = (byte)((optionsCount >> 8) & 0xff);
                    byte existModuleZ = (byte)(optionsCount & 0xff);
                    // Premultiplies each colour channel by the colour's alpha before coverage is
                    // applied.
                    existModuleX = (byte)(((existModuleX * existModuleW) + 255) >> 8);
                    existModuleY = (byte)(((existModuleY * existModuleW) + 255) >> 8);
                    existModuleZ = (byte)(((existModuleZ * existModuleW) + 255) >> 8);

                    // The colour is premultiplied by its own alpha, then all four components are
                    // scaled by coverage.
                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleX = (byte)(((existModuleX * sessionSet[nodeCache + c]) + 255) >> 8);
                        existModuleY = (byte)(((existModuleY * sessionSet[nodeCache + c]) + 255) >> 8);
                        existModuleZ = (byte)(((existModuleZ * sessionSet[nodeCache + c]) + 255) >> 8);
                        existModuleW = (byte)(((existModuleW * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    // Skips pixels whose alpha is zero after premultiplying and coverage.
                    if (existModuleW != 0)
                    {
                        byte currentFormW;
                        byte currentType;
                        byte pixelNum;
                        byte transformB;
                        byte transformG;
                        byte transformR;
                        // Three-byte destination stride.
                        transformB = versionCache[currentHandler + 3 * c];
                        transformG = versionCache[currentHandler + 3 * c + 1];
                        transformR = versionCache[currentHandler + 3 * c + 2];
                        currentFormW = transformB;
                        currentType = transformG;
                        pixelNum = transformR;

                        // Zero, because Da is fixed at 255; only 255 − Sa weights the destination.
                        byte existingMatrixInvAlpha = (byte)(255 - currentFormZ);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleW);

                        // Sa·255, the leading term of the light branch.
                        int propertyX = existModuleW * currentFormZ;

                        // Overlay with the branch picked per destination byte: at Dc 127 or less
                        // the dark form, otherwise the light form.
                        transformB = (byte)((2 * transformB < currentFormZ) ? (2 * existModuleX * currentFormW + existModuleX * existingMatrixInvAlpha + transformB * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformB) * (existModuleW - existModuleX) + existModuleX * existingMatrixInvAlpha + transformB * backgroundMatrixInvAlpha + 255) >> 8);
                        transformG = (byte)((2 * transformG < currentFormZ) ? (2 * existModuleY * currentType + existModuleY * existingMatrixInvAlpha + transformG * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformG) * (existModuleW - existModuleY) + existModuleY * existingMatrixInvAlpha + transformG * backgroundMatrixInvAlpha + 255) >> 8);
                        transformR = (byte)((2 * transformR < currentFormZ) ? (2 * existModuleZ * pixelNum + existModuleZ * existingMatrixInvAlpha + transformR * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - transformR) * (existModuleW - existModuleZ) + existModuleZ * existingMatrixInvAlpha + transformR * backgroundMatrixInvAlpha + 255) >> 8);


                        // Colour only; no alpha byte exists in this layout.
                        versionCache[currentHandler + 3 * c] = transformB;
                        versionCache[currentHandler + 3 * c + 1] = transformG;
                        versionCache[currentHandler + 3 * c + 2] = transformR;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Overlay into an opaque one-byte grey destination from a two-byte source, grey then
        /// alpha, with one coverage byte per pixel.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            // Fixed destination alpha for the single-byte layout.
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {
                    byte existModuleX = optionsCount[sessionSet + 2 * c];
                    byte existModuleY = optionsCount[sessionSet + 2 * c + 1];
                    // Premultiplies grey by its alpha, e.g. grey 200 at alpha 128 gives 100.
                    existModuleX = (byte)(((existModuleX * existModuleY) + 255) >> 8);

                    // Grey is premultiplied by its alpha, then grey and alpha are both scaled by
                    // coverage.
                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        existModuleX = (byte)(((existModuleX * nodeCache[lastWrapper + c]) + 255) >> 8);
                        existModuleY = (byte)(((existModuleY * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    // Zero alpha after coverage leaves the destination byte unchanged.
                    if (existModuleY != 0)
                    {
                        byte currentFormW;
                        byte pixelNum;
                        // Source grey, premultiplied and scaled by coverage, used as the
                        // premultiplied source value.
                        currentFormW = existModuleX;
                        // One-byte stride: pixel c is at currentHandler + c.
                        pixelNum = versionCache[currentHandler + c];

                        // Zero, since Da is 255; the second inverse, 255 − Sa, weights the
                        // destination.
                        byte existingMatrixInvAlpha = (byte)(255 - currentFormZ);
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleY);

                        // Sa·255, the leading light-branch term.
                        int propertyX = existModuleY * currentFormZ;

                        // Grey overlay: dark branch for Dg 127 or less, 2·Sg·Dg + Dg·(1−Sa);
                        // otherwise Sa·255 − 2·(255 − Dg)·(Sa − Sg) + Dg·(1−Sa), rounded by +255.
                        // Example: opaque source grey 200 premultiplies to 200, and over Dg 100
                        // the dark branch gives 40000 >> 8 = 156.
                        pixelNum = (byte)((2 * pixelNum < currentFormZ) ? (2 * currentFormW * pixelNum + currentFormW * existingMatrixInvAlpha + pixelNum * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - pixelNum) * (existModuleY - currentFormW) + currentFormW * existingMatrixInvAlpha + pixelNum * backgroundMatrixInvAlpha + 255) >> 8);


                        // The result replaces the single grey byte.
                        versionCache[currentHandler + c] = pixelNum;

                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Packed grey colour with alpha in bits 8–15 and grey in bits 0–7. Here existModuleX holds
        /// alpha and existModuleY holds grey, the reverse of the buffer overload.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Alpha is read from the second byte and grey from the low byte, once per
                    // covered pixel, because coverage overwrites both.
                    byte existModuleX = (byte)((optionsCount >> 8) & 0xff);
                    byte existModuleY = (byte)(optionsCount & 0xff);
                    // Premultiplies grey by alpha before coverage is applied.
                    existModuleY = (byte)(((existModuleY * existModuleX) + 255) >> 8);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        // Coverage scales both the premultiplied grey and the alpha.
                        existModuleY = (byte)(((existModuleY * sessionSet[nodeCache + c]) + 255) >> 8);
                        existModuleX = (byte)(((existModuleX * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    // Tests alpha, which lives in existModuleX in this overload.
                    if (existModuleX != 0)
                    {
                        byte currentFormW;
                        byte pixelNum;
                        // The premultiplied, coverage-scaled grey is the source operand.
                        currentFormW = existModuleY;
                        pixelNum = versionCache[currentHandler + c];

                        byte existingMatrixInvAlpha = (byte)(255 - currentFormZ);
                        // 255 − Sa weights the destination; the other inverse is zero because Da
                        // is fixed.
                        byte backgroundMatrixInvAlpha = (byte)(255 - existModuleX);

                        // Sa·255, the leading light-branch term.
                        int propertyX = existModuleX * currentFormZ;

                        // Same two-branch grey overlay as the buffer overload, with existModuleX
                        // standing for source alpha.
                        pixelNum = (byte)((2 * pixelNum < currentFormZ) ? (2 * currentFormW * pixelNum + currentFormW * existingMatrixInvAlpha + pixelNum * backgroundMatrixInvAlpha) >> 8 : (propertyX - 2 * (currentFormZ - pixelNum) * (existModuleX - currentFormW) + currentFormW * existingMatrixInvAlpha + pixelNum * backgroundMatrixInvAlpha + 255) >> 8);


                        // The result replaces the destination grey byte in place.
                        versionCache[currentHandler + c] = pixelNum;

                    }
                }

                c++;
            }
        }
    }
}
