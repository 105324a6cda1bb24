/*
 * Blends source pixels into a destination buffer in place with the multiply formula Sc·Dc +
 * Sc·(1−Da) + Dc·(1−Sa), one pixel at a time under an 8-bit coverage mask. ConnectForm has four
 * overloads and ReduceOutline, ShowDomain and JoinImage two each; in every pair one reads a
 * per-pixel source buffer and the other applies one packed colour to every pixel. The overloads
 * differ by pixel layout: packed 32-bit ints with alpha in the top byte, four bytes with alpha
 * last, three opaque colour bytes, one opaque grey byte, or grey plus alpha. Every path scales
 * source alpha by coverage, premultiplies colour and writes back at the offsets it read, skipping
 * pixels whose coverage or resulting alpha is zero.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Has no fields of its own, so each method works only on its arguments and calls do not depend
    /// on one another.
    /// </summary>
    internal class CommandSet : OutlineList
    {
        public CommandSet()
            : base()
        {
        }

        /// <summary>
        /// Blends activeTimer packed ARGB source ints, starting at sessionSet, into packed ARGB
        /// destination ints starting at currentHandler, with one coverage byte per pixel starting
        /// at lastWrapper. All three arrays advance by one element per pixel. A count of zero or
        /// less does nothing, and the caller must keep each offset plus the count inside its array.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            int c = 0;
            while (c < activeTimer)
            {
                // Zero coverage skips the pixel, so the destination keeps its exact previous
                // value.
                if (nodeCache[lastWrapper + c] != 0)
                {
                    // The byte mask after each shift matters: >> on an int sign-extends, so for
                    // alpha 128 or more the upper bits would be ones without it. Alpha sits in the
                    // top byte, followed by the three colour bytes.
                    byte existModuleX = (byte)((optionsCount[sessionSet + c] >> 24) & 0xff);
                    byte existModuleY = (byte)((optionsCount[sessionSet + c] >> 16) & 0xff);
                    byte existModuleZ = (byte)((optionsCount[sessionSet + c] >> 8) & 0xff);
                    byte existModuleW = (byte)(optionsCount[sessionSet + c] & 0xff);

                    // Coverage 255 counts as full and leaves alpha as it is; below that alpha
                    // becomes (alpha·coverage + 255) >> 8, e.g. alpha 200 at coverage 128 gives
                    // (25600 + 255) >> 8 = 100.
                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        existModuleX = (byte)(((existModuleX * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    // An effective alpha of zero means the source contributes nothing, so the
                    // destination is not rewritten.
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

                        // The destination is unpacked in the same alpha-high order as the source,
                        // with the same masking against sign extension.
                        transformA = (byte)(versionCache[currentHandler + c] >> 24 & 0xff);
                        transformB = (byte)(versionCache[currentHandler + c] >> 16 & 0xff);
                        transformG = (byte)(versionCache[currentHandler + c] >> 8 & 0xff);
                        transformR = (byte)(versionCache[currentHandler + c] & 0xff);


                        // A transparent destination is not blended. It takes the source colour
                        // bytes as they were unpacked, before premultiplying, together with the
                        // coverage-scaled alpha.
                        if (transformA != 0)
                        {
                            // Premultiplies the destination colour by destination alpha, so both
                            // operands of the blend are in the same form.
                            byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                            byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                            byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                            // existingMatrixInvAlpha is 255 − Sa and weights the destination;
                            // backgroundMatrixInvAlpha is 255 − Da and weights the source.
                            byte existingMatrixInvAlpha = (byte)(255 - existModuleX);
                            byte backgroundMatrixInvAlpha = (byte)(255 - transformA);

                            // Each product is scaled back by >> 8 with +255 rounding.
                            // Premultiplied values never exceed their alpha, so the sum stays at
                            // or below 255·255 + 255 = 65280 and the shifted result fits a byte.
                            // Example with both pixels opaque, source 128 and destination 200:
                            // (128·200 + 0 + 0 + 255) >> 8 = 100.
                            transformB = (byte)((currentFormZ * currentMatrixR + currentFormZ * backgroundMatrixInvAlpha + currentMatrixR * existingMatrixInvAlpha + 255) >> 8);
                            transformG = (byte)((currentFormW * currentMatrixG + currentFormW * backgroundMatrixInvAlpha + currentMatrixG * existingMatrixInvAlpha + 255) >> 8);
                            transformR = (byte)((currentType * currentMatrixB + currentType * backgroundMatrixInvAlpha + currentMatrixB * existingMatrixInvAlpha + 255) >> 8);

                            // Alpha union Sa + Da − Sa·Da; e.g. 128 and 128 give 128 + 128 − 64 =
                            // 192.
                            transformA = (byte)(existModuleX + transformA - ((existModuleX * transformA + 255) >> 8));
                        }
                        else
                        {
                            transformB = existModuleY;
                            transformG = existModuleZ;
                            transformR = existModuleW;
                            transformA = existModuleX;
                        }

                        // Repacks in alpha-high order. A byte promoted to int and shifted left by
                        // 24 can set the sign bit, which readers undo by masking each byte back
                        // out.
                        versionCache[currentHandler + c] = (transformA << 24) + (transformB << 16) + (transformG << 8) + transformR;
                    }

                }

                c++;
            }
        }

        /// <summary>
        /// Same multiply blend, but the source is one packed ARGB colour (optionsCount) used for
        /// every pixel, with coverage bytes read from sessionSet starting at nodeCache.
        /// </summary>
        internal override void ConnectForm(int[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            int c = 0;
            // Colour channels are unpacked once, before the loop, because the colour is the same
            // for every pixel.
            byte sourceB = (byte)((optionsCount >> 16) & 0xff);
            byte sourceG = (byte)((optionsCount >> 8) & 0xff);
            byte sourceR = (byte)(optionsCount & 0xff);

            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Alpha is unpacked again for every covered pixel because coverage scaling
                    // overwrites it in each iteration.
                    byte existModuleW = (byte)((optionsCount >> 24) & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleW = (byte)(((existModuleW * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleW != 0)
                    {
                        //pre-multily alpha
                        byte currentFormZ = (byte)(sourceB * existModuleW + 255 >> 8);
                        byte currentFormW = (byte)(sourceG * existModuleW + 255 >> 8);
                        byte currentType = (byte)(sourceR * existModuleW + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;
                        // Packed destination unpacked alpha-high, masking each byte after the
                        // shift.
                        transformA = (byte)(versionCache[currentHandler + c] >> 24 & 0xff);
                        transformB = (byte)(versionCache[currentHandler + c] >> 16 & 0xff);
                        transformG = (byte)(versionCache[currentHandler + c] >> 8 & 0xff);
                        transformR = (byte)(versionCache[currentHandler + c] & 0xff);

                        // A transparent destination receives the raw colour channels and the
                        // coverage-scaled alpha instead of a blended value.
                        if (transformA != 0)
                        {
                            byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                            byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                            byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                            byte existingMatrixInvAlpha = (byte)(255 - existModuleW);
                            byte backgroundMatrixInvAlpha = (byte)(255 - transformA);

                            // Multiply per channel, Sc·Dc + Sc·(1−Da) + Dc·(1−Sa), with the same
                            // +255 rounding and the same 65280 ceiling on the sum.
                            transformB = (byte)((currentFormZ * currentMatrixR + currentFormZ * backgroundMatrixInvAlpha + currentMatrixR * existingMatrixInvAlpha + 255) >> 8);
                            transformG = (byte)((currentFormW * currentMatrixG + currentFormW * backgroundMatrixInvAlpha + currentMatrixG * existingMatrixInvAlpha + 255) >> 8);
                            transformR = (byte)((currentType * currentMatrixB + currentType * backgroundMatrixInvAlpha + currentMatrixB * existingMatrixInvAlpha + 255) >> 8);

                            // Alpha union; with a source alpha of 255 the result is always 255
                            // whatever the destination alpha.
                            transformA = (byte)(existModuleW + transformA - ((existModuleW * transformA + 255) >> 8));
                        }
                        else
                        {
                            transformB = sourceB;
                            transformG = sourceG;
                            transformR = sourceR;
                            transformA = existModuleW;
                        }

                        // Alpha-high repack; the masked reads above recover each byte even when
                        // the result is negative as an int.
                        versionCache[currentHandler + c] = (transformA << 24) + (transformB << 16) + (transformG << 8) + transformR;
                    }

                }

                c++;
            }
        }

        /// <summary>
        /// Byte-buffer variant with four bytes per pixel in both buffers, so pixel c starts at
        /// offset + 4·c. Source bytes are read as three colour bytes then alpha, and the
        /// destination as B, G, R, A. The coverage array still holds one byte per pixel, indexed by
        /// lastWrapper + c.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {

                    // Alpha is the fourth source byte here, not the first as in the packed-int
                    // overloads.
                    byte existModuleX = optionsCount[sessionSet + 4 * c];
                    byte existModuleY = optionsCount[sessionSet + 4 * c + 1];
                    byte existModuleZ = optionsCount[sessionSet + 4 * c + 2];
                    byte existModuleW = optionsCount[sessionSet + 4 * c + 3];

                    // Coverage scales only alpha; the colour bytes are scaled through
                    // premultiplication.
                    if (nodeCache[lastWrapper + c] < 255)
                    {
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
                        // Source byte 0 is blended with destination byte 0, and so on, so both
                        // buffers must use the same channel order.
                        transformB = versionCache[currentHandler + 4 * c];
                        transformG = versionCache[currentHandler + 4 * c + 1];
                        transformR = versionCache[currentHandler + 4 * c + 2];
                        transformA = versionCache[currentHandler + 4 * c + 3];

                        // A transparent destination takes the unpremultiplied source bytes and the
                        // coverage-scaled alpha.
                        if (transformA != 0)
                        {
                            byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                            byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                            byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                            byte existingMatrixInvAlpha = (byte)(255 - existModuleW);
                            byte backgroundMatrixInvAlpha = (byte)(255 - transformA);

                            // Multiply blend per channel; e.g. opaque source 128 over opaque
                            // destination 200 gives 100.
                            transformB = (byte)((currentFormZ * currentMatrixR + currentFormZ * backgroundMatrixInvAlpha + currentMatrixR * existingMatrixInvAlpha + 255) >> 8);
                            transformG = (byte)((currentFormW * currentMatrixG + currentFormW * backgroundMatrixInvAlpha + currentMatrixG * existingMatrixInvAlpha + 255) >> 8);
                            transformR = (byte)((currentType * currentMatrixB + currentType * backgroundMatrixInvAlpha + currentMatrixB * existingMatrixInvAlpha + 255) >> 8);

                            // Union of source and destination alpha, written to the fourth byte.
                            transformA = (byte)(existModuleW + transformA - ((existModuleW * transformA + 255) >> 8));
                        }
                        else
                        {
                            transformB = existModuleX;
                            transformG = existModuleY;
                            transformR = existModuleZ;
                            transformA = existModuleW;
                        }

                        // Written back in B, G, R, A order at the same four offsets that were
                        // read.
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
        /// One packed ARGB colour blended into a four-byte-per-pixel destination. The colour's bits
        /// 16–23 pair with destination byte 0, bits 8–15 with byte 1, bits 0–7 with byte 2, and
        /// alpha ends in byte 3.
        /// </summary>
        internal override void ConnectForm(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            int c = 0;
            byte sourceB = (byte)((optionsCount >> 16) & 0xff);
            byte sourceG = (byte)((optionsCount >> 8) & 0xff);
            byte sourceR = (byte)(optionsCount & 0xff);
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Re-read for every pixel because the coverage step below replaces it.
                    byte existModuleW = (byte)((optionsCount >> 24) & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleW = (byte)(((existModuleW * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleW != 0)
                    {
                        //pre-multily alpha
                        byte currentFormX = (byte)(sourceB * existModuleW + 255 >> 8);
                        byte currentFormY = (byte)(sourceG * existModuleW + 255 >> 8);
                        byte currentFormZ = (byte)(sourceR * existModuleW + 255 >> 8);

                        byte transformA;
                        byte transformB;
                        byte transformG;
                        byte transformR;

                        transformB = versionCache[currentHandler + 4 * c];
                        transformG = versionCache[currentHandler + 4 * c + 1];
                        transformR = versionCache[currentHandler + 4 * c + 2];
                        transformA = versionCache[currentHandler + 4 * c + 3];

                        // A transparent destination receives the unpremultiplied colour and the
                        // coverage-scaled alpha.
                        if (transformA != 0)
                        {
                            byte currentMatrixR = (byte)(transformB * transformA + 255 >> 8);
                            byte currentMatrixG = (byte)(transformG * transformA + 255 >> 8);
                            byte currentMatrixB = (byte)(transformR * transformA + 255 >> 8);

                            byte existingMatrixInvAlpha = (byte)(255 - existModuleW);
                            byte backgroundMatrixInvAlpha = (byte)(255 - transformA);

                            // Multiply blend with the premultiplied packed colour as source,
                            // rounded by +255 before the shift.
                            transformB = (byte)((currentFormX * currentMatrixR + currentFormX * backgroundMatrixInvAlpha + currentMatrixR * existingMatrixInvAlpha + 255) >> 8);
                            transformG = (byte)((currentFormY * currentMatrixG + currentFormY * backgroundMatrixInvAlpha + currentMatrixG * existingMatrixInvAlpha + 255) >> 8);
                            transformR = (byte)((currentFormZ * currentMatrixB + currentFormZ * backgroundMatrixInvAlpha + currentMatrixB * existingMatrixInvAlpha + 255) >> 8);

                            // Alpha union, stored as the fourth destination byte.
                            transformA = (byte)(existModuleW + transformA - ((existModuleW * transformA + 255) >> 8));
                        }
                        else
                        {
                            transformB = sourceB;
                            transformG = sourceG;
                            transformR = sourceR;
                            transformA = existModuleW;
                        }


                        // Result stored in the destination's B, G, R, A order.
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
        /// Destination has three bytes per pixel and no alpha, so it is treated as opaque. The
        /// source has four bytes per pixel with alpha in the fourth byte, and coverage has one byte
        /// per pixel.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            // Fixed destination alpha. With it, 255 − Da is zero and the Sc·(1−Da) term drops out
            // of the blend.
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

                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        // Scales source alpha by coverage with +255 rounding before the zero-alpha
                        // test.
                        existModuleW = (byte)(((existModuleW * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    if (existModuleW != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleW + 255 >> 8);
                        byte currentType = (byte)(existModuleY * existModuleW + 255 >> 8);
                        byte pixelNum = (byte)(existModuleZ * existModuleW + 255 >> 8);


                        byte transformB, transformG, transformR;
                        // Three-byte stride: pixel c starts at currentHandler + 3·c.
                        transformB = versionCache[currentHandler + 3 * c];
                        transformG = versionCache[currentHandler + 3 * c + 1];
                        transformR = versionCache[currentHandler + 3 * c + 2];

                        // Da is 255, so these raw bytes already equal their premultiplied values
                        // and need no scaling.
                        byte existingB = transformB;
                        byte existingG = transformG;
                        byte existingR = transformR;

                        // 255 − Sa weights the destination; the second inverse is always zero
                        // here.
                        byte existingMatrixInvAlpha = (byte)(255 - existModuleW);
                        byte backgroundMatrixInvAlpha = (byte)(255 - currentFormZ);

                        // With Da = 255 the blend reduces to Sc·Dc + Dc·(1−Sa). Example: source
                        // 128 at alpha 128 premultiplies to 64; over destination 200 it gives
                        // (12800 + 0 + 200·127 + 255) >> 8 = 150.
                        transformB = (byte)((currentFormW * existingB + currentFormW * backgroundMatrixInvAlpha + existingB * existingMatrixInvAlpha + 255) >> 8);
                        transformG = (byte)((currentType * existingG + currentType * backgroundMatrixInvAlpha + existingG * existingMatrixInvAlpha + 255) >> 8);
                        transformR = (byte)((pixelNum * existingR + pixelNum * backgroundMatrixInvAlpha + existingR * existingMatrixInvAlpha + 255) >> 8);

                        // Only colour is stored, so the buffer keeps no alpha and stays treated as
                        // opaque.
                        versionCache[currentHandler + 3 * c] = transformB;
                        versionCache[currentHandler + 3 * c + 1] = transformG;
                        versionCache[currentHandler + 3 * c + 2] = transformR;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// One packed colour into an opaque three-byte destination. Alpha is in bits 24–31, and
        /// bits 16–23, 8–15 and 0–7 pair with destination bytes 0, 1 and 2.
        /// </summary>
        internal override void ReduceOutline(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // All four components are unpacked per covered pixel; alpha must be fresh each
                    // time because coverage overwrites it.
                    byte existModuleW = (byte)((optionsCount >> 24) & 0xff);
                    byte existModuleX = (byte)((optionsCount >> 16) & 0xff);
                    byte existModuleY = (byte)((optionsCount >> 8) & 0xff);
                    byte existModuleZ = (byte)(optionsCount & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleW = (byte)(((existModuleW * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleW != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleW + 255 >> 8);
                        byte currentType = (byte)(existModuleY * existModuleW + 255 >> 8);
                        byte pixelNum = (byte)(existModuleZ * existModuleW + 255 >> 8);


                        byte transformB, transformG, transformR;
                        // Three-byte destination stride, the same as the buffer-source overload.
                        transformB = versionCache[currentHandler + 3 * c];
                        transformG = versionCache[currentHandler + 3 * c + 1];
                        transformR = versionCache[currentHandler + 3 * c + 2];

                        byte existingB = transformB;
                        byte existingG = transformG;
                        byte existingR = transformR;

                        // Only 255 − Sa matters here, because destination alpha is fixed at 0xff.
                        byte existingMatrixInvAlpha = (byte)(255 - existModuleW);
                        byte backgroundMatrixInvAlpha = (byte)(255 - currentFormZ);

                        // Reduced multiply Sc·Dc + Dc·(1−Sa). A fully opaque white colour leaves
                        // each destination byte unchanged, e.g. 255 over 90 gives (22950 + 255) >>
                        // 8 = 90.
                        transformB = (byte)((currentFormW * existingB + currentFormW * backgroundMatrixInvAlpha + existingB * existingMatrixInvAlpha + 255) >> 8);
                        transformG = (byte)((currentType * existingG + currentType * backgroundMatrixInvAlpha + existingG * existingMatrixInvAlpha + 255) >> 8);
                        transformR = (byte)((pixelNum * existingR + pixelNum * backgroundMatrixInvAlpha + existingR * existingMatrixInvAlpha + 255) >> 8);

                        // Alpha is not stored in this layout.
                        versionCache[currentHandler + 3 * c] = transformB;
                        versionCache[currentHandler + 3 * c + 1] = transformG;
                        versionCache[currentHandler + 3 * c + 2] = transformR;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Single-channel grey destination, one byte per pixel, treated as opaque. The source has
        /// two bytes per pixel, grey then alpha, with one coverage byte per pixel.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            // Fixed destination alpha, making the (1−Da) term zero.
            byte currentFormZ = 0xff;
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {
                    byte existModuleX = optionsCount[sessionSet + 2 * c];
                    byte existModuleY = optionsCount[sessionSet + 2 * c + 1];

                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        // Coverage scales the source alpha byte, not the grey byte.
                        existModuleY = (byte)(((existModuleY * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    if (existModuleY != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleY + 255 >> 8);
                        byte pixelNum;

                        // One-byte stride: pixel c is at currentHandler + c.
                        pixelNum = versionCache[currentHandler + c];

                        // 255 − Sa weights the destination grey.
                        byte existingMatrixInvAlpha = (byte)(255 - existModuleY);
                        byte backgroundMatrixInvAlpha = (byte)(255 - currentFormZ);

                        // Grey multiply with Da = 255: Sg·Dg + Dg·(1−Sa). Example: opaque source
                        // grey 100 premultiplies to (25500 + 255) >> 8 = 100, and over destination
                        // grey 200 the result is (20000 + 255) >> 8 = 79.
                        pixelNum = (byte)((currentFormW * pixelNum + currentFormW * backgroundMatrixInvAlpha + pixelNum * existingMatrixInvAlpha + 255) >> 8);

                        versionCache[currentHandler + c] = pixelNum;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Packed grey source: grey in bits 0–7 and alpha in bits 8–15. Higher bits are never read.
        /// </summary>
        internal override void ShowDomain(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            byte currentFormZ = 0xff;
            int c = 0;
            // The grey is the same for every pixel, so it is unpacked once, outside the loop.
            byte existModuleX = (byte)(optionsCount & 0xff);
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Alpha is re-read each pixel because coverage scaling replaces it.
                    byte existModuleY = (byte)((optionsCount >> 8) & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleY = (byte)(((existModuleY * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleY != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleY + 255 >> 8);
                        byte pixelNum;

                        pixelNum = versionCache[currentHandler + c];

                        byte existingMatrixInvAlpha = (byte)(255 - existModuleY);
                        byte backgroundMatrixInvAlpha = (byte)(255 - currentFormZ);

                        // Grey multiply against an opaque destination, with +255 rounding.
                        pixelNum = (byte)((currentFormW * pixelNum + currentFormW * backgroundMatrixInvAlpha + pixelNum * existingMatrixInvAlpha + 255) >> 8);

                        versionCache[currentHandler + c] = pixelNum;
                    }
                }

                c++;
            }
        }

        /// <summary>
        /// Grey-plus-alpha destination, two bytes per pixel, blended from a grey-plus-alpha source
        /// of the same layout. Unlike ShowDomain, destination alpha is read, used in the blend and
        /// updated.
        /// </summary>
        internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, byte[] optionsCount, int sessionSet, byte[] nodeCache, int lastWrapper)
        {
            int c = 0;
            while (c < activeTimer)
            {
                if (nodeCache[lastWrapper + c] != 0)
                {
                    byte existModuleX = optionsCount[sessionSet + 2 * c];
                    byte existModuleY = optionsCount[sessionSet + 2 * c + 1];

                    if (nodeCache[lastWrapper + c] < 255)
                    {
                        existModuleY = (byte)(((existModuleY * nodeCache[lastWrapper + c]) + 255) >> 8);
                    }

                    if (existModuleY != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleY + 255 >> 8);
                        byte pixelNum;
                        byte seenAlpha;
                        // Pixel c occupies bytes 2·c (grey) and 2·c + 1 (alpha).
                        pixelNum = versionCache[currentHandler + 2 * c];
                        seenAlpha = versionCache[currentHandler + 2 * c + 1];

                        byte existingMatrixInvAlpha = (byte)(255 - existModuleY);
                        // Destination alpha comes from the pixel, so a partly transparent
                        // destination lets more of the source through via the Sg·(1−Da) term.
                        byte backgroundMatrixInvAlpha = (byte)(255 - seenAlpha);

                        // The destination grey enters the blend as stored, without premultiplying
                        // by its alpha, and there is no separate case for a transparent
                        // destination.
                        pixelNum = (byte)((currentFormW * pixelNum + currentFormW * backgroundMatrixInvAlpha + pixelNum * existingMatrixInvAlpha + 255) >> 8);
                        // Alpha union; e.g. source alpha 100 over destination alpha 0 gives 100 +
                        // 0 − ((0 + 255) >> 8) = 100.
                        seenAlpha = (byte)(existModuleY + seenAlpha - ((existModuleY * seenAlpha + 255) >> 8));

                        // Grey and alpha are both written back, keeping the two-byte layout.
                        versionCache[currentHandler + 2 * c] = pixelNum;
                        versionCache[currentHandler + 2 * c + 1] = seenAlpha;

                    }
                }

                c++;
            }
        }

        /// <summary>
        /// One packed grey colour into a grey-plus-alpha destination: grey in bits 0–7, alpha in
        /// bits 8–15.
        /// </summary>
        internal override void JoinImage(byte[] versionCache, int currentHandler, int activeTimer, int optionsCount, byte[] sessionSet, int nodeCache)
        {
            int c = 0;
            // The grey is unpacked once, before the loop.
            byte existModuleX = (byte)(optionsCount & 0xff);
            while (c < activeTimer)
            {
                if (sessionSet[nodeCache + c] != 0)
                {
                    // Alpha is re-read per covered pixel since coverage scaling overwrites it.
                    byte existModuleY = (byte)((optionsCount >> 8) & 0xff);

                    if (sessionSet[nodeCache + c] < 255)
                    {
                        existModuleY = (byte)(((existModuleY * sessionSet[nodeCache + c]) + 255) >> 8);
                    }

                    if (existModuleY != 0)
                    {
                        //pre-multily alpha
                        byte currentFormW = (byte)(existModuleX * existModuleY + 255 >> 8);
                        byte pixelNum;
                        byte seenAlpha;
                        // Two-byte destination stride, grey then alpha.
                        pixelNum = versionCache[currentHandler + 2 * c];
                        seenAlpha = versionCache[currentHandler + 2 * c + 1];

                        byte existingMatrixInvAlpha = (byte)(255 - existModuleY);
                        // Taken from the destination pixel rather than fixed, because this layout
                        // carries alpha.
                        byte backgroundMatrixInvAlpha = (byte)(255 - seenAlpha);

                        // Multiply with the destination's own alpha; the destination grey is used
                        // as stored.
                        pixelNum = (byte)((currentFormW * pixelNum + currentFormW * backgroundMatrixInvAlpha + pixelNum * existingMatrixInvAlpha + 255) >> 8);
                        // Alpha union, stored in the second byte of the pixel.
                        seenAlpha = (byte)(existModuleY + seenAlpha - ((existModuleY * seenAlpha + 255) >> 8));

                        versionCache[currentHandler + 2 * c] = pixelNum;
                        versionCache[currentHandler + 2 * c + 1] = seenAlpha;

                    }
                }

                c++;
            }
        }
    }
}
