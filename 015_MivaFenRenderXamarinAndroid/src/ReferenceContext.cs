/*
 * Blends source pixels into a destination pixel run under a per-pixel coverage mask, using a blend
 * formula that picks one of two branches for each destination channel. Each override handles one
 * storage pairing: packed 32-bit ARGB ints, four bytes per pixel in R, G, B, A order, three opaque
 * bytes per pixel, or a value-and-alpha source into one byte per pixel. The source is either a
 * matching run or one packed colour used for every pixel. Every method skips pixels whose coverage
 * byte is 0, scales the source when coverage is below 255, and approximates x*y/255 as (x*y + 255)
 * >> 8. Only the destination array is changed, in place.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Rendering;

    /// <summary>
    /// Holds no fields; each override works only on the arrays and offsets passed in.
    /// </summary>
    internal class ReferenceContext : ActivatorDictionary
    {
        /// <summary>
        /// Blends a run of packed ARGB source pixels into packed ARGB destination pixels.
        /// activeOptions from sessionHeader is the destination, childWrapper from childData is the
        /// source, lockCount from idLength is the coverage, and managerLength is the pixel count.
        /// Each of the three ranges must hold managerLength entries, or indexing past an array's
        /// end throws.
        /// </summary>
        internal override void HideFile(int[] activeOptions, int sessionHeader, int managerLength, int[] childWrapper, int childData, byte[] lockCount, int idLength)
        {
            for (int index = 0; index < managerLength; index++)
            {
                // A coverage of 0 leaves the destination pixel untouched, so fully masked pixels
                // cost only this test.
                if (lockCount[idLength + index] != 0)
                {
                    // Alpha sits in bits 24–31, followed by red, green and blue in descending
                    // bytes.
                    byte a2 = (byte)((childWrapper[childData + index] >> 24) & 0xff);
                    byte r2 = (byte)((childWrapper[childData + index] >> 16) & 0xff);
                    byte g2 = (byte)((childWrapper[childData + index] >> 8) & 0xff);
                    byte b2 = (byte)(childWrapper[childData + index] & 0xff);
                    // Below full coverage the source alpha is scaled: a2 = 200 with coverage 128
                    // gives (200*128 + 255) >> 8 = 100. At 255 the multiply would return a2
                    // unchanged, so it is skipped.
                    if (lockCount[idLength + index] < 255)
                    {
                        a2 = (byte)((a2 * lockCount[idLength + index] + 0xff) >> 8);
                    }
                    // A source alpha of 0 after scaling would add nothing, so the pixel is left as
                    // it is.
                    if (a2 != 0)
                    {
                        // Source channels are premultiplied by the coverage-scaled alpha, so
                        // coverage reaches the colour only through a2.
                        r2 = (byte)((r2 * a2 + 0xff) >> 8);
                        g2 = (byte)((g2 * a2 + 0xff) >> 8);
                        b2 = (byte)((b2 * a2 + 0xff) >> 8);
                        // The destination is unpacked only after the source has passed both zero
                        // tests.
                        byte a1 = (byte)((activeOptions[sessionHeader + index] >> 24) & 0xff);
                        byte r1 = (byte)((activeOptions[sessionHeader + index] >> 16) & 0xff);
                        byte g1 = (byte)((activeOptions[sessionHeader + index] >> 8) & 0xff);
                        byte b1 = (byte)(activeOptions[sessionHeader + index] & 0xff);
                        // pr, pg and pb are the destination channels premultiplied by the
                        // destination alpha. ia and na are the complements 255 − a1 and 255 − a2
                        // of the destination and source alpha.
                        byte pr = (byte)((r1 * a1 + 0xff) >> 8);
                        byte pg = (byte)((g1 * a1 + 0xff) >> 8);
                        byte pb = (byte)((b1 * a1 + 0xff) >> 8);
                        byte ia = (byte)(255 - a1);
                        byte na = (byte)(255 - a2);
                        // When twice the unpremultiplied destination channel is below the
                        // destination alpha, the result is 2·S·D + S·(255 − Da) + D·(255 − Sa),
                        // with S and D premultiplied. Otherwise it is the expanded form of Sa·Da −
                        // 2(Da − D)(Sa − S) + S·(255 − Da) + D·(255 − Sa), with 255 added for
                        // rounding. Example with both alphas at 255: r1 = 100 and r2 = 200 give pr
                        // = 100, and 200 < 255 picks the first branch, so 40000 >> 8 = 156. With
                        // r1 = 200 and r2 = 100, the second branch gives 48230 >> 8 = 188.
                        r1 = (byte)(((2 * r1 < a1) ? (2 * r2 * pr + r2 * ia + pr * na) : (r2 * (255 + a1) + pr * (255 + a2) - 2 * pr * r2 - a1 * a2 + 255)) >> 8);
                        g1 = (byte)(((2 * g1 < a1) ? (2 * g2 * pg + g2 * ia + pg * na) : (g2 * (255 + a1) + pg * (255 + a2) - 2 * pg * g2 - a1 * a2 + 255)) >> 8);
                        b1 = (byte)(((2 * b1 < a1) ? (2 * b2 * pb + b2 * ia + pb * na) : (b2 * (255 + a1) + pb * (255 + a2) - 2 * pb * b2 - a1 * a2 + 255)) >> 8);
                        // The result alpha is a2 + a1 − a2·a1/255, as in source-over compositing:
                        // a1 = 128 and a2 = 128 give 128 + 128 − 64 = 192.
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));
                        // The four bytes occupy separate bit fields, so the additions act as a
                        // bitwise pack. An alpha of 128 or more makes the stored int negative
                        // while keeping the intended bit pattern.
                        activeOptions[sessionHeader + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same blend as the run overload, but childWrapper is one packed ARGB colour
        /// used for every pixel, and childData from lockCount is the coverage run.
        /// </summary>
        internal override void HideFile(int[] activeOptions, int sessionHeader, int managerLength, int childWrapper, byte[] childData, int lockCount)
        {
            for (int index = 0; index < managerLength; index++)
            {
                if (childData[lockCount + index] != 0)
                {
                    // The colour is unpacked inside the loop because a2 and the channels are
                    // overwritten for each pixel by coverage scaling and premultiplication.
                    byte a2 = (byte)((childWrapper >> 24) & 0xff);
                    byte r2 = (byte)((childWrapper >> 16) & 0xff);
                    byte g2 = (byte)((childWrapper >> 8) & 0xff);
                    byte b2 = (byte)(childWrapper & 0xff);
                    if (childData[lockCount + index] < 255)
                    {
                        a2 = (byte)((a2 * childData[lockCount + index] + 0xff) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r2 = (byte)((r2 * a2 + 0xff) >> 8);
                        g2 = (byte)((g2 * a2 + 0xff) >> 8);
                        b2 = (byte)((b2 * a2 + 0xff) >> 8);
                        byte a1 = (byte)((activeOptions[sessionHeader + index] >> 24) & 0xff);
                        byte r1 = (byte)((activeOptions[sessionHeader + index] >> 16) & 0xff);
                        byte g1 = (byte)((activeOptions[sessionHeader + index] >> 8) & 0xff);
                        byte b1 = (byte)(activeOptions[sessionHeader + index] & 0xff);
                        byte pr = (byte)((r1 * a1 + 0xff) >> 8);
                        byte pg = (byte)((g1 * a1 + 0xff) >> 8);
                        byte pb = (byte)((b1 * a1 + 0xff) >> 8);
                        byte ia = (byte)(255 - a1);
                        byte na = (byte)(255 - a2);
                        r1 = (byte)(((2 * r1 < a1) ? (2 * r2 * pr + r2 * ia + pr * na) : (r2 * (255 + a1) + pr * (255 + a2) - 2 * pr * r2 - a1 * a2 + 255)) >> 8);
                        g1 = (byte)(((2 * g1 < a1) ? (2 * g2 * pg + g2 * ia + pg * na) : (g2 * (255 + a1) + pg * (255 + a2) - 2 * pg * g2 - a1 * a2 + 255)) >> 8);
                        b1 = (byte)(((2 * b1 < a1) ? (2 * b2 * pb + b2 * ia + pb * na) : (b2 * (255 + a1) + pb * (255 + a2) - 2 * pb * b2 - a1 * a2 + 255)) >> 8);
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));
                        activeOptions[sessionHeader + index] = (a1 << 24) + (r1 << 16) + (g1 << 8) + b1;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form of the run blend. Each pixel takes four bytes in R, G, B, A order, so
        /// the pixel index is multiplied by 4 for both the destination and source offsets, while
        /// coverage stays at one byte per pixel.
        /// </summary>
        internal override void HideFile(byte[] activeOptions, int sessionHeader, int managerLength, byte[] childWrapper, int childData, byte[] lockCount, int idLength)
        {
            for (int index = 0; index < managerLength; index++)
            {
                if (lockCount[idLength + index] != 0)
                {
                    // Unlike the packed form, red comes first and alpha is the fourth byte.
                    byte r2 = childWrapper[childData + 4 * index];
                    byte g2 = childWrapper[childData + 4 * index + 1];
                    byte b2 = childWrapper[childData + 4 * index + 2];
                    byte a2 = childWrapper[childData + 4 * index + 3];
                    if (lockCount[idLength + index] < 255)
                    {
                        a2 = (byte)((a2 * lockCount[idLength + index] + 0xff) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r2 = (byte)((r2 * a2 + 0xff) >> 8);
                        g2 = (byte)((g2 * a2 + 0xff) >> 8);
                        b2 = (byte)((b2 * a2 + 0xff) >> 8);
                        byte r1 = activeOptions[sessionHeader + 4 * index];
                        byte g1 = activeOptions[sessionHeader + 4 * index + 1];
                        byte b1 = activeOptions[sessionHeader + 4 * index + 2];
                        byte a1 = activeOptions[sessionHeader + 4 * index + 3];
                        byte pr = (byte)((r1 * a1 + 0xff) >> 8);
                        byte pg = (byte)((g1 * a1 + 0xff) >> 8);
                        byte pb = (byte)((b1 * a1 + 0xff) >> 8);
                        byte ia = (byte)(255 - a1);
                        byte na = (byte)(255 - a2);
                        r1 = (byte)(((2 * r1 < a1) ? (2 * r2 * pr + r2 * ia + pr * na) : (r2 * (255 + a1) + pr * (255 + a2) - 2 * pr * r2 - a1 * a2 + 255)) >> 8);
                        g1 = (byte)(((2 * g1 < a1) ? (2 * g2 * pg + g2 * ia + pg * na) : (g2 * (255 + a1) + pg * (255 + a2) - 2 * pg * g2 - a1 * a2 + 255)) >> 8);
                        b1 = (byte)(((2 * b1 < a1) ? (2 * b2 * pb + b2 * ia + pb * na) : (b2 * (255 + a1) + pb * (255 + a2) - 2 * pb * b2 - a1 * a2 + 255)) >> 8);
                        // a1 is overwritten only after all three colour channels have used the old
                        // destination alpha.
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));
                        activeOptions[sessionHeader + 4 * index] = r1;
                        activeOptions[sessionHeader + 4 * index + 1] = g1;
                        activeOptions[sessionHeader + 4 * index + 2] = b1;
                        activeOptions[sessionHeader + 4 * index + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Single-colour variant for four-byte RGBA destinations. The packed ARGB colour in
        /// childWrapper is unpacked for each pixel and blended as in the run overloads, with
        /// childData from lockCount as coverage.
        /// </summary>
        internal override void HideFile(byte[] activeOptions, int sessionHeader, int managerLength, int childWrapper, byte[] childData, int lockCount)
        {
            for (int index = 0; index < managerLength; index++)
            {
                if (childData[lockCount + index] != 0)
                {
                    // Shift binds tighter than &, so childWrapper >> 24 & 0xff equals the
                    // parenthesised form used elsewhere.
                    byte a2 = (byte)(childWrapper >> 24 & 0xff);
                    byte r2 = (byte)(childWrapper >> 16 & 0xff);
                    byte g2 = (byte)(childWrapper >> 8 & 0xff);
                    byte b2 = (byte)(childWrapper >> 0 & 0xff);
                    if (childData[lockCount + index] < 255)
                    {
                        a2 = (byte)((a2 * childData[lockCount + index] + 0xff) >> 8);
                    }
                    if (a2 != 0)
                    {
                        r2 = (byte)((r2 * a2 + 0xff) >> 8);
                        g2 = (byte)((g2 * a2 + 0xff) >> 8);
                        b2 = (byte)((b2 * a2 + 0xff) >> 8);
                        byte r1 = activeOptions[sessionHeader + 4 * index];
                        byte g1 = activeOptions[sessionHeader + 4 * index + 1];
                        byte b1 = activeOptions[sessionHeader + 4 * index + 2];
                        byte a1 = activeOptions[sessionHeader + 4 * index + 3];
                        byte pr = (byte)((r1 * a1 + 0xff) >> 8);
                        byte pg = (byte)((g1 * a1 + 0xff) >> 8);
                        byte pb = (byte)((b1 * a1 + 0xff) >> 8);
                        byte ia = (byte)(255 - a1);
                        byte na = (byte)(255 - a2);
                        r1 = (byte)(((2 * r1 < a1) ? (2 * r2 * pr + r2 * ia + pr * na) : (r2 * (255 + a1) + pr * (255 + a2) - 2 * pr * r2 - a1 * a2 + 255)) >> 8);
                        g1 = (byte)(((2 * g1 < a1) ? (2 * g2 * pg + g2 * ia + pg * na) : (g2 * (255 + a1) + pg * (255 + a2) - 2 * pg * g2 - a1 * a2 + 255)) >> 8);
                        b1 = (byte)(((2 * b1 < a1) ? (2 * b2 * pb + b2 * ia + pb * na) : (b2 * (255 + a1) + pb * (255 + a2) - 2 * pb * b2 - a1 * a2 + 255)) >> 8);
                        a1 = (byte)(a2 + a1 - ((a2 * a1 + 0xff) >> 8));
                        activeOptions[sessionHeader + 4 * index] = r1;
                        activeOptions[sessionHeader + 4 * index + 1] = g1;
                        activeOptions[sessionHeader + 4 * index + 2] = b1;
                        activeOptions[sessionHeader + 4 * index + 3] = a1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a four-byte RGBA source run into a three-byte RGB destination that has no alpha
        /// channel. The destination is treated as opaque by fixing a2 at 255. Here a1 is the source
        /// alpha and a2 the destination alpha, which is the reverse of the HideFile naming.
        /// </summary>
        internal override void Disconnect(byte[] activeOptions, int sessionHeader, int managerLength, byte[] childWrapper, int childData, byte[] lockCount, int idLength)
        {
            // With the destination alpha fixed at 255, ia becomes 0, so the S·(255 − Da) terms
            // vanish and the branch test reduces to 2·D < 255.
            byte a2 = 0xff;
            for (int index = 0; index < managerLength; index++)
            {
                if (lockCount[idLength + index] != 0)
                {
                    byte r2 = childWrapper[childData + 4 * index];
                    byte g2 = childWrapper[childData + 4 * index + 1];
                    byte b2 = childWrapper[childData + 4 * index + 2];
                    byte a1 = childWrapper[childData + 4 * index + 3];
                    r2 = (byte)(((r2 * a1) + 0xff) >> 8);
                    g2 = (byte)(((g2 * a1) + 0xff) >> 8);
                    b2 = (byte)(((b2 * a1) + 0xff) >> 8);
                    // The source colour is premultiplied by its alpha; coverage below 255 then
                    // scales all four source bytes, which keeps it premultiplied.
                    if (lockCount[idLength + index] < 0xff)
                    {
                        r2 = (byte)(((r2 * lockCount[idLength + index]) + 0xff) >> 8);
                        g2 = (byte)(((g2 * lockCount[idLength + index]) + 0xff) >> 8);
                        b2 = (byte)(((b2 * lockCount[idLength + index]) + 0xff) >> 8);
                        a1 = (byte)(((a1 * lockCount[idLength + index]) + 0xff) >> 8);
                    }
                    // A source alpha of 0 after coverage scaling leaves the pixel unchanged.
                    if (a1 != 0)
                    {
                        // The destination stride is 3, so the pixel index is multiplied by 3 and
                        // no destination alpha is read or written.
                        byte r1 = activeOptions[sessionHeader + 3 * index];
                        byte g1 = activeOptions[sessionHeader + 3 * index + 1];
                        byte b1 = activeOptions[sessionHeader + 3 * index + 2];
                        byte ia = (byte)(255 - a2);
                        byte na = (byte)(255 - a1);
                        int ra = a1 * a2;
                        // Uses the same two branches as the four-channel blends with Da = 255, and
                        // the second branch uses ra = Sa·Da directly. For example, r1 = 100, r2 =
                        // 200 and a1 = 255 give 2·200·100 >> 8 = 156.
                        r1 = (byte)(((2 * r1 < a2) ? ((2 * r2 * r1 + r2 * ia + r1 * na)) : (ra - 2 * (a2 - r1) * (a1 - r2) + r2 * ia + r1 * na + 255)) >> 8);
                        g1 = (byte)(((2 * g1 < a2) ? ((2 * g2 * g1 + g2 * ia + g1 * na)) : (ra - 2 * (a2 - g1) * (a1 - g2) + g2 * ia + g1 * na + 255)) >> 8);
                        b1 = (byte)(((2 * b1 < a2) ? ((2 * b2 * b1 + b2 * ia + b1 * na)) : (ra - 2 * (a2 - b1) * (a1 - b2) + b2 * ia + b1 * na + 255)) >> 8);
                        // Only the three colour bytes are written, so the destination stays
                        // opaque.
                        activeOptions[sessionHeader + 3 * index] = r1;
                        activeOptions[sessionHeader + 3 * index + 1] = g1;
                        activeOptions[sessionHeader + 3 * index + 2] = b1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed ARGB colour into a three-byte RGB destination. The names shift
        /// again: r1, g1, b1 and a1 hold the source, r0, g0 and b0 the destination, and filter is
        /// the fixed destination alpha of 255.
        /// </summary>
        internal override void Disconnect(byte[] activeOptions, int sessionHeader, int managerLength, int childWrapper, byte[] childData, int lockCount)
        {
            byte filter = 0xff;
            for (int index = 0; index < managerLength; index++)
            {
                if (childData[lockCount + index] != 0)
                {
                    // Source colour is multiplied by its own alpha, as in the four-channel
                    // variants.
                    byte a1 = (byte)((childWrapper >> 24) & 0xff);
                    byte r1 = (byte)((childWrapper >> 16) & 0xff);
                    byte g1 = (byte)((childWrapper >> 8) & 0xff);
                    byte b1 = (byte)((childWrapper >> 0) & 0xff);
                    r1 = (byte)(((r1 * a1) + 0xff) >> 8);
                    g1 = (byte)(((g1 * a1) + 0xff) >> 8);
                    b1 = (byte)(((b1 * a1) + 0xff) >> 8);
                    // Coverage below 255 scales all four premultiplied source values, as in the
                    // run variant.
                    if (childData[lockCount + index] < 0xff)
                    {
                        r1 = (byte)(((r1 * childData[lockCount + index]) + 0xff) >> 8);
                        g1 = (byte)(((g1 * childData[lockCount + index]) + 0xff) >> 8);
                        b1 = (byte)(((b1 * childData[lockCount + index]) + 0xff) >> 8);
                        a1 = (byte)(((a1 * childData[lockCount + index]) + 0xff) >> 8);
                    }
                    if (a1 != 0)
                    {
                        byte r0 = activeOptions[sessionHeader + 3 * index];
                        byte g0 = activeOptions[sessionHeader + 3 * index + 1];
                        byte b0 = activeOptions[sessionHeader + 3 * index + 2];
                        // ia is always 0 because filter is 255.
                        byte ia = (byte)(255 - filter);
                        byte na = (byte)(255 - a1);
                        int ra = a1 * filter;
                        r0 = (byte)(((2 * r0 < filter) ? ((2 * r1 * r0 + r1 * ia + r0 * na)) : (ra - 2 * (filter - r0) * (a1 - r1) + r1 * ia + r0 * na + 255)) >> 8);
                        g0 = (byte)(((2 * g0 < filter) ? ((2 * g1 * g0 + g1 * ia + g0 * na)) : (ra - 2 * (filter - g0) * (a1 - g1) + g1 * ia + g0 * na + 255)) >> 8);
                        b0 = (byte)(((2 * b0 < filter) ? ((2 * b1 * b0 + b1 * ia + b0 * na)) : (ra - 2 * (filter - b0) * (a1 - b1) + b1 * ia + b0 * na + 255)) >> 8);
                        activeOptions[sessionHeader + 3 * index] = r0;
                        activeOptions[sessionHeader + 3 * index + 1] = g0;
                        activeOptions[sessionHeader + 3 * index + 2] = b0;
                    }
                }
            }
        }
        /// <summary>
        /// Blends a two-byte source run, a value byte followed by its alpha, into a
        /// one-byte-per-pixel destination with an implied alpha of 255 held in a2. The destination
        /// offset steps by 1 per pixel and the source offset by 2.
        /// </summary>
        internal override void CopyPackage(byte[] activeOptions, int sessionHeader, int managerLength, byte[] childWrapper, int childData, byte[] lockCount, int idLength)
        {
            byte a2 = 0xff;
            for (int index = 0; index < managerLength; index++)
            {
                if (lockCount[idLength + index] != 0)
                {
                    byte r2 = childWrapper[childData + 2 * index];
                    byte a1 = childWrapper[childData + 2 * index + 1];
                    r2 = (byte)((r2 * a1 + 0xff) >> 8);
                    if (lockCount[idLength + index] < 0xff)
                    {
                        r2 = (byte)((r2 * lockCount[idLength + index] + 0xff) >> 8);
                        a1 = (byte)((a1 * lockCount[idLength + index] + 0xff) >> 8);
                    }
                    if (a1 != 0)
                    {
                        byte r1 = activeOptions[sessionHeader + index];
                        byte ia = (byte)(255 - a2);
                        byte na = (byte)(255 - a1);
                        int ra = a2 * a1;
                        // Single-channel form of the same branch formula. With r1 = 200, r2 = 100
                        // and a1 = 255, ra = 65025 and the second branch gives 65025 − 2·55·155 +
                        // 0 + 0 + 255 = 48230, and 48230 >> 8 = 188.
                        r1 = (byte)((2 * r1 < a2 ? (2 * r2 * r1 + r2 * ia + r1 * na) : (ra - 2 * (a2 - r1) * (a1 - r2) + r2 * ia + r1 * na + 255)) >> 8);
                        activeOptions[sessionHeader + index] = r1;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed colour into a one-byte destination. g2, from bits 8–15, serves as
        /// the alpha and a1, from bits 0–7, as the value, so g2 plays the role that a1 has in the
        /// run overload.
        /// </summary>
        internal override void CopyPackage(byte[] activeOptions, int sessionHeader, int managerLength, int childWrapper, byte[] childData, int lockCount)
        {
            byte a2 = 0xff;
            for (int index = 0; index < managerLength; index++)
            {
                if (childData[lockCount + index] != 0)
                {
                    byte g2 = (byte)((childWrapper >> 8) & 0xff);
                    byte a1 = (byte)((childWrapper >> 0) & 0xff);
                    // The value is premultiplied by g2 before coverage scales both bytes.
                    a1 = (byte)((a1 * g2 + 0xff) >> 8);
                    if (childData[lockCount + index] < 0xff)
                    {
                        a1 = (byte)((a1 * childData[lockCount + index] + 0xff) >> 8);
                        g2 = (byte)((g2 * childData[lockCount + index] + 0xff) >> 8);
                    }
                    // The zero test is on g2 because it holds the alpha here.
                    if (g2 != 0)
                    {
                        byte r1 = activeOptions[sessionHeader + index];
                        byte ia = (byte)(255 - a2);
                        byte na = (byte)(255 - g2);
                        int ra = a2 * g2;
                        r1 = (byte)((2 * r1 < a2 ? (2 * a1 * r1 + a1 * ia + r1 * na) : (ra - 2 * (a2 - r1) * (g2 - a1) + a1 * ia + r1 * na + 255)) >> 8);
                        activeOptions[sessionHeader + index] = r1;
                    }
                }
            }
        }
    }
}
