/*
 * Blends source pixels onto destination pixels with the hard light formula, in integer arithmetic.
 * There is one overload for each pair of layouts: packed ARGB ints, 4-byte RGBA, opaque 3-byte RGB
 * and opaque 1-byte gray destinations, each fed either from a source array or from a single
 * colour. Every overload walks the given number of pixels and skips any pixel whose mask byte is
 * 0. When the mask is below 255 it scales the source channels by it, skips sources whose alpha is
 * then 0, and writes the result in place over the destination. No fields are read; each call works
 * only on the arrays and offsets it is given, and offsets plus count must stay inside those
 * arrays.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Blends pixels using the hard light blend mode.
    /// </summary>
    internal class ControlDictionary 
        : NodeEventArgs
    {
        #region Methods

        #region Public Methods

        #region Constructor

        /// <summary>
        /// Represents the control dictionary constructor.
        /// </summary> 
        public ControlDictionary()
        {
        }

        #endregion
        
        #region HidePackage

        /// <summary>
        /// Blends packed ARGB source pixels onto packed ARGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination pixels.</param>
        /// <param name="lastUserData">Index of the first destination pixel.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source pixels.</param>
        /// <param name="previousQuery">Index of the first source pixel.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void HidePackage(
            int[] containerToken,
            int lastUserData,
            int lockHeader,
            int[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // Channel bytes of the current pixel; the destination bytes are overwritten with the
            // blended result before being packed back.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            // Each iteration handles pixel i, with one int per pixel in both arrays and one mask
            // byte per pixel, so a count of zero or less leaves the destination unchanged.
            for (int i = 0; i < lockHeader; i++)
            {
                // A mask byte of 0 skips the pixel entirely, leaving the destination untouched
                // without reading the source.
                if (nextColor[parentGenerator + i] > 0)
                {
                    // Alpha comes from bits 24 to 31, then red, green and blue from the lower
                    // bytes; the & 255 drops the sign bits that the shift of a negative int
                    // carries in.
                    srcA = (byte)(firstKeywords[previousQuery + i] >> 24 & 255);
                    srcR = (byte)(firstKeywords[previousQuery + i] >> 16 & 255);
                    srcG = (byte)(firstKeywords[previousQuery + i] >> 8 & 255);
                    srcB = (byte)(firstKeywords[previousQuery + i] & 255);

                    // A full mask of 255 keeps the source as it is; smaller values scale all four
                    // channels together.
                    if (nextColor[parentGenerator + i] < 255)
                    {
                        // Adding 255 before dividing by 256 keeps any nonzero alpha nonzero, e.g.
                        // alpha 1 with mask 1 gives (1 + 255) >> 8 = 1, so srcA is 0 after this
                        // only if the source alpha was 0.
                        srcA = (byte)((srcA * nextColor[parentGenerator + i] + 255) >> 8);
                        srcR = (byte)((srcR * nextColor[parentGenerator + i] + 255) >> 8);
                        srcG = (byte)((srcG * nextColor[parentGenerator + i] + 255) >> 8);
                        srcB = (byte)((srcB * nextColor[parentGenerator + i] + 255) >> 8);
                    }

                    // Fully transparent sources leave the destination pixel unchanged.
                    if (srcA > 0)
                    {
                        // The destination uses the same ARGB bit layout as the source.
                        dstA = (byte)(containerToken[lastUserData + i] >> 24 & 255);

                        dstR = (byte)(containerToken[lastUserData + i] >> 16 & 255);
                        dstG = (byte)(containerToken[lastUserData + i] >> 8 & 255);
                        dstB = (byte)(containerToken[lastUserData + i] & 255);

                        // 255 stands for full opacity, so these complements are one minus alpha on
                        // the 0 to 255 scale.
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        // Product of both alphas on a 0 to 65025 scale, used only by the light
                        // branch below.
                        int alphaProduct = srcA * dstA;

                        // Hard light on one channel, worked at 255 times 255 and divided by 256.
                        // When twice the source is below its alpha, the dark branch multiplies:
                        // src 100 over dst 200, both alphas 255, gives 40000 >> 8 = 156. Otherwise
                        // the light branch screens: src 200 over dst 100 gives (65025 - 17050 +
                        // 255) >> 8 = 188. Both branches add the part of each colour that the
                        // other's alpha does not cover.
                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        // Each channel chooses its branch on its own, by comparing twice its
                        // source value with srcA.
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));
                        // Result alpha is the union src + dst - src * dst, e.g. 128 and 128 give
                        // 128 + 128 - 64 = 192; it must come after the colour lines, which still
                        // read the old dstA.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        // Adding the shifted bytes equals OR-ing them because the fields do not
                        // overlap; an alpha of 128 or more gives a negative int.
                        containerToken[lastUserData + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed ARGB color onto packed ARGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination pixels.</param>
        /// <param name="lastUserData">Index of the first destination pixel.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void HidePackage(
            int[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            // Declared outside the loop; the source channels are refilled from the colour on every
            // masked pixel.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            // One destination int and one mask byte per pixel; the single colour serves as the
            // source for every pixel.
            for (int i = 0; i < lockHeader; i++)
            {
                // Unmasked pixels are skipped before the colour is even unpacked.
                if (previousQuery[nextColor + i] > 0)
                {
                    // Unpacked inside the loop since the mask scaling below changes these same
                    // locals.
                    srcA = (byte)(firstKeywords >> 24 & 255);
                    srcR = (byte)(firstKeywords >> 16 & 255);
                    srcG = (byte)(firstKeywords >> 8 & 255);
                    srcB = (byte)(firstKeywords & 255);

                    // Only partial coverage rescales the channels, e.g. colour alpha 255 and mask
                    // 64 give (16320 + 255) >> 8 = 64.
                    if (previousQuery[nextColor + i] < 255)
                    {
                        srcA = (byte)((srcA * previousQuery[nextColor + i] + 255) >> 8);
                        srcR = (byte)((srcR * previousQuery[nextColor + i] + 255) >> 8);
                        srcG = (byte)((srcG * previousQuery[nextColor + i] + 255) >> 8);
                        srcB = (byte)((srcB * previousQuery[nextColor + i] + 255) >> 8);
                    }

                    // Only a colour with alpha 0 fails here, because mask scaling never drives a
                    // nonzero alpha to 0.
                    if (srcA > 0)
                    {
                        dstA = (byte)(containerToken[lastUserData + i] >> 24 & 255);

                        dstR = (byte)(containerToken[lastUserData + i] >> 16 & 255);
                        dstG = (byte)(containerToken[lastUserData + i] >> 8 & 255);
                        dstB = (byte)(containerToken[lastUserData + i] & 255);

                        // From here on the arithmetic is the same as in the per-pixel packed
                        // overload: hard light on the three colours, then the alpha union.
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        // Written back as ARGB into the slot it was read from.
                        containerToken[lastUserData + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto 4-byte RGBA destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void HidePackage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // Channel bytes of one pixel, read from and written to the byte arrays.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            // Pixel i spans bytes 4i to 4i + 3 past the start offsets, while the mask still
            // advances one byte per pixel; the mask offset counts pixels, the other two count
            // bytes.
            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    // Bytes are stored as R, G, B, A, so alpha is at offset 3, unlike the packed
                    // int where it is the top byte.
                    srcR = firstKeywords[previousQuery + 4 * i];
                    srcG = firstKeywords[previousQuery + 4 * i + 1];
                    srcB = firstKeywords[previousQuery + 4 * i + 2];
                    srcA = firstKeywords[previousQuery + 4 * i + 3];

                    // Same mask scaling as the packed variant, applied to all four bytes.
                    if (nextColor[parentGenerator + i] < 255)
                    {
                        srcA = (byte)((srcA * nextColor[parentGenerator + i] + 255) >> 8);
                        srcR = (byte)((srcR * nextColor[parentGenerator + i] + 255) >> 8);
                        srcG = (byte)((srcG * nextColor[parentGenerator + i] + 255) >> 8);
                        srcB = (byte)((srcB * nextColor[parentGenerator + i] + 255) >> 8);
                    }

                    // Zero alpha here means the source byte alpha was 0; the pixel is left as it
                    // is.
                    if (srcA > 0)
                    {
                        // The destination uses the same R, G, B, A byte order.
                        dstR = containerToken[lastUserData + 4 * i];
                        dstG = containerToken[lastUserData + 4 * i + 1];
                        dstB = containerToken[lastUserData + 4 * i + 2];
                        dstA = containerToken[lastUserData + 4 * i + 3];

                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        // Same hard light arithmetic as the packed overloads, so equal channel
                        // values blend to equal results.
                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));
                        // Must follow the colour lines, which still read the old dstA.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        // Written back byte by byte in R, G, B, A order over the bytes just read.
                        containerToken[lastUserData + 4 * i] = dstR;
                        containerToken[lastUserData + 4 * i + 1] = dstG;
                        containerToken[lastUserData + 4 * i + 2] = dstB;
                        containerToken[lastUserData + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed ARGB color onto 4-byte RGBA destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void HidePackage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            // Only srcA is declared out here; the colour channels are declared fresh inside the
            // loop.
            byte dstA,
                dstR,
                dstG,
                dstB,
                srcA;

            // The destination advances 4 bytes per pixel and the mask 1 byte.
            for (int i = 0; i < lockHeader; i++)
            {
                if (previousQuery[nextColor + i] > 0)
                {
                    // The colour is reloaded on every pixel because the previous pixel's mask
                    // scaling overwrote it.
                    srcA = (byte)(firstKeywords >> 24 & 255);
                    // Unpacked from the ARGB int layout, but the result below is stored as R, G,
                    // B, A bytes.
                    byte srcR = (byte)(firstKeywords >> 16 & 255);
                    byte srcG = (byte)(firstKeywords >> 8 & 255);
                    byte srcB = (byte)(firstKeywords & 255);

                    // Below 255 the colour is scaled by the mask; at 255 it is drawn with its own
                    // alpha.
                    if (previousQuery[nextColor + i] < 255)
                    {
                        srcA = (byte)((srcA * previousQuery[nextColor + i] + 255) >> 8);
                        srcR = (byte)((srcR * previousQuery[nextColor + i] + 255) >> 8);
                        srcG = (byte)((srcG * previousQuery[nextColor + i] + 255) >> 8);
                        srcB = (byte)((srcB * previousQuery[nextColor + i] + 255) >> 8);
                    }

                    // Only a colour alpha of 0 fails this test, since masking keeps any nonzero
                    // alpha nonzero.
                    if (srcA > 0)
                    {
                        dstR = containerToken[lastUserData + 4 * i];
                        dstG = containerToken[lastUserData + 4 * i + 1];
                        dstB = containerToken[lastUserData + 4 * i + 2];
                        dstA = containerToken[lastUserData + 4 * i + 3];

                        // From here the arithmetic matches the other 4-byte overload.
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 255) >> 8));
                        // Stored in R, G, B, A order, not the A, R, G, B order of the int the
                        // colour came from.
                        containerToken[lastUserData + 4 * i] = dstR;
                        containerToken[lastUserData + 4 * i + 1] = dstG;
                        containerToken[lastUserData + 4 * i + 2] = dstB;
                        containerToken[lastUserData + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 4-byte RGBA source pixels onto opaque 3-byte RGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void DisconnectPage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // The destination has no alpha byte and is treated as fully opaque, so invDstA below
            // is 0 and every term weighted by it drops out.
            const byte dstA = 255;

            byte dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            // Source pixel i starts at byte 4i, destination pixel i at byte 3i, and its mask byte
            // at i.
            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    // Source bytes are R, G, B, A, with alpha at offset 3.
                    srcR = firstKeywords[previousQuery + 4 * i];
                    srcG = firstKeywords[previousQuery + 4 * i + 1];
                    srcB = firstKeywords[previousQuery + 4 * i + 2];
                    srcA = firstKeywords[previousQuery + 4 * i + 3];

                    if (nextColor[parentGenerator + i] < 255)
                    {
                        srcA = (byte)((srcA * nextColor[parentGenerator + i] + 255) >> 8);
                        srcR = (byte)((srcR * nextColor[parentGenerator + i] + 255) >> 8);
                        srcG = (byte)((srcG * nextColor[parentGenerator + i] + 255) >> 8);
                        srcB = (byte)((srcB * nextColor[parentGenerator + i] + 255) >> 8);
                    }

                    // A source whose alpha is 0 leaves the pixel unchanged.
                    if (srcA > 0)
                    {
                        // Destination pixels are three bytes, R, G, B, with no alpha to read.
                        dstR = containerToken[lastUserData + 3 * i];

                        dstG = containerToken[lastUserData + 3 * i + 1];
                        dstB = containerToken[lastUserData + 3 * i + 2];

                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        // With dstA fixed at 255 this is srcA * 255, so the light branch reduces
                        // to 255 * srcA - 2 * (255 - dst) * (srcA - src) plus the uncovered
                        // destination term.
                        int alphaProduct = srcA * dstA;

                        // With a half-opaque source, srcA 128 and src 50 take the dark branch: 2 *
                        // 50 * 200 + 200 * 127 = 45400 over dst 200, and 45400 >> 8 = 177.
                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));
                        // Only the three colour bytes are written; this layout stores no result
                        // alpha.
                        containerToken[lastUserData + 3 * i] = dstR;
                        containerToken[lastUserData + 3 * i + 1] = dstG;
                        containerToken[lastUserData + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single packed ARGB color onto opaque 3-byte RGB destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source color.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void DisconnectPage(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            // Opaque destination, as in the byte-source overload above.
            const byte dstA = 255;

            byte dstR,
                dstG,
                dstB,
                srcA,
                srcR,
                srcG,
                srcB;

            // The colour comes from the argument; the destination advances 3 bytes and the mask 1
            // byte per pixel.
            for (int i = 0; i < lockHeader; i++)
            {
                if (previousQuery[nextColor + i] > 0)
                {
                    // Unpacked per pixel since the mask scaling below overwrites these locals.
                    srcA = (byte)(firstKeywords >> 24 & 255);
                    srcR = (byte)(firstKeywords >> 16 & 255);
                    srcG = (byte)(firstKeywords >> 8 & 255);
                    srcB = (byte)(firstKeywords & 255);

                    if (previousQuery[nextColor + i] < 255)
                    {
                        srcA = (byte)((srcA * previousQuery[nextColor + i] + 255) >> 8);
                        srcR = (byte)((srcR * previousQuery[nextColor + i] + 255) >> 8);
                        srcG = (byte)((srcG * previousQuery[nextColor + i] + 255) >> 8);
                        srcB = (byte)((srcB * previousQuery[nextColor + i] + 255) >> 8);
                    }

                    // Skipped only when the colour's own alpha is 0.
                    if (srcA > 0)
                    {
                        // R, G, B byte order, the same as in the 3-byte overload above.
                        dstR = containerToken[lastUserData + 3 * i];

                        dstG = containerToken[lastUserData + 3 * i + 1];
                        dstB = containerToken[lastUserData + 3 * i + 2];

                        // invDstA is always 0 here, and alphaProduct is srcA * 255.
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        // Light-branch example: srcA 128 and src 100 over dst 60 give 32640 - 2 *
                        // 195 * 28 + 60 * 127 + 255 = 29595, and 29595 >> 8 = 115.
                        dstR = (byte)((((2 * srcR) < srcA ? (2 * srcR * dstR + srcR * invDstA + dstR * invSrcA) : (alphaProduct - 2 * (dstA - dstR) * (srcA - srcR) + srcR * invDstA + dstR * invSrcA + 255)) >> 8));
                        dstG = (byte)((((2 * srcG) < srcA ? (2 * srcG * dstG + srcG * invDstA + dstG * invSrcA) : (alphaProduct - 2 * (dstA - dstG) * (srcA - srcG) + srcG * invDstA + dstG * invSrcA + 255)) >> 8));
                        dstB = (byte)((((2 * srcB) < srcA ? (2 * srcB * dstB + srcB * invDstA + dstB * invSrcA) : (alphaProduct - 2 * (dstA - dstB) * (srcA - srcB) + srcB * invDstA + dstB * invSrcA + 255)) >> 8));

                        // Writes the three colour bytes back; nothing else in the array is
                        // touched.
                        containerToken[lastUserData + 3 * i] = dstR;
                        containerToken[lastUserData + 3 * i + 1] = dstG;
                        containerToken[lastUserData + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Blends 2-byte gray-alpha source pixels onto opaque 1-byte gray destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source bytes.</param>
        /// <param name="previousQuery">Index of the first source byte.</param>
        /// <param name="nextColor">Mask values.</param>
        /// <param name="parentGenerator">Index of the first mask value.</param>
        internal override void CopyClient(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            byte[] firstKeywords,
            int previousQuery,
            byte[] nextColor,
            int parentGenerator)
        {
            // The 1-byte gray destination has no alpha and is blended as opaque.
            const byte dstA = 255;

            // One gray channel plus alpha, so the hard light formula runs once per pixel instead
            // of three times.
            byte dstGray,
                srcA,
                srcGray;

            // The source steps 2 bytes per pixel; the destination and mask step 1 byte each.
            for (int i = 0; i < lockHeader; i++)
            {
                if (nextColor[parentGenerator + i] > 0)
                {
                    // Gray is the even byte and alpha the odd byte of each source pair.
                    srcGray = firstKeywords[previousQuery + 2 * i];

                    srcA = firstKeywords[previousQuery + 2 * i + 1];

                    // Mask scaling applies to gray and alpha alike.
                    if (nextColor[parentGenerator + i] < 255)
                    {
                        srcA = (byte)((srcA * nextColor[parentGenerator + i] + 255) >> 8);
                        srcGray = (byte)((srcGray * nextColor[parentGenerator + i] + 255) >> 8);
                    }

                    // Pixels whose source alpha is 0 are not touched.
                    if (srcA > 0)
                    {
                        // The destination index is lastUserData + i, since each gray pixel is one
                        // byte.
                        dstGray = containerToken[lastUserData + i];

                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        // Same formula as for the colour channels with dstA 255: gray 60 at alpha
                        // 255 over gray 200 takes the dark branch, 2 * 60 * 200 = 24000, and 24000
                        // >> 8 = 93.
                        dstGray = (byte)((((2 * srcGray) < srcA ? (2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA) : (alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255)) >> 8));
                        // No alpha is stored; only the gray byte changes.
                        containerToken[lastUserData + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a single gray-alpha color onto opaque 1-byte gray destination pixels through a mask.
        /// </summary>
        /// <param name="containerToken">Destination bytes.</param>
        /// <param name="lastUserData">Index of the first destination byte.</param>
        /// <param name="lockHeader">Number of pixels to blend.</param>
        /// <param name="firstKeywords">Source color, alpha in bits 8-15 and gray in bits 0-7.</param>
        /// <param name="previousQuery">Mask values.</param>
        /// <param name="nextColor">Index of the first mask value.</param>
        internal override void CopyClient(
            byte[] containerToken,
            int lastUserData,
            int lockHeader,
            int firstKeywords,
            byte[] previousQuery,
            int nextColor)
        {
            // Opaque gray destination, as in the overload above.
            const byte dstA = 255;

            byte dstGray,
                srcA,
                srcGray;

            // The destination and the mask each step one byte per pixel.
            for (int i = 0; i < lockHeader; i++)
            {
                // A zero mask byte skips the pixel.
                if (previousQuery[nextColor + i] > 0)
                {
                    // Alpha is taken from bits 8 to 15, not from the top byte as in the ARGB
                    // overloads; bits above 15 are ignored.
                    srcA = (byte)(firstKeywords >> 8 & 255);

                    srcGray = (byte)(firstKeywords & 255);

                    // Scaling happens only when the mask is partial, as in the other overloads.
                    if (previousQuery[nextColor + i] < 255)
                    {
                        srcA = (byte)((srcA * previousQuery[nextColor + i] + 255) >> 8);
                        srcGray = (byte)((srcGray * previousQuery[nextColor + i] + 255) >> 8);
                    }

                    // Only a colour alpha of 0 is skipped, since masking keeps any nonzero alpha
                    // nonzero.
                    if (srcA > 0)
                    {
                        dstGray = containerToken[lastUserData + i];

                        // invDstA is 0 and alphaProduct is srcA * 255, because dstA is fixed.
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;

                        // Light-branch example: gray 200 at alpha 255 over gray 50 gives 65025 - 2
                        // * 205 * 55 + 255 = 42730, and 42730 >> 8 = 166.
                        dstGray = (byte)((((2 * srcGray) < srcA ? (2 * srcGray * dstGray + srcGray * invDstA + dstGray * invSrcA) : (alphaProduct - 2 * (dstA - dstGray) * (srcA - srcGray) + srcGray * invDstA + dstGray * invSrcA + 255)) >> 8));
                        // Writes the blended gray back in place.
                        containerToken[lastUserData + i] = dstGray;
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
