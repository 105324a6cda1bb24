/*
 * Blends a source onto a destination pixel span with an overlay-style mix under a per-pixel mask
 * byte, one pixel per loop step. CopyBookmark works on packed ARGB ints or four-byte R, G, B, A
 * pixels and also blends alpha. ResolveView writes three-byte R, G, B pixels treated as opaque,
 * and DisposePane writes one-byte grey pixels from a grey-plus-alpha source. Each layout has one
 * overload reading a source row beside the destination and one taking a single packed colour for
 * the whole span. A mask byte of 0 leaves the pixel as it was, 255 uses the source alpha
 * unchanged, and values between scale it down; products of two bytes return to byte range as (x *
 * y + 255) >> 8, and the class keeps no fields, so calls share no state.
 */
namespace SeldaZo
{
    /// <summary>
    /// Overrides the LineSerializer blend entry points; every method writes into its first array in
    /// place and returns nothing.
    /// </summary>
    internal class ClientDesigner : LineSerializer
    {
        public ClientDesigner() { }

        /// <summary>
        /// Row overload for packed ARGB ints: pixel i of the destination is
        /// windowToken[childAddress + i], of the source lockCollection[versionAvailable + i], and
        /// its mask byte lockHeader[pathCount + i], so all three spans need at least nodeList
        /// entries past their offsets.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            // A, R, G, B hold the destination pixel; A2, R2, G2, B2 first hold the source and are
            // later reused for the premultiplied destination; R3, G3, B3 hold the premultiplied
            // source.
            byte A, R, G, B, A2, R2, G2, B2, R3, G3, B3;
            for (int i = 0; i < nodeList; i++)
            {
                // A zero mask byte skips the pixel, leaving the destination word exactly as it
                // was.
                if (lockHeader[pathCount + i] != 0)
                {
                    A2 = (byte)((lockCollection[versionAvailable + i] >> 24) & 0xFF);
                    R2 = (byte)((lockCollection[versionAvailable + i] >> 16) & 0xFF);
                    G2 = (byte)((lockCollection[versionAvailable + i] >> 8) & 0xFF);
                    B2 = (byte)((lockCollection[versionAvailable + i] >> 0) & 0xFF);

                    // Skipping at 255 loses nothing, since (A2 * 255 + 255) >> 8 returns A2
                    // unchanged for every byte value.
                    if (lockHeader[pathCount + i] < 255)
                    {
                        // Only alpha is scaled by the mask; the source colour is premultiplied by
                        // this reduced alpha next. Example: A2 = 200 with mask 128 gives (25600 +
                        // 255) >> 8 = 100.
                        A2 = (byte)((A2 * lockHeader[pathCount + i] + 255) >> 8);
                    }

                    // The +255 rounding keeps any nonzero product at 1 or more, so A2 is 0 here
                    // only when the source alpha was 0, and then the pixel is left alone.
                    if (A2 != 0)
                    {
                        // R3, G3 and B3 must be taken before R2, G2 and B2 are overwritten with
                        // the destination below.
                        R3 = (byte)((R2 * A2 + 255) >> 8);
                        G3 = (byte)((G2 * A2 + 255) >> 8);
                        B3 = (byte)((B2 * A2 + 255) >> 8);

                        A = (byte)((windowToken[childAddress + i] >> 24) & 0xFF);
                        R = (byte)((windowToken[childAddress + i] >> 16) & 0xFF);
                        G = (byte)((windowToken[childAddress + i] >> 8) & 0xFF);
                        B = (byte)((windowToken[childAddress + i] >> 0) & 0xFF);

                        // From here R2, G2 and B2 hold the destination colour premultiplied by the
                        // destination alpha A.
                        R2 = (byte)((R * A + 255) >> 8);
                        G2 = (byte)((G * A + 255) >> 8);
                        B2 = (byte)((B * A + 255) >> 8);
                        // invAlpha1 weights the source where the destination is transparent, and
                        // invAlpha2 weights the destination where the source is transparent.
                        byte invAlpha1 = (byte)(255 - A);
                        byte invAlpha2 = (byte)(255 - A2);

                        // The branch is chosen by comparing twice the destination channel as read
                        // with the destination alpha: below it the sum is 2*src*dst plus the two
                        // uncovered parts, otherwise src*(255+A) + dst*(255+A2) - 2*src*dst - A*A2
                        // with +255 rounding; the whole chosen sum is shifted right by 8.
                        R = (byte)(((2 * R < A) ? 2 * R3 * R2 + R3 * invAlpha1 + R2 * invAlpha2 : (R3 * (255 + A) + R2 * (255 + A2) - 2 * R2 * R3 - A * A2 + 255)) >> 8);
                        G = (byte)(((2 * G < A) ? 2 * G3 * G2 + G3 * invAlpha1 + G2 * invAlpha2 : (G3 * (255 + A) + G2 * (255 + A2) - 2 * G2 * G3 - A * A2 + 255)) >> 8);
                        B = (byte)(((2 * B < A) ? 2 * B3 * B2 + B3 * invAlpha1 + B2 * invAlpha2 : (B3 * (255 + A) + B2 * (255 + A2) - 2 * B2 * B3 - A * A2 + 255)) >> 8);
                        // Alpha combines as A2 + A - A2*A. Example: A2 = 128 and A = 128 give 128
                        // + 128 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        A = (byte)(A2 + A - ((A2 * A + 255) >> 8));

                        // Alpha goes to bits 24 to 31, so an alpha of 128 or more yields a
                        // negative int; the array keeps the bit pattern.
                        windowToken[childAddress + i] = (A << 24) + (R << 16) + (G << 8) + B;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the overload above: lockCollection is one packed ARGB value used
        /// for every pixel and the mask is versionAvailable[lockHeader + i]; the blending steps are
        /// the same.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            byte A, R, G, B, A2, R2, G2, B2, R3, G3, B3;
            for (int i = 0; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    // The colour is unpacked again on every pixel because A2 is scaled by the mask
                    // and R2, G2, B2 are reused for the destination within the same step.
                    A2 = (byte)((lockCollection >> 24) & 0xFF);
                    R2 = (byte)((lockCollection >> 16) & 0xFF);
                    G2 = (byte)((lockCollection >> 8) & 0xFF);
                    B2 = (byte)((lockCollection >> 0) & 0xFF);

                    if (versionAvailable[lockHeader + i] < 255)
                    {
                        A2 = (byte)((A2 * versionAvailable[lockHeader + i] + 255) >> 8);
                    }

                    if (A2 != 0)
                    {
                        R3 = (byte)((R2 * A2 + 255) >> 8);
                        G3 = (byte)((G2 * A2 + 255) >> 8);
                        B3 = (byte)((B2 * A2 + 255) >> 8);

                        A = (byte)((windowToken[childAddress + i] >> 24) & 0xFF);
                        R = (byte)((windowToken[childAddress + i] >> 16) & 0xFF);
                        G = (byte)((windowToken[childAddress + i] >> 8) & 0xFF);
                        B = (byte)((windowToken[childAddress + i] >> 0) & 0xFF);

                        R2 = (byte)((R * A + 255) >> 8);
                        G2 = (byte)((G * A + 255) >> 8);
                        B2 = (byte)((B * A + 255) >> 8);
                        byte invAlpha1 = (byte)(255 - A);
                        byte invAlpha2 = (byte)(255 - A2);

                        R = (byte)(((2 * R < A) ? 2 * R3 * R2 + R3 * invAlpha1 + R2 * invAlpha2 : (R3 * (255 + A) + R2 * (255 + A2) - 2 * R2 * R3 - A * A2 + 255)) >> 8);
                        G = (byte)(((2 * G < A) ? 2 * G3 * G2 + G3 * invAlpha1 + G2 * invAlpha2 : (G3 * (255 + A) + G2 * (255 + A2) - 2 * G2 * G3 - A * A2 + 255)) >> 8);
                        B = (byte)(((2 * B < A) ? 2 * B3 * B2 + B3 * invAlpha1 + B2 * invAlpha2 : (B3 * (255 + A) + B2 * (255 + A2) - 2 * B2 * B3 - A * A2 + 255)) >> 8);
                        A = (byte)(A2 + A - ((A2 * A + 255) >> 8));

                        windowToken[childAddress + i] = (A << 24) + (R << 16) + (G << 8) + B;
                    }
                }
            }
        }

        /// <summary>
        /// Row overload for four-byte pixels: pixel i starts at childAddress + i * 4 in the
        /// destination and versionAvailable + i * 4 in the source, while the mask still advances
        /// one byte per pixel from pathCount.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            byte A, R, G, B, A2, R2, G2, B2, R3, G3, B3;
            for (int i = 0; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    // Byte order here is R, G, B, A, unlike the packed int overloads where alpha
                    // is the high byte.
                    R2 = lockCollection[versionAvailable + i * 4];
                    G2 = lockCollection[versionAvailable + i * 4 + 1];
                    B2 = lockCollection[versionAvailable + i * 4 + 2];
                    A2 = lockCollection[versionAvailable + i * 4 + 3];

                    if (lockHeader[pathCount + i] < 255)
                    {
                        A2 = (byte)((A2 * lockHeader[pathCount + i] + 255) >> 8);
                    }

                    if (A2 != 0)
                    {
                        R3 = (byte)((R2 * A2 + 255) >> 8);
                        G3 = (byte)((G2 * A2 + 255) >> 8);
                        B3 = (byte)((B2 * A2 + 255) >> 8);

                        R = windowToken[childAddress + i * 4];
                        G = windowToken[childAddress + i * 4 + 1];
                        B = windowToken[childAddress + i * 4 + 2];
                        A = windowToken[childAddress + i * 4 + 3];

                        R2 = (byte)((R * A + 255) >> 8);
                        G2 = (byte)((G * A + 255) >> 8);
                        B2 = (byte)((B * A + 255) >> 8);
                        byte invAlpha1 = (byte)(255 - A);
                        byte invAlpha2 = (byte)(255 - A2);

                        R = (byte)(((2 * R < A) ? 2 * R3 * R2 + R3 * invAlpha1 + R2 * invAlpha2 : (R3 * (255 + A) + R2 * (255 + A2) - 2 * R2 * R3 - A * A2 + 255)) >> 8);
                        G = (byte)(((2 * G < A) ? 2 * G3 * G2 + G3 * invAlpha1 + G2 * invAlpha2 : (G3 * (255 + A) + G2 * (255 + A2) - 2 * G2 * G3 - A * A2 + 255)) >> 8);
                        B = (byte)(((2 * B < A) ? 2 * B3 * B2 + B3 * invAlpha1 + B2 * invAlpha2 : (B3 * (255 + A) + B2 * (255 + A2) - 2 * B2 * B3 - A * A2 + 255)) >> 8);
                        A = (byte)(A2 + A - ((A2 * A + 255) >> 8));

                        // Results go back in the same R, G, B, A order and at the same offsets
                        // they were read from.
                        windowToken[childAddress + i * 4] = R;
                        windowToken[childAddress + i * 4 + 1] = G;
                        windowToken[childAddress + i * 4 + 2] = B;
                        windowToken[childAddress + i * 4 + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form for four-byte pixels: the packed ARGB int is split by shifts, while
        /// the destination stays in R, G, B, A byte order.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            byte A, R, G, B, A2, R2, G2, B2, R3, G3, B3;
            for (int i = 0; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    A2 = (byte)((lockCollection >> 24) & 0xFF);
                    R2 = (byte)((lockCollection >> 16) & 0xFF);
                    G2 = (byte)((lockCollection >> 8) & 0xFF);
                    B2 = (byte)((lockCollection >> 0) & 0xFF);

                    if (versionAvailable[lockHeader + i] < 255)
                    {
                        A2 = (byte)((A2 * versionAvailable[lockHeader + i] + 255) >> 8);
                    }

                    if (A2 != 0)
                    {
                        R3 = (byte)((R2 * A2 + 255) >> 8);
                        G3 = (byte)((G2 * A2 + 255) >> 8);
                        B3 = (byte)((B2 * A2 + 255) >> 8);

                        R = windowToken[childAddress + i * 4];
                        G = windowToken[childAddress + i * 4 + 1];
                        B = windowToken[childAddress + i * 4 + 2];
                        A = windowToken[childAddress + i * 4 + 3];

                        R2 = (byte)((R * A + 255) >> 8);
                        G2 = (byte)((G * A + 255) >> 8);
                        B2 = (byte)((B * A + 255) >> 8);
                        byte invAlpha1 = (byte)(255 - A);
                        byte invAlpha2 = (byte)(255 - A2);

                        R = (byte)(((2 * R < A) ? 2 * R3 * R2 + R3 * invAlpha1 + R2 * invAlpha2 : (R3 * (255 + A) + R2 * (255 + A2) - 2 * R2 * R3 - A * A2 + 255)) >> 8);
                        G = (byte)(((2 * G < A) ? 2 * G3 * G2 + G3 * invAlpha1 + G2 * invAlpha2 : (G3 * (255 + A) + G2 * (255 + A2) - 2 * G2 * G3 - A * A2 + 255)) >> 8);
                        B = (byte)(((2 * B < A) ? 2 * B3 * B2 + B3 * invAlpha1 + B2 * invAlpha2 : (B3 * (255 + A) + B2 * (255 + A2) - 2 * B2 * B3 - A * A2 + 255)) >> 8);
                        A = (byte)(A2 + A - ((A2 * A + 255) >> 8));

                        windowToken[childAddress + i * 4] = R;
                        windowToken[childAddress + i * 4 + 1] = G;
                        windowToken[childAddress + i * 4 + 2] = B;
                        windowToken[childAddress + i * 4 + 3] = A;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte R, G, B, A source row onto a three-byte R, G, B destination with no
        /// alpha of its own, so destination pixel i starts at childAddress + i * 3 while the source
        /// uses a stride of 4.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            // The destination is taken as fully opaque: newA = 255 makes invAlpha1 zero, so the
            // source-only terms drop out, and no alpha is written back.
            byte newA = 255;
            byte R, G, B, A2, R2, G2, B2;
            for (int i = 0; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    R2 = lockCollection[versionAvailable + i * 4];
                    G2 = lockCollection[versionAvailable + i * 4 + 1];
                    B2 = lockCollection[versionAvailable + i * 4 + 2];
                    A2 = lockCollection[versionAvailable + i * 4 + 3];
                    // Premultiplied source colour. Example: R2 = 200 with A2 = 128 gives (25600 +
                    // 255) >> 8 = 100.
                    R2 = (byte)((R2 * A2 + 255) >> 8);
                    G2 = (byte)((G2 * A2 + 255) >> 8);
                    B2 = (byte)((B2 * A2 + 255) >> 8);

                    // The source colour is premultiplied by its alpha above, and here the mask
                    // scales the colour channels as well as alpha, so the colour stays in step
                    // with its reduced alpha.
                    if (lockHeader[pathCount + i] < 255)
                    {
                        R2 = (byte)((R2 * lockHeader[pathCount + i] + 255) >> 8);
                        G2 = (byte)((G2 * lockHeader[pathCount + i] + 255) >> 8);
                        B2 = (byte)((B2 * lockHeader[pathCount + i] + 255) >> 8);
                        A2 = (byte)((A2 * lockHeader[pathCount + i] + 255) >> 8);
                    }

                    // A2 is 0 only when the source alpha was 0, since the rounding keeps nonzero
                    // products at 1 or more; such pixels keep the destination.
                    if (A2 != 0)
                    {
                        R = windowToken[childAddress + i * 3];
                        G = windowToken[childAddress + i * 3 + 1];
                        B = windowToken[childAddress + i * 3 + 2];

                        // mul2 is source alpha times destination alpha, the base term of the
                        // screen-like branch.
                        byte invAlpha1 = (byte)(255 - newA);
                        byte invAlpha2 = (byte)(255 - A2);
                        int mul2 = A2 * newA;

                        // Below half of newA the multiply branch runs, otherwise the form Sa*Da -
                        // 2*(Da - dst)*(Sa - src) plus the uncovered parts. Example with A2 = 255
                        // and R2 = 200: R = 100 gives 40000 >> 8 = 156, and R = 200 gives (65025 -
                        // 6050 + 255) >> 8 = 231.
                        R = (byte)(((2 * R < newA) ? 2 * R2 * R + R2 * invAlpha1 + R * invAlpha2 : mul2 - 2 * (newA - R) * (A2 - R2) + R2 * invAlpha1 + R * invAlpha2 + 255) >> 8);
                        G = (byte)(((2 * G < newA) ? 2 * G2 * G + G2 * invAlpha1 + G * invAlpha2 : mul2 - 2 * (newA - G) * (A2 - G2) + G2 * invAlpha1 + G * invAlpha2 + 255) >> 8);
                        B = (byte)(((2 * B < newA) ? 2 * B2 * B + B2 * invAlpha1 + B * invAlpha2 : mul2 - 2 * (newA - B) * (A2 - B2) + B2 * invAlpha1 + B * invAlpha2 + 255) >> 8);

                        windowToken[childAddress + i * 3] = R;
                        windowToken[childAddress + i * 3 + 1] = G;
                        windowToken[childAddress + i * 3 + 2] = B;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the RGB blend: lockCollection is a packed ARGB value that is
        /// unpacked, premultiplied and masked again on every pixel because the mask scaling
        /// overwrites R2, G2, B2 and A2.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            byte newA = 255;
            byte R, G, B, A2, R2, G2, B2;
            for (int i = 0; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    A2 = (byte)((lockCollection >> 24) & 0xFF);
                    R2 = (byte)((lockCollection >> 16) & 0xFF);
                    G2 = (byte)((lockCollection >> 8) & 0xFF);
                    B2 = (byte)((lockCollection >> 0) & 0xFF);
                    R2 = (byte)((R2 * A2 + 255) >> 8);
                    G2 = (byte)((G2 * A2 + 255) >> 8);
                    B2 = (byte)((B2 * A2 + 255) >> 8);

                    if (versionAvailable[lockHeader + i] < 255)
                    {
                        R2 = (byte)((R2 * versionAvailable[lockHeader + i] + 255) >> 8);
                        G2 = (byte)((G2 * versionAvailable[lockHeader + i] + 255) >> 8);
                        B2 = (byte)((B2 * versionAvailable[lockHeader + i] + 255) >> 8);
                        A2 = (byte)((A2 * versionAvailable[lockHeader + i] + 255) >> 8);
                    }

                    if (A2 != 0)
                    {
                        R = windowToken[childAddress + i * 3];
                        G = windowToken[childAddress + i * 3 + 1];
                        B = windowToken[childAddress + i * 3 + 2];

                        byte invAlpha1 = (byte)(255 - newA);
                        byte invAlpha2 = (byte)(255 - A2);
                        int mul2 = A2 * newA;

                        R = (byte)(((2 * R < newA) ? 2 * R2 * R + R2 * invAlpha1 + R * invAlpha2 : mul2 - 2 * (newA - R) * (A2 - R2) + R2 * invAlpha1 + R * invAlpha2 + 255) >> 8);
                        G = (byte)(((2 * G < newA) ? 2 * G2 * G + G2 * invAlpha1 + G * invAlpha2 : mul2 - 2 * (newA - G) * (A2 - G2) + G2 * invAlpha1 + G * invAlpha2 + 255) >> 8);
                        B = (byte)(((2 * B < newA) ? 2 * B2 * B + B2 * invAlpha1 + B * invAlpha2 : mul2 - 2 * (newA - B) * (A2 - B2) + B2 * invAlpha1 + B * invAlpha2 + 255) >> 8);

                        windowToken[childAddress + i * 3] = R;
                        windowToken[childAddress + i * 3 + 1] = G;
                        windowToken[childAddress + i * 3 + 2] = B;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a grey-plus-alpha source row, two bytes per pixel from versionAvailable, onto a
        /// one-byte grey destination treated as opaque through newA = 255, under one mask byte per
        /// pixel from pathCount.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            byte newA = 255;
            byte R, A2, R2;
            for (int i = 0; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    // In this method A2 carries the grey value and R2 its alpha: R2 premultiplies
                    // A2 next and later feeds invAlpha2.
                    A2 = lockCollection[versionAvailable + i * 2];
                    R2 = lockCollection[versionAvailable + i * 2 + 1];
                    A2 = (byte)((A2 * R2 + 255) >> 8);

                    // Example: grey 200 at alpha 255 stays 200 after premultiplying, and mask 128
                    // turns it into grey 100 at alpha 128.
                    if (lockHeader[pathCount + i] < 255)
                    {
                        A2 = (byte)((A2 * lockHeader[pathCount + i] + 255) >> 8);
                        R2 = (byte)((R2 * lockHeader[pathCount + i] + 255) >> 8);
                    }

                    // R2 is the alpha here, so a source alpha of 0 leaves the grey byte untouched.
                    if (R2 != 0)
                    {
                        R = windowToken[childAddress + i];

                        byte invAlpha1 = (byte)(255 - newA);
                        byte invAlpha2 = (byte)(255 - R2);
                        int mul2 = R2 * newA;

                        // Same two-branch overlay-style formula as ResolveView, with A2 as the
                        // premultiplied grey and R2 as its alpha.
                        R = (byte)(((2 * R < newA) ? 2 * A2 * R + A2 * invAlpha1 + R * invAlpha2 : mul2 - 2 * (newA - R) * (R2 - A2) + A2 * invAlpha1 + R * invAlpha2 + 255) >> 8);

                        windowToken[childAddress + i] = R;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour form of the grey blend: only the low 16 bits of lockCollection are read,
        /// bits 8 to 15 as alpha and bits 0 to 7 as grey.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            byte newA = 255;
            byte R, A2, R2;
            for (int i = 0; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    // Unpacked per pixel because the mask step overwrites both values.
                    R2 = (byte)((lockCollection >> 8) & 0xFF);
                    A2 = (byte)((lockCollection >> 0) & 0xFF);
                    A2 = (byte)((A2 * R2 + 255) >> 8);

                    if (versionAvailable[lockHeader + i] < 255)
                    {
                        A2 = (byte)((A2 * versionAvailable[lockHeader + i] + 255) >> 8);
                        R2 = (byte)((R2 * versionAvailable[lockHeader + i] + 255) >> 8);
                    }

                    if (R2 != 0)
                    {
                        R = windowToken[childAddress + i];

                        byte invAlpha1 = (byte)(255 - newA);
                        byte invAlpha2 = (byte)(255 - R2);
                        int mul2 = R2 * newA;

                        R = (byte)(((2 * R < newA) ? 2 * A2 * R + A2 * invAlpha1 + R * invAlpha2 : mul2 - 2 * (newA - R) * (R2 - A2) + A2 * invAlpha1 + R * invAlpha2 + 255) >> 8);

                        windowToken[childAddress + i] = R;
                    }
                }
            }
        }
    }
}
