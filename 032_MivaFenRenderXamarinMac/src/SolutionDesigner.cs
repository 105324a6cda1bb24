/*
 * The class overrides eight base methods that composite a run of pixels into a destination buffer
 * under a one-byte-per-pixel coverage mask. ResolveMemory handles four-channel pixels, either
 * packed ints or four bytes each. SelectTeltanex handles three-byte pixels with no alpha, and
 * DisposeSymbol handles one gray byte per pixel. In each pair, one overload reads a separate
 * source pixel for every destination pixel, and the other applies one packed color to the whole
 * run. Every overload follows the same steps: skip a zero mask, scale the source by the mask, skip
 * a zero source alpha, premultiply both sides, then combine each channel as a + b - ((a*b + 255)
 * >> 8).
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Blends masked source pixels into destination pixel buffers.
    /// </summary>
    internal class SolutionDesigner : ClientQueue
    {
        /// <summary>
        /// The class has no fields, so one instance can serve any number of calls, and each
        /// override works only on the arrays passed in.
        /// </summary>
        public SolutionDesigner() : base()
        {
        }

        #region BGRA32 Image Fill Render

        /// <summary>
        /// Blends activeWrapper pixels read from keywordsLength, starting at colorHandle, into
        /// activeContainer, starting at versionToken. The mask is one byte per pixel, taken from
        /// currentContainer starting at childTimer. Source and destination ints hold alpha in bits
        /// 24-31 and three color channels in bits 16-23, 8-15 and 0-7. All three arrays advance by
        /// one element per pixel. An index past an array's end throws IndexOutOfRangeException, and
        /// a count of zero or less changes nothing.
        /// </summary>
        internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
        {
            byte srcA, src0, src1, src2, dst0, dst1, dst2, dst3;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = currentContainer[childTimer + i];

                // A zero mask byte leaves the destination pixel untouched, and the source element
                // is not even read for it.
                if (s_mask_current != 0)
                {
                    // src
                    src0 = (byte)((keywordsLength[colorHandle + i] >> 16) & 0xFF);
                    src1 = (byte)((keywordsLength[colorHandle + i] >> 8) & 0xFF);
                    src2 = (byte)(keywordsLength[colorHandle + i] & 0xFF);

                    // alpha
                    srcA = (byte)((keywordsLength[colorHandle + i] >> 24) & 0xFF);

                    // image mask
                    if (s_mask_current < 255)
                    {
                        // Scaling by (x * m + 255) >> 8 applies partial coverage: x = 200 with m =
                        // 128 gives (25600 + 255) >> 8 = 100. For m = 255 the formula returns x
                        // unchanged, since x*255 + 255 = 256x + (255 - x), so skipping this block
                        // at full coverage gives the same result. The product is at least 1
                        // whenever x and m are both nonzero.
                        src0 = (byte)((src0 * s_mask_current + 255) >> 8);
                        src1 = (byte)((src1 * s_mask_current + 255) >> 8);
                        src2 = (byte)((src2 * s_mask_current + 255) >> 8);
                        srcA = (byte)((srcA * s_mask_current + 255) >> 8);
                    }

                    // When the masked source alpha is zero, the destination int is left exactly as
                    // read rather than rewritten in premultiplied form.
                    if (srcA != 0)
                    {
                        // dest
                        dst0 = (byte)((activeContainer[versionToken + i] >> 16) & 0xFF);
                        // Destination channels are unpacked with the same bit layout as the
                        // source, with alpha taken from the top byte.
                        dst1 = (byte)((activeContainer[versionToken + i] >> 8) & 0xFF);
                        dst2 = (byte)(activeContainer[versionToken + i] & 0xFF);
                        dst3 = (byte)((activeContainer[versionToken + i] >> 24) & 0xFF);

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0 * srcA + 255) >> 8);
                        // These premultiplies use the same rounding as the mask scaling, so a
                        // source alpha of 255 keeps each channel as it is.
                        src1b = (byte)((src1 * srcA + 255) >> 8);
                        src2b = (byte)((src2 * srcA + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        // With a destination alpha of 0, these values are all 0, and the
                        // combination below reduces to the premultiplied source channel.
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        // Each channel becomes a + b - ((a*b + 255) >> 8). For a = 100 and b =
                        // 200, (20000 + 255) >> 8 = 79, so the result is 100 + 200 - 79 = 221.
                        // With a = 255 the result is 255 for any b.
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));
                        // Alpha uses the same rule on the straight alpha values, so it never drops
                        // below either input: 128 over 128 gives 128 + 128 - 64 = 192.
                        dst3 = (byte)(srcA + dst3 - ((srcA * dst3 + 255) >> 8));

                        // The bytes are repacked with + rather than |, which gives the same bits
                        // because each byte occupies its own position. An alpha of 128 or more
                        // sets the sign bit, so the stored int is negative.
                        activeContainer[versionToken + i] = (dst3 << 24) + (dst0 << 16) + (dst1 << 8) + (dst2);
                    }
                }
            }
        }

        #endregion

        #region BGRA32A Image Fill Render

        /// <summary>
        /// This is the same blend as the per-pixel int overload, except that the source is the
        /// single packed color keywordsLength applied to activeWrapper pixels. The mask comes from
        /// colorHandle starting at currentContainer, and the destination is activeContainer
        /// starting at versionToken.
        /// </summary>
        internal override void ResolveMemory(int[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
        {
            byte srcA, src0, src1, src2, dst0, dst1, dst2, dst3;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            // src
            src0 = (byte)((keywordsLength >> 16) & 0xFF);
            src1 = (byte)((keywordsLength >> 8) & 0xFF);
            src2 = (byte)(keywordsLength & 0xFF);

            // alpha
            srcA = (byte)((keywordsLength >> 24) & 0xFF);

            // The constant color has already been unpacked once above; a count of zero or less
            // exits without touching any array.
            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = colorHandle[currentContainer + i];

                if (s_mask_current != 0)
                {
                    // Working copies are taken so that the mask scaling of one pixel does not
                    // carry into the next. Scaling src0..srcA directly would compound across the
                    // run.
                    byte src0_current = src0;
                    byte src1_current = src1;
                    byte src2_current = src2;
                    byte srcA_current = srcA;

                    // image mask
                    if (s_mask_current < 255)
                    {
                        src0_current = (byte)((src0_current * s_mask_current + 255) >> 8);
                        src1_current = (byte)((src1_current * s_mask_current + 255) >> 8);
                        src2_current = (byte)((src2_current * s_mask_current + 255) >> 8);
                        srcA_current = (byte)((srcA_current * s_mask_current + 255) >> 8);
                    }

                    // Masking never turns a nonzero alpha into 0, so this test fails only when the
                    // packed color's own alpha is 0, and then every pixel in the run is skipped.
                    if (srcA_current != 0)
                    {
                        // dest
                        dst0 = (byte)((activeContainer[versionToken + i] >> 16) & 0xFF);
                        dst1 = (byte)((activeContainer[versionToken + i] >> 8) & 0xFF);
                        dst2 = (byte)(activeContainer[versionToken + i] & 0xFF);
                        dst3 = (byte)((activeContainer[versionToken + i] >> 24) & 0xFF);

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0_current * srcA_current + 255) >> 8);
                        src1b = (byte)((src1_current * srcA_current + 255) >> 8);
                        src2b = (byte)((src2_current * srcA_current + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        // This is the same channel combination and alpha rule as in the per-pixel
                        // int overload, applied to the masked working copies.
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));
                        dst3 = (byte)(srcA_current + dst3 - ((srcA_current * dst3 + 255) >> 8));

                        // The result is written back in the same packed layout it was read in, at
                        // versionToken + i.
                        activeContainer[versionToken + i] = (dst3 << 24) + (dst0 << 16) + (dst1 << 8) + (dst2);
                    }
                }
            }
        }

        #endregion

        #region BGRA24 Image Fill Render

        /// <summary>
        /// This is the byte-array form of the four-channel blend. Source and destination each take
        /// four bytes per pixel, with color channels at offsets 0, 1 and 2 and alpha at offset 3,
        /// so pixel i starts at colorHandle + 4*i and versionToken + 4*i. The mask still takes one
        /// byte per pixel from currentContainer at childTimer + i. Each array must hold the whole
        /// run from its offset.
        /// </summary>
        internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
        {
            byte srcA, src0, src1, src2, dst0, dst1, dst2, dst3;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = currentContainer[childTimer + i];

                if (s_mask_current != 0)
                {
                    // src
                    src0 = keywordsLength[colorHandle + 4 * i];
                    src1 = keywordsLength[colorHandle + 4 * i + 1];
                    src2 = keywordsLength[colorHandle + 4 * i + 2];

                    // alpha
                    srcA = keywordsLength[colorHandle + 4 * i + 3];

                    // image mask
                    if (s_mask_current < 255)
                    {
                        // This applies the same rounding scale as in the int overloads, and a
                        // nonzero mask never rounds a nonzero channel down to zero.
                        src0 = (byte)((src0 * s_mask_current + 255) >> 8);
                        src1 = (byte)((src1 * s_mask_current + 255) >> 8);
                        src2 = (byte)((src2 * s_mask_current + 255) >> 8);
                        srcA = (byte)((srcA * s_mask_current + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + 4 * i];
                        // The destination alpha byte at offset 3 feeds both the premultiply and
                        // the alpha combination below.
                        dst1 = activeContainer[versionToken + 4 * i + 1];
                        dst2 = activeContainer[versionToken + 4 * i + 2];
                        dst3 = activeContainer[versionToken + 4 * i + 3];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0 * srcA + 255) >> 8);
                        src1b = (byte)((src1 * srcA + 255) >> 8);
                        src2b = (byte)((src2 * srcA + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));
                        dst3 = (byte)(srcA + dst3 - ((srcA * dst3 + 255) >> 8));

                        // All four bytes are rewritten, including alpha, in the same order they
                        // were read.
                        activeContainer[versionToken + 4 * i] = dst0;
                        activeContainer[versionToken + 4 * i + 1] = dst1;
                        activeContainer[versionToken + 4 * i + 2] = dst2;
                        activeContainer[versionToken + 4 * i + 3] = dst3;
                    }
                }
            }
        }

        #endregion

        #region BGRA24A Image Fill Render

        /// <summary>
        /// This is the constant-color form for four-byte pixels. keywordsLength is a packed int
        /// with alpha in the top byte, as in the int overloads, while the destination is a byte
        /// array laid out four bytes per pixel from versionToken.
        /// </summary>
        internal override void ResolveMemory(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
        {
            byte srcA, src0, src1, src2, dst0, dst1, dst2, dst3;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            // src
            src0 = (byte)((keywordsLength >> 16) & 0xFF);
            src1 = (byte)((keywordsLength >> 8) & 0xFF);
            src2 = (byte)(keywordsLength & 0xFF);

            // alpha
            srcA = (byte)((keywordsLength >> 24) & 0xFF);

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = colorHandle[currentContainer + i];

                if (s_mask_current != 0)
                {
                    // Fresh copies are made for each pixel, so one pixel's partial mask does not
                    // reduce the color used for later pixels.
                    byte src0_current = src0;
                    byte src1_current = src1;
                    byte src2_current = src2;
                    byte srcA_current = srcA;

                    // image mask
                    if (s_mask_current < 255)
                    {
                        src0_current = (byte)((src0_current * s_mask_current + 255) >> 8);
                        src1_current = (byte)((src1_current * s_mask_current + 255) >> 8);
                        src2_current = (byte)((src2_current * s_mask_current + 255) >> 8);
                        srcA_current = (byte)((srcA_current * s_mask_current + 255) >> 8);
                    }

                    // Every pixel is skipped when the packed alpha is 0, because masking never
                    // turns a nonzero alpha into 0.
                    if (srcA_current != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + 4 * i];
                        dst1 = activeContainer[versionToken + 4 * i + 1];
                        dst2 = activeContainer[versionToken + 4 * i + 2];
                        dst3 = activeContainer[versionToken + 4 * i + 3];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0_current * srcA_current + 255) >> 8);
                        src1b = (byte)((src1_current * srcA_current + 255) >> 8);
                        src2b = (byte)((src2_current * srcA_current + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));
                        dst3 = (byte)(srcA_current + dst3 - ((srcA_current * dst3 + 255) >> 8));

                        // The destination stride stays at four bytes, so pixel i lands at
                        // versionToken + 4*i, with alpha written at offset 3.
                        activeContainer[versionToken + 4 * i] = dst0;
                        activeContainer[versionToken + 4 * i + 1] = dst1;
                        activeContainer[versionToken + 4 * i + 2] = dst2;
                        activeContainer[versionToken + 4 * i + 3] = dst3;
                    }
                }
            }
        }

        #endregion

        #region BGR24 Image Fill Render

        /// <summary>
        /// Blends into a destination that has no alpha, at three bytes per pixel from versionToken,
        /// while the source still takes four bytes per pixel from colorHandle with alpha at offset
        /// 3. The mask is one byte per pixel from currentContainer at childTimer. Only the three
        /// color bytes are ever written.
        /// </summary>
        internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
        {
            // The destination is treated as fully opaque. Premultiplying by 255 returns the
            // channel unchanged, because (d*255 + 255) >> 8 = d for every byte d, so destination
            // channels enter the combination as read.
            byte dst3 = (byte)0xFF;
            byte srcA, src0, src1, src2, dst0, dst1, dst2;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            // Two strides advance together here: four bytes per source pixel and three bytes per
            // destination pixel, while the mask index advances by one.
            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = currentContainer[childTimer + i];

                if (s_mask_current != 0)
                {
                    // src
                    src0 = keywordsLength[colorHandle + 4 * i];
                    src1 = keywordsLength[colorHandle + 4 * i + 1];
                    src2 = keywordsLength[colorHandle + 4 * i + 2];

                    // alpha
                    srcA = keywordsLength[colorHandle + 4 * i + 3];

                    // image mask
                    if (s_mask_current < 255)
                    {
                        src0 = (byte)((src0 * s_mask_current + 255) >> 8);
                        src1 = (byte)((src1 * s_mask_current + 255) >> 8);
                        src2 = (byte)((src2 * s_mask_current + 255) >> 8);
                        srcA = (byte)((srcA * s_mask_current + 255) >> 8);
                    }

                    // A source alpha of 0 after masking leaves the three destination bytes
                    // unchanged.
                    if (srcA != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + 3 * i];
                        dst1 = activeContainer[versionToken + 3 * i + 1];
                        dst2 = activeContainer[versionToken + 3 * i + 2];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0 * srcA + 255) >> 8);
                        src1b = (byte)((src1 * srcA + 255) >> 8);
                        src2b = (byte)((src2 * srcA + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));

                        // The destination has no alpha byte, so no alpha combination is formed,
                        // and only the three channel bytes at versionToken + 3*i are stored.
                        activeContainer[versionToken + 3 * i] = dst0;
                        activeContainer[versionToken + 3 * i + 1] = dst1;
                        activeContainer[versionToken + 3 * i + 2] = dst2;
                    }
                }
            }
        }

        #endregion

        #region BGR24A Image Fill Render

        /// <summary>
        /// This is the constant-color form for three-byte destinations. keywordsLength is unpacked
        /// once, with alpha in bits 24-31 and channels in bits 16-23, 8-15 and 0-7. Each
        /// destination pixel advances by three bytes from versionToken, and each mask byte by one
        /// from currentContainer.
        /// </summary>
        internal override void SelectTeltanex(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
        {
            byte dst3 = (byte)0xFF;
            byte srcA, src0, src1, src2, dst0, dst1, dst2;
            byte src0b, src1b, src2b;
            byte dst0b, dst1b, dst2b;

            // src
            src0 = (byte)((keywordsLength >> 16) & 0xFF);
            src1 = (byte)((keywordsLength >> 8) & 0xFF);
            src2 = (byte)(keywordsLength & 0xFF);

            // alpha
            srcA = (byte)((keywordsLength >> 24) & 0xFF);

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = colorHandle[currentContainer + i];

                if (s_mask_current != 0)
                {
                    // Copies are made for each pixel, so a partial mask on one pixel does not
                    // weaken the color used for the rest of the run.
                    byte src0_current = src0;
                    byte src1_current = src1;
                    byte src2_current = src2;
                    byte srcA_current = srcA;

                    // image mask
                    if (s_mask_current < 255)
                    {
                        src0_current = (byte)((src0_current * s_mask_current + 255) >> 8);
                        src1_current = (byte)((src1_current * s_mask_current + 255) >> 8);
                        src2_current = (byte)((src2_current * s_mask_current + 255) >> 8);
                        srcA_current = (byte)((srcA_current * s_mask_current + 255) >> 8);
                    }

                    if (srcA_current != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + 3 * i];
                        dst1 = activeContainer[versionToken + 3 * i + 1];
                        dst2 = activeContainer[versionToken + 3 * i + 2];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0_current * srcA_current + 255) >> 8);
                        src1b = (byte)((src1_current * srcA_current + 255) >> 8);
                        src2b = (byte)((src2_current * srcA_current + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst3 + 255) >> 8);
                        // Because dst3 is fixed at 255, these lines return dst0..dst2 unchanged.
                        dst1b = (byte)((dst1 * dst3 + 255) >> 8);
                        dst2b = (byte)((dst2 * dst3 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));
                        dst1 = (byte)(src1b + dst1b - ((src1b * dst1b + 255) >> 8));
                        dst2 = (byte)(src2b + dst2b - ((src2b * dst2b + 255) >> 8));

                        // Only the three color bytes are stored, and nothing is written for pixels
                        // whose mask or masked alpha is zero.
                        activeContainer[versionToken + 3 * i] = dst0;
                        activeContainer[versionToken + 3 * i + 1] = dst1;
                        activeContainer[versionToken + 3 * i + 2] = dst2;
                    }
                }
            }
        }

        #endregion

        #region G8 Image Fill Render

        /// <summary>
        /// Single-channel blend. The source takes two bytes per pixel from colorHandle, with the
        /// gray value at +0 and its alpha at +1. The destination takes one byte per pixel from
        /// versionToken, and the mask takes one byte per pixel from currentContainer at childTimer.
        /// </summary>
        internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, byte[] keywordsLength, int colorHandle, byte[] currentContainer, int childTimer)
        {
            // The destination has no alpha and is taken as 255, so its premultiply below returns
            // the gray byte as read.
            byte dst1 = (byte)255;
            byte src0, src1, dst0;
            byte src0b;
            byte dst0b;

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = currentContainer[childTimer + i];

                if (s_mask_current != 0)
                {
                    // src
                    src0 = keywordsLength[colorHandle + 2 * i];

                    // alpha
                    src1 = keywordsLength[colorHandle + 2 * i + 1];

                    // image mask
                    if (s_mask_current < 255)
                    {
                        // Both the gray value and its alpha are scaled by the mask, using the same
                        // rounding as the color overloads.
                        src0 = (byte)((src0 * s_mask_current + 255) >> 8);
                        src1 = (byte)((src1 * s_mask_current + 255) >> 8);
                    }

                    // Skipped pixels keep their gray byte. The masked alpha is zero only if the
                    // source alpha byte itself is zero.
                    if (src1 != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + i];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0 * src1 + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst1 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));

                        // The result is gray = s + d - ((s*d + 255) >> 8), where s is the
                        // premultiplied source. For example, s = 64 and d = 128 give 64 + 128 - 32
                        // = 160.
                        activeContainer[versionToken + i] = dst0;
                    }
                }
            }
        }

        #endregion

        #region G8A Image Fill Render

        /// <summary>
        /// This is the constant-gray form. keywordsLength holds the gray value in bits 0-7 and its
        /// alpha in bits 8-15, which is a different packing from the color overloads. It is applied
        /// to activeWrapper one-byte destination pixels from versionToken, under the mask in
        /// colorHandle at currentContainer.
        /// </summary>
        internal override void DisposeSymbol(byte[] activeContainer, int versionToken, int activeWrapper, int keywordsLength, byte[] colorHandle, int currentContainer)
        {
            // As in the per-pixel gray overload, the destination is taken as opaque, so its
            // premultiply leaves each byte as read.
            byte dst1 = (byte)255;
            byte src0, src1, dst0;
            byte src0b;
            byte dst0b;

            for (int i = 0; i < activeWrapper; i++)
            {
                byte s_mask_current = colorHandle[currentContainer + i];

                // The gray value and its alpha are re-extracted from the packed value for each
                // pixel, so the mask scaling never carries over between pixels.
                if (s_mask_current != 0)
                {
                    // src
                    src0 = (byte)(keywordsLength & 0xFF);

                    // alpha
                    src1 = (byte)((keywordsLength >> 8) & 0xFF);

                    // image mask
                    if (s_mask_current < 255)
                    {
                        src0 = (byte)((src0 * s_mask_current + 255) >> 8);
                        src1 = (byte)((src1 * s_mask_current + 255) >> 8);
                    }

                    // A packed alpha of 0 skips the whole run; otherwise, only pixels with a zero
                    // mask are skipped.
                    if (src1 != 0)
                    {
                        // dest
                        dst0 = activeContainer[versionToken + i];

                        // Pre-multiply basic colors (src)
                        src0b = (byte)((src0 * src1 + 255) >> 8);

                        // Pre-multiply basic colors (dst)
                        dst0b = (byte)((dst0 * dst1 + 255) >> 8);

                        // Calculate and set new pixel
                        dst0 = (byte)(src0b + dst0b - ((src0b * dst0b + 255) >> 8));

                        // Only the one gray byte at versionToken + i is written; the mask array
                        // and the packed value are not modified.
                        activeContainer[versionToken + i] = dst0;
                    }
                }
            }
        }

        #endregion
    }
}
