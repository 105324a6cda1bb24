/*
 * Blends a run of incoming pixels into a buffer in place under a per-pixel coverage mask, using a
 * formula that brightens each buffer channel by dividing it by how far the incoming channel falls
 * short of its alpha. The overloads differ by buffer layout (packed ARGB ints, four-byte RGBA,
 * three-byte RGB taken as opaque, one-byte grey) and by incoming source (a parallel array, or one
 * packed constant). Each method walks manager pixels and skips any with zero coverage. It scales
 * the incoming alpha by coverage below 255, skips zero alpha, and otherwise overwrites the buffer
 * pixel; no state survives between calls.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Supplies all eight pixel-run overrides with one shared per-pixel recipe; only pixel layout
    /// and addressing change between them, so a change to the formula has to be repeated in each.
    /// </summary>
    internal class AddinSet : NodeDesigner
    {
        public AddinSet()
        {
        }

        /// <summary>
        /// Packed-int case: activeCategory holds ARGB buffer pixels from nextLine, idToken holds
        /// one ARGB incoming pixel each from userDataToken, and lastReason holds one coverage byte
        /// each from captionMap; a manager of zero or less writes nothing.
        /// </summary>
        internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            // Despite their names, the dst bytes carry the incoming colour and the src bytes carry
            // the buffer pixel, which is read and then overwritten.
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                // Zero coverage leaves the buffer pixel as it was without even reading the
                // incoming pixel.
                if (lastReason[captionMap + i] != 0)
                {
                    // Alpha sits in the top byte of the packed int, then red, green and blue;
                    // masking with 0xFF after the shift also drops the sign bits that >> copies in
                    // from a negative int.
                    dstA = (byte)((idToken[userDataToken + i] >> 24) & 0xFF);
                    dstR = (byte)((idToken[userDataToken + i] >> 16) & 0xFF);
                    dstG = (byte)((idToken[userDataToken + i] >> 8) & 0xFF);
                    dstB = (byte)((idToken[userDataToken + i]) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        // Only alpha takes the coverage here, and the colour channels keep full
                        // strength. For example, alpha 200 under coverage 128 gives (25600 + 255)
                        // >> 8 = 100. Coverage 255 is skipped because the formula would return
                        // alpha unchanged anyway.
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    // Zero alpha means the incoming pixel adds nothing, and this test also keeps
                    // the divisions by dstA further down from dividing by zero.
                    if (dstA != 0)
                    {
                        srcA = (byte)((activeCategory[nextLine + i] >> 24) & 0xFF);
                        srcR = (byte)((activeCategory[nextLine + i] >> 16) & 0xFF);
                        srcG = (byte)((activeCategory[nextLine + i] >> 8) & 0xFF);
                        srcB = (byte)((activeCategory[nextLine + i]) & 0xFF);

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        // These weights give the share of each colour that shows through where the
                        // other one is transparent.
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        // Products of two bytes are at most 255 * 255 = 65025, so these and the
                        // sums built from them fit easily in int.
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        // When incoming*srcA + buffer*dstA reaches dstA*srcA, the channel
                        // saturates to the alpha product plus both uncovered parts. Otherwise the
                        // buffer term is divided by 255 minus the incoming channel's 256-scaled
                        // ratio to dstA. Example, both alphas 255, incoming 128 over buffer 100:
                        // 32640 + 25500 = 58140 is below 65025, so 25500 / (255 - 32768 / 255) =
                        // 25500 / 127 = 200. The uncovered parts add (0 + 0 + 255) >> 8 = 0,
                        // giving 200.
                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        // The second branch only runs when srcA is above zero and dstG is below
                        // dstA, so (dstG << 8) / dstA is at most 254 and the divisor never drops
                        // below 1.
                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        // Blue repeats the same test. Example of the first branch with both alphas
                        // 255: incoming 200 over buffer 100 gives 51000 + 25500 = 76500, which
                        // reaches 65025, so the result is (65025 + 255) >> 8 = 255.
                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        // Result alpha is the union of both alphas: 128 with 128 gives 128 + 128 -
                        // ((16384 + 255) >> 8) = 192.
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        // The four bytes occupy separate bit ranges, so adding the shifted parts
                        // builds the same int that OR-ing them would.
                        activeCategory[nextLine + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour case on the ARGB buffer: idToken is one packed ARGB colour for every
        /// pixel, userDataToken is now the coverage array and lastReason its start index, so the
        /// parameter roles shift from the overload above.
        /// </summary>
        internal override void JoinTemplate(int[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // The constant is unpacked on every pixel because the coverage step below
                    // overwrites dstA, and the next pixel needs the constant's own alpha again.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        // Colour channels keep full strength while alpha shrinks, so a partly
                        // covered pixel pits the full incoming colour against a smaller alpha.
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    // A constant whose alpha is zero fails this test for every pixel, so the call
                    // then leaves the buffer unchanged.
                    if (dstA != 0)
                    {
                        srcA = (byte)((activeCategory[nextLine + i] >> 24) & 0xFF);
                        srcR = (byte)((activeCategory[nextLine + i] >> 16) & 0xFF);
                        srcG = (byte)((activeCategory[nextLine + i] >> 8) & 0xFF);
                        srcB = (byte)((activeCategory[nextLine + i]) & 0xFF);

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        // Same saturate-or-divide choice per channel as the array overload; only
                        // where dstR comes from differs.
                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        // Union of the coverage-scaled constant alpha and the buffer alpha; an
                        // opaque buffer pixel stays at 255 whatever dstA is.
                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        // Written back at the index it was read from, so the buffer is updated in
                        // place.
                        activeCategory[nextLine + i] = (srcA << 24) + (srcR << 16) + (srcG << 8) + srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte RGBA byte buffer: pixel i starts at nextLine + 4*i in activeCategory and at
        /// userDataToken + 4*i in idToken, while coverage still advances one byte per pixel from
        /// captionMap.
        /// </summary>
        internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    // Channels are stored R, G, B, A here, unlike the packed ints, whose top byte
                    // is alpha.
                    dstR = (byte)(idToken[userDataToken + 4 * i + 0]);
                    dstG = (byte)(idToken[userDataToken + 4 * i + 1]);
                    dstB = (byte)(idToken[userDataToken + 4 * i + 2]);
                    dstA = (byte)(idToken[userDataToken + 4 * i + 3]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        // The buffer pixel uses the same R, G, B, A byte order as the incoming
                        // array.
                        srcR = activeCategory[nextLine + 4 * i + 0];
                        srcG = activeCategory[nextLine + 4 * i + 1];
                        srcB = activeCategory[nextLine + 4 * i + 2];
                        srcA = activeCategory[nextLine + 4 * i + 3];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        // Per-channel choice as in the packed case; the arithmetic works on bytes
                        // already split out, so only reading and writing change.
                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        // Each byte goes back to the offset it came from, with the combined alpha
                        // in the fourth byte.
                        activeCategory[nextLine + 4 * i + 0] = srcR;
                        activeCategory[nextLine + 4 * i + 1] = srcG;
                        activeCategory[nextLine + 4 * i + 2] = srcB;
                        activeCategory[nextLine + 4 * i + 3] = srcA;
                    }
                }
            }
        }

        /// <summary>
        /// Constant colour over a four-byte RGBA buffer: idToken is packed ARGB with alpha in its
        /// top byte, while the buffer keeps alpha in the fourth byte of each pixel.
        /// </summary>
        internal override void JoinTemplate(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA, srcR, srcG, srcB, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // Unpacked per pixel since the coverage step replaces dstA.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 4 * i + 0];
                        srcG = activeCategory[nextLine + 4 * i + 1];
                        srcB = activeCategory[nextLine + 4 * i + 2];
                        srcA = activeCategory[nextLine + 4 * i + 3];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        srcA = (byte)(dstA + srcA - ((dstA * srcA + 255) >> 8));

                        activeCategory[nextLine + 4 * i + 0] = srcR;
                        activeCategory[nextLine + 4 * i + 1] = srcG;
                        activeCategory[nextLine + 4 * i + 2] = srcB;
                        activeCategory[nextLine + 4 * i + 3] = srcA;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte RGB buffer blended with a four-byte RGBA incoming array: the buffer advances
        /// 3 bytes per pixel from nextLine, idToken 4 bytes per pixel from userDataToken.
        /// </summary>
        internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            // srcA is fixed at 255 for the whole call because the RGB buffer has no alpha byte, so
            // every buffer pixel counts as opaque.
            byte srcR, srcG, srcB, srcA = 255, dstR, dstG, dstB, dstA;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    dstR = (byte)(idToken[userDataToken + 4 * i + 0]);
                    dstG = (byte)(idToken[userDataToken + 4 * i + 1]);
                    dstB = (byte)(idToken[userDataToken + 4 * i + 2]);
                    dstA = (byte)(idToken[userDataToken + 4 * i + 3]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 3 * i + 0];
                        srcG = activeCategory[nextLine + 3 * i + 1];
                        srcB = activeCategory[nextLine + 3 * i + 2];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        // With srcA at 255, invSrcA is 0, so the incoming colour's uncovered term
                        // drops out and only invDstA lets the buffer show through.
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        // Example with coverage bringing dstA to 128, incoming red 64 over buffer
                        // 100: 16320 + 12800 = 29120 is below 32640, so the quotient is 12800 /
                        // (255 - 128) = 100. Adding (0 + 12700 + 255) >> 8 = 50 gives 150.
                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        // Only RGB is written; with no alpha byte to store, the union alpha is not
                        // computed at all.
                        activeCategory[nextLine + 3 * i + 0] = srcR;
                        activeCategory[nextLine + 3 * i + 1] = srcG;
                        activeCategory[nextLine + 3 * i + 2] = srcB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant ARGB colour over a three-byte RGB buffer; userDataToken holds coverage from
        /// index lastReason.
        /// </summary>
        internal override void DisconnectProject(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            // As above, srcA stays 255 for the whole call since the buffer pixel has no alpha.
            byte srcR, srcG, srcB, srcA = 255, dstA, dstR, dstG, dstB;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    // The constant's alpha still matters even though the buffer has none, since it
                    // sets how much of the buffer shows through.
                    dstA = (byte)((idToken >> 24) & 0xFF);
                    dstR = (byte)((idToken >> 16) & 0xFF);
                    dstG = (byte)((idToken >> 8) & 0xFF);
                    dstB = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        srcR = activeCategory[nextLine + 3 * i + 0];
                        srcG = activeCategory[nextLine + 3 * i + 1];
                        srcB = activeCategory[nextLine + 3 * i + 2];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcRdstA = srcR * dstA;
                        int srcGdstA = srcG * dstA;
                        int srcBdstA = srcB * dstA;
                        int dstRsrcA = dstR * srcA;
                        int dstGsrcA = dstG * srcA;
                        int dstBsrcA = dstB * srcA;
                        int dstAsrcA = dstA * srcA;

                        srcR = (byte)(dstRsrcA + srcRdstA >= dstAsrcA ?
                             (dstAsrcA + dstR * invSrcA + srcR * invDstA + 255) >> 8 :
                             srcRdstA / (255 - ((dstR << 8) / dstA)) + ((dstR * invSrcA + srcR * invDstA + 255) >> 8));

                        srcG = (byte)(dstGsrcA + srcGdstA >= dstAsrcA ?
                             (dstAsrcA + dstG * invSrcA + srcG * invDstA + 255) >> 8 :
                             srcGdstA / (255 - ((dstG << 8) / dstA)) + ((dstG * invSrcA + srcG * invDstA + 255) >> 8));

                        srcB = (byte)(dstBsrcA + srcBdstA >= dstAsrcA ?
                             (dstAsrcA + dstB * invSrcA + srcB * invDstA + 255) >> 8 :
                             srcBdstA / (255 - ((dstB << 8) / dstA)) + ((dstB * invSrcA + srcB * invDstA + 255) >> 8));

                        // Three bytes per pixel, so pixel i sits at nextLine + 3*i.
                        activeCategory[nextLine + 3 * i + 0] = srcR;
                        activeCategory[nextLine + 3 * i + 1] = srcG;
                        activeCategory[nextLine + 3 * i + 2] = srcB;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte grey buffer from nextLine, blended with an incoming array of two bytes per
        /// pixel (value, then alpha) from userDataToken; coverage advances one byte per pixel from
        /// captionMap.
        /// </summary>
        internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, byte[] idToken, int userDataToken, byte[] lastReason, int captionMap)
        {
            int i;
            // srcA = 255 treats every grey buffer pixel as opaque.
            byte srcA = 255, dstV, dstA;

            for (i = 0; i < manager; i++)
            {
                if (lastReason[captionMap + i] != 0)
                {
                    // Value first, alpha second within each two-byte pair.
                    dstV = (byte)(idToken[userDataToken + 2 * i]);
                    dstA = (byte)(idToken[userDataToken + 2 * i + 1]);

                    /// Blend pixel based on the const mask alpha
                    if (lastReason[captionMap + i] < 255)
                    {
                        // As in the colour overloads, only alpha takes the coverage; the grey
                        // value stays at full strength.
                        dstA = (byte)((dstA * lastReason[captionMap + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        byte srcV = activeCategory[nextLine + i];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcVdstA = srcV * dstA;
                        int dstVsrcA = dstV * srcA;
                        int dstAsrcA = dstA * srcA;

                        // Single-channel form of the same choice. Example, coverage 255, incoming
                        // value 128 at alpha 255 over buffer 100: 32640 + 25500 falls short of
                        // 65025, so 25500 / (255 - 128) = 200 is written.
                        srcV = (byte)(dstVsrcA + srcVdstA >= dstAsrcA ?
                             (dstAsrcA + dstV * invSrcA + srcV * invDstA + 255) >> 8 :
                             srcVdstA / (255 - ((dstV << 8) / dstA)) + ((dstV * invSrcA + srcV * invDstA + 255) >> 8));

                        // Only the value byte is stored, since the buffer holds no alpha.
                        activeCategory[nextLine + i] = srcV;
                    }
                }
            }
        }

        /// <summary>
        /// Constant grey: idToken carries alpha in bits 8 to 15 and the value in bits 0 to 7, not
        /// the ARGB layout of the colour overloads; coverage comes from userDataToken starting at
        /// lastReason.
        /// </summary>
        internal override void LoadDrive(byte[] activeCategory, int nextLine, int manager, int idToken, byte[] userDataToken, int lastReason)
        {
            int i;
            byte srcA = 255, dstV, dstA;

            for (i = 0; i < manager; i++)
            {
                if (userDataToken[lastReason + i] != 0)
                {
                    dstA = (byte)((idToken >> 8) & 0xFF);
                    dstV = (byte)((idToken) & 0xFF);

                    /// Blend pixel based on the const mask alpha
                    if (userDataToken[lastReason + i] < 255)
                    {
                        dstA = (byte)((dstA * userDataToken[lastReason + i] + 255) >> 8);
                    }

                    if (dstA != 0)
                    {
                        byte srcV = activeCategory[nextLine + i];

                        /// Premultiplied alpha formula
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);

                        /// Color dodge formula for each channel
                        int srcVdstA = srcV * dstA;
                        int dstVsrcA = dstV * srcA;
                        int dstAsrcA = dstA * srcA;

                        // As in the array overload; with buffer alpha fixed at 255 the first
                        // branch yields (dstA*255 + srcV*invDstA + 255) >> 8.
                        srcV = (byte)(dstVsrcA + srcVdstA >= dstAsrcA ?
                             (dstAsrcA + dstV * invSrcA + srcV * invDstA + 255) >> 8 :
                             srcVdstA / (255 - ((dstV << 8) / dstA)) + ((dstV * invSrcA + srcV * invDstA + 255) >> 8));

                        activeCategory[nextLine + i] = srcV;
                    }
                }
            }
        }
    }
}
