/*
 * Composites source pixels onto a destination buffer in place with the hard-light blend on
 * premultiplied channels, weighted by a per-pixel 8-bit coverage mask. Every method walks
 * namesCount pixels. A coverage byte of 0 leaves the pixel untouched, a partial one scales every
 * source channel including alpha, and a source alpha of 0 after that skips the pixel as well.
 * Methods come in pairs: one reads a source pixel array from an offset, the other applies a single
 * packed ARGB colour to every pixel. The pairs differ by destination layout: packed ARGB ints,
 * 4-byte RGBA, 3-byte RGB treated as opaque, and 1-byte gray. No state is kept between calls, so
 * the methods can be called in any order.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides of ControlInfo that share one blend formula; between overloads only the pixel
    /// layout and the source of the colour change.
    /// </summary>
    internal class MethoselneNoer : ControlInfo
    {
        public MethoselneNoer()
        {
        }

        /// <summary>
        /// Blends a per-pixel ARGB source (handlerCollection from propStoreHeader) into a packed
        /// ARGB destination (keywordsAvailable from lastUserData), with one coverage byte per pixel
        /// in parentData from filterID. Each array is read at its offset plus i, so each must hold
        /// namesCount entries past its offset.
        /// </summary>
        internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            int i = 0;
            // Pixel i of all three arrays shares one index, so the destination, source and
            // coverage runs must line up pixel for pixel.
            while (i < namesCount)
            {
                // Zero coverage means the pixel lies outside the drawn area; skipping it avoids
                // both the work and any rounding change to the destination.
                if (parentData[filterID + i] != 0)
                {
                    // The uint cast makes the shift logical, so an alpha of 128 or more (stored as
                    // a negative int) still yields its byte without sign bits.
                    srcA = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 24) & 0xFF));
                    srcR = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 16) & 0xFF));
                    srcG = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 8) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 0) & 0xFF));

                    // Full coverage of 255 skips the multiply. Partial coverage uses (x*c+255)>>8
                    // as a fast divide by 255; for example, srcA 200 at coverage 128 gives
                    // (25600+255)>>8 = 100. Because of the +255, any nonzero channel times a
                    // nonzero coverage stays at least 1.
                    if (parentData[filterID + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*parentData[filterID + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*parentData[filterID + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                    }

                    // A source alpha of 0 here only comes from a stored alpha of 0, and such a
                    // pixel would add nothing, so the destination is left as it is.
                    if (srcA != 0)
                    {
                        maskA = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 24) & 0xFF));
                        maskR = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 16) & 0xFF));
                        maskG = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 8) & 0xFF));
                        maskB = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 0) & 0xFF));

                        // maskInv and srcInv weight the parts of the pixel covered by only the
                        // source or only the destination.
                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // Each channel picks its branch from the source: if twice the channel is
                        // below srcA it multiplies, otherwise it screens. For example, opaque
                        // source R 100 over opaque destination R 200 takes the first branch:
                        // 2*100*200 = 40000, >>8 = 156. Source R 200 over destination 100 takes
                        // the second: 65025 - 2*155*55 + 255 = 48230, >>8 = 188. The complement
                        // terms vanish when both alphas are 255.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // Result alpha is the union a + b - a*b/255; for example, 128 and 128 give
                        // 256 - 64 = 192. It is computed after the colour lines because they still
                        // need the old maskA.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        // Repacks in ARGB order. An alpha of 128 or more makes the int negative,
                        // which the uint casts on read account for.
                        keywordsAvailable[lastUserData + i] = (((int) maskA) << 24) + (((int) maskR) << 16) + (((int) maskG) << 8) + ((int) maskB);
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB colour in handlerCollection used for every pixel and
        /// coverage in propStoreHeader from parentData; the destination is packed ARGB ints from
        /// lastUserData.
        /// </summary>
        internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // The channels are unpacked again for each pixel because the coverage step
                    // below overwrites them with scaled values.
                    srcA = (byte) (((int) (((uint) handlerCollection) >> 24) & 0xFF));
                    srcR = (byte) (((int) (((uint) handlerCollection) >> 16) & 0xFF));
                    srcG = (byte) (((int) (((uint) handlerCollection) >> 8) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection) >> 0) & 0xFF));

                    // Coverage scales the alpha and the colour channels of the solid colour.
                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The destination is read only once the source is known to contribute.
                        maskA = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 24) & 0xFF));
                        maskR = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 16) & 0xFF));
                        maskG = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 8) & 0xFF));
                        maskB = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 0) & 0xFF));

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // Arithmetic identical to the per-pixel overload; only where srcR, srcG
                        // and srcB come from differs.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // Alpha union comes after the colours, which still need the old maskA.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        // Written back as packed ARGB to the same slot it was read from.
                        keywordsAvailable[lastUserData + i] = (((int) maskA) << 24) + (((int) maskR) << 16) + (((int) maskG) << 8) + ((int) maskB);
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Byte-array variant: source and destination are 4 bytes per pixel in R, G, B, A order, so
        /// pixel i starts at offset + 4*i, while coverage stays 1 byte per pixel at filterID + i.
        /// </summary>
        internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    // Alpha is the fourth byte here, whereas in the packed ints it is the high
                    // byte.
                    srcR = handlerCollection[propStoreHeader + 4*i];
                    srcG = handlerCollection[propStoreHeader + 4*i + 1];
                    srcB = handlerCollection[propStoreHeader + 4*i + 2];
                    srcA = handlerCollection[propStoreHeader + 4*i + 3];

                    // Same coverage scaling as the packed form, applied to all four channels.
                    if (parentData[filterID + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*parentData[filterID + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*parentData[filterID + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The destination uses the same R, G, B, A byte order as the source.
                        maskR = keywordsAvailable[lastUserData + 4*i];
                        maskG = keywordsAvailable[lastUserData + 4*i + 1];
                        maskB = keywordsAvailable[lastUserData + 4*i + 2];
                        maskA = keywordsAvailable[lastUserData + 4*i + 3];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // Hard-light blend per channel, with arithmetic identical to the
                        // packed-int overloads.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // maskA is updated last because the three colour lines read its old value.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        // All four bytes are written back, so the destination alpha grows wherever
                        // the source covers it.
                        keywordsAvailable[lastUserData + 4*i] = maskR;
                        keywordsAvailable[lastUserData + 4*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 4*i + 2] = maskB;
                        keywordsAvailable[lastUserData + 4*i + 3] = maskA;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Blends a solid packed ARGB colour into a 4-byte RGBA destination; the colour is unpacked
        /// from the int while the destination is addressed by bytes.
        /// </summary>
        internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Re-extracted for each pixel because coverage scaling overwrites these
                    // locals.
                    srcA = (byte) (((int) (((uint) handlerCollection) >> 24) & 0xFF));
                    srcR = (byte) (((int) (((uint) handlerCollection) >> 16) & 0xFF));
                    srcG = (byte) (((int) (((uint) handlerCollection) >> 8) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection) >> 0) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Pixel i starts at lastUserData + 4*i, with R first and A last.
                        maskR = keywordsAvailable[lastUserData + 4*i];
                        maskG = keywordsAvailable[lastUserData + 4*i + 1];
                        maskB = keywordsAvailable[lastUserData + 4*i + 2];
                        maskA = keywordsAvailable[lastUserData + 4*i + 3];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // Same per-channel hard-light arithmetic.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // Union of alphas; a source alpha of 255 yields 255 whatever the
                        // destination held, e.g. 255 + 128 - 128.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        keywordsAvailable[lastUserData + 4*i] = maskR;
                        keywordsAvailable[lastUserData + 4*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 4*i + 2] = maskB;
                        keywordsAvailable[lastUserData + 4*i + 3] = maskA;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Blends into a 3-byte RGB destination that has no alpha byte, so the destination is taken
        /// as fully opaque; the source is 4-byte RGBA as in the other byte overloads.
        /// </summary>
        internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            // With maskA fixed at 255, maskInv is 0, so the source-only term drops out and
            // maskAXsrcA is just srcA*255.
            const byte maskA = 0xFF;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    srcR = handlerCollection[propStoreHeader + 4*i];
                    srcG = handlerCollection[propStoreHeader + 4*i + 1];
                    srcB = handlerCollection[propStoreHeader + 4*i + 2];
                    srcA = handlerCollection[propStoreHeader + 4*i + 3];

                    if (parentData[filterID + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*parentData[filterID + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*parentData[filterID + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // The destination stride is 3 bytes, so pixel i starts at lastUserData +
                        // 3*i, while the source still uses 4*i.
                        maskR = keywordsAvailable[lastUserData + 3*i];
                        maskG = keywordsAvailable[lastUserData + 3*i + 1];
                        maskB = keywordsAvailable[lastUserData + 3*i + 2];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // Same hard-light formula with maskA at 255; for example, opaque source R
                        // 100 over destination 200 still gives 156, as in the ARGB case.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // Only the colour bytes are written, since there is no alpha slot to
                        // update.
                        keywordsAvailable[lastUserData + 3*i] = maskR;
                        keywordsAvailable[lastUserData + 3*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 3*i + 2] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Blends a solid packed ARGB colour into an opaque 3-byte RGB destination.
        /// </summary>
        internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            const byte maskA = 0xFF;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Unpacked for each pixel because the coverage step changes these values.
                    srcA = (byte) (((int) (((uint) handlerCollection) >> 24) & 0xFF));
                    srcR = (byte) (((int) (((uint) handlerCollection) >> 16) & 0xFF));
                    srcG = (byte) (((int) (((uint) handlerCollection) >> 8) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection) >> 0) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcR = (byte) ((((int) srcR)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcG = (byte) ((((int) srcG)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Three bytes per destination pixel, in R, G, B order.
                        maskR = keywordsAvailable[lastUserData + 3*i];
                        maskG = keywordsAvailable[lastUserData + 3*i + 1];
                        maskB = keywordsAvailable[lastUserData + 3*i + 2];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);
                        int maskAXsrcA = srcA*maskA;

                        // srcInv still matters here: a partly transparent source keeps that share
                        // of the destination channel.
                        maskR = (byte) (((2*srcR < srcA) ? (2*srcR*maskR + srcR*maskInv + maskR*srcInv) : (maskAXsrcA - 2*(maskA - maskR)*(srcA - srcR) + (srcR*maskInv) + (maskR*srcInv) + 255)) >> 8);
                        maskG = (byte) (((2*srcG < srcA) ? (2*srcG*maskG + srcG*maskInv + maskG*srcInv) : (maskAXsrcA - 2*(maskA - maskG)*(srcA - srcG) + (srcG*maskInv) + (maskG*srcInv) + 255)) >> 8);
                        maskB = (byte) (((2*srcB < srcA) ? (2*srcB*maskB + srcB*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcA - srcB) + (srcB*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        keywordsAvailable[lastUserData + 3*i] = maskR;
                        keywordsAvailable[lastUserData + 3*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 3*i + 2] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Gray variant: the destination is one byte per pixel and the source is two bytes per
        /// pixel; srcA gets the first byte, used below as the gray value, and srcB gets the second,
        /// used as its alpha.
        /// </summary>
        internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            // The destination has no alpha, so it counts as opaque and maskInv is 0.
            const byte maskA = 0xFF;
            byte maskB;
            byte srcA;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    srcA = handlerCollection[propStoreHeader + 2*i];
                    srcB = handlerCollection[propStoreHeader + 2*i + 1];

                    // Both bytes are scaled by coverage, as the colour channels are elsewhere in
                    // this class.
                    if (parentData[filterID + i] < 255)
                    {
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                    }

                    // srcB plays the alpha role, so a zero there skips the pixel.
                    if (srcB != 0)
                    {
                        maskB = keywordsAvailable[lastUserData + i];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);
                        // maskAXsrcA is srcB*255 because the destination is opaque.
                        int maskAXsrcA = srcB*maskA;

                        // Hard light with srcA as the channel and srcB as its alpha: if 2*srcA <
                        // srcB the destination is multiplied, otherwise screened. For example,
                        // opaque source value 100 over destination 200 gives 40000>>8 = 156.
                        maskB = (byte) (((2*srcA < srcB) ? (2*srcA*maskB + srcA*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcB - srcA) + (srcA*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        // Only the gray byte exists, so no alpha is written.
                        keywordsAvailable[lastUserData + i] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Solid-colour gray variant: handlerCollection packs the gray value in its low byte and
        /// the alpha in bits 8 to 15.
        /// </summary>
        internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            const byte maskA = 0xFF;
            byte maskB;
            byte srcA;
            byte srcB;

            int i = 0;
            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Extracted for each pixel because coverage scaling overwrites both.
                    srcA = (byte) (((int) (((uint) handlerCollection) >> 0) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection) >> 8) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                        srcA = (byte) ((((int) srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    // A zero alpha after coverage scaling means the source adds nothing.
                    if (srcB != 0)
                    {
                        maskB = keywordsAvailable[lastUserData + i];

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);
                        int maskAXsrcA = srcB*maskA;

                        // Same gray hard-light step as the array-source overload.
                        maskB = (byte) (((2*srcA < srcB) ? (2*srcA*maskB + srcA*maskInv + maskB*srcInv) : (maskAXsrcA - 2*(maskA - maskB)*(srcB - srcA) + (srcA*maskInv) + (maskB*srcInv) + 255)) >> 8);

                        keywordsAvailable[lastUserData + i] = maskB;
                    }
                }
                ++i;
            }
        }
    }
}
