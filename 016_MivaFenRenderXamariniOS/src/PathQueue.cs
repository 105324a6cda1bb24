/*
 * Composites source pixels onto a destination buffer in place with the lighten blend. Each colour
 * channel keeps the larger of the two alpha-weighted values, plus the parts covered by only one
 * layer. Coverage scales only the source alpha. Source and destination colours are each multiplied
 * by their own alpha before blending, so stored colours are read as straight values. Each method
 * walks namesCount pixels, skipping those with zero coverage or a zero resulting source alpha.
 * Overloads pair a per-pixel source array with a single packed colour and cover packed ARGB,
 * 4-byte RGBA, opaque 3-byte RGB, 1-byte gray and 2-byte gray-plus-alpha destinations.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Overrides of ControlInfo that differ only in pixel layout and in where the colour comes
    /// from; none of them keeps state.
    /// </summary>
    internal class PathQueue : ControlInfo
    {
        public PathQueue()
        {
        }

        /// <summary>
        /// Blends a per-pixel ARGB source in handlerCollection from propStoreHeader into packed
        /// ARGB ints in keywordsAvailable from lastUserData, with coverage bytes in parentData from
        /// filterID; all three are indexed by their offset plus i.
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
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
            int i = 0;

            while (i < namesCount)
            {
                // Zero coverage leaves the pixel untouched.
                if (parentData[filterID + i] != 0)
                {
                    // The uint cast keeps the shift logical, so high alpha values do not bring in
                    // sign bits.
                    srcA = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 24) & 0xFF));
                    srcR = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 16) & 0xFF));
                    srcG = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 8) & 0xFF));
                    srcB = (byte) (((int) (((uint) handlerCollection[propStoreHeader + i]) >> 0) & 0xFF));

                    // Only alpha is scaled here; the colour picks up the coverage later through
                    // srcTmp, which multiplies by the scaled srcA. For example, alpha 255 at
                    // coverage 128 becomes (32640+255)>>8 = 128.
                    if (parentData[filterID + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                    }

                    // Scaling cannot turn a nonzero alpha into 0 (the +255 keeps it at least 1),
                    // so this only skips fully transparent source pixels.
                    if (srcA != 0)
                    {
                        // Premultiplies the source colour; for example, R 200 at alpha 128 gives
                        // (25600+255)>>8 = 100.
                        srcTmpR = (byte) ((((int) srcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) srcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) srcB)*srcA + 255) >> 8);

                        maskA = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 24) & 0xFF));
                        maskR = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 16) & 0xFF));
                        maskG = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 8) & 0xFF));
                        maskB = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 0) & 0xFF));

                        // Premultiplies the destination colour by its own alpha the same way, so
                        // both sides of the blend are in the same form.
                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        // Complements for the regions covered by only one layer.
                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // Lighten per channel: max(Sp*Da, Dp*Sa) plus Sp*(255-Da) and Dp*(255-Sa).
                        // Because + binds tighter than >>, the whole sum plus 255 is shifted. For
                        // example, opaque source R 200 over opaque destination R 100 gives
                        // max(51000, 25500) + 0 + 0 + 255 = 51255, >>8 = 200.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        // The alpha union is computed last because the colour lines need the old
                        // maskA.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        // The blended channels are stored as they are, next to the new alpha, and
                        // packed back as ARGB.
                        keywordsAvailable[lastUserData + i] = (((int) maskA) << 24) + (((int) maskR) << 16) + (((int) maskG) << 8) + ((int) maskB);
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Uses a solid packed ARGB colour for every pixel, with coverage in propStoreHeader from
        /// parentData and a packed ARGB destination.
        /// </summary>
        internal override void DisposeResource(int[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            // The colour channels never change inside the loop, so they are unpacked once; the
            // signed shift is harmless because & 0xFF drops any sign bits.
            byte tmpSrcR = (byte)((((int)handlerCollection >> 16) & 0xFF));
            byte tmpSrcG = (byte)((((int)handlerCollection >> 8) & 0xFF));
            byte tmpSrcB = (byte)((((int)handlerCollection >> 0) & 0xFF));

            byte srcA;
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
            int i = 0;

            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Alpha is reset from the packed colour for every pixel, since the coverage
                    // step below overwrites it.
                    srcA = (byte) ((((int) handlerCollection >> 24) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int)srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        // Premultiplies the fixed colour by this pixel's alpha.
                        srcTmpR = (byte) ((((int) tmpSrcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) tmpSrcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) tmpSrcB)*srcA + 255) >> 8);

                        maskA = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 24) & 0xFF));
                        maskR = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 16) & 0xFF));
                        maskG = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 8) & 0xFF));
                        maskB = (byte) (((int) (((uint) keywordsAvailable[lastUserData + i]) >> 0) & 0xFF));

                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // Same lighten step as the per-pixel overload.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        keywordsAvailable[lastUserData + i] = (((int) maskA) << 24) + (((int) maskR) << 16) + (((int) maskG) << 8) + ((int) maskB);
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Byte-array form with 4 bytes per pixel in R, G, B, A order for source and destination;
        /// coverage stays one byte per pixel.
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
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
            int i = 0;

            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    // Alpha is the fourth byte of each pixel.
                    srcR = handlerCollection[propStoreHeader + 4*i];
                    srcG = handlerCollection[propStoreHeader + 4*i + 1];
                    srcB = handlerCollection[propStoreHeader + 4*i + 2];
                    srcA = handlerCollection[propStoreHeader + 4*i + 3];

                    // Coverage reaches the colour only through srcA in the premultiply below.
                    if (parentData[filterID + i] < 255)
                    {
                        srcA = (byte) ((((int) srcA)*parentData[filterID + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcTmpR = (byte) ((((int) srcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) srcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) srcB)*srcA + 255) >> 8);

                        // Destination pixel i starts at lastUserData + 4*i.
                        maskR = keywordsAvailable[lastUserData + 4*i];
                        maskG = keywordsAvailable[lastUserData + 4*i + 1];
                        maskB = keywordsAvailable[lastUserData + 4*i + 2];
                        maskA = keywordsAvailable[lastUserData + 4*i + 3];

                        // The destination colour is premultiplied by its alpha; a destination
                        // alpha of 0 makes all three values 0.
                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // With a destination alpha of 0, maskInv is 255 and the result is about
                        // the premultiplied source; for example, srcTmpR 100 gives (25500+255)>>8
                        // = 100.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        // Union of alphas, updated after the colour lines.
                        maskA = (byte) (srcA + maskA - ((srcA*maskA + 255) >> 8));

                        // Writes all four bytes back in R, G, B, A order.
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
        /// Blends a solid packed ARGB colour into a 4-byte RGBA destination.
        /// </summary>
        internal override void DisposeResource(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte maskA;
            byte maskR;
            byte maskG;
            byte maskB;
            // The colour is unpacked once, since the loop never changes it.
            byte tmpSrcR = (byte)((((int)handlerCollection >> 16) & 0xFF));
            byte tmpSrcG = (byte)((((int)handlerCollection >> 8) & 0xFF));
            byte tmpSrcB = (byte)((((int)handlerCollection >> 0) & 0xFF));

            byte srcA;
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
            int i = 0;

            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Alpha is re-read for each pixel because coverage scaling overwrites it.
                    srcA = (byte) ((((int) handlerCollection >> 24) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int)srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcTmpR = (byte) ((((int) tmpSrcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) tmpSrcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) tmpSrcB)*srcA + 255) >> 8);

                        // Four-byte stride, with R first and A last.
                        maskR = keywordsAvailable[lastUserData + 4*i];
                        maskG = keywordsAvailable[lastUserData + 4*i + 1];
                        maskB = keywordsAvailable[lastUserData + 4*i + 2];
                        maskA = keywordsAvailable[lastUserData + 4*i + 3];

                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // Same lighten step.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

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
        /// RGB destination with 3 bytes per pixel and no alpha byte; the source is 4-byte RGBA.
        /// </summary>
        internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            // Opaque destination: maskInv becomes 0 and the source-only term drops out.
            const byte maskA = 0xFF;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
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
                    }

                    if (srcA != 0)
                    {
                        srcTmpR = (byte) ((((int) srcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) srcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) srcB)*srcA + 255) >> 8);

                        // The destination stride is 3 while the source stride is 4.
                        maskR = keywordsAvailable[lastUserData + 3*i];
                        maskG = keywordsAvailable[lastUserData + 3*i + 1];
                        maskB = keywordsAvailable[lastUserData + 3*i + 2];

                        // With maskA at 255 this rounds back to the same value; for example, 100
                        // gives (25500+255)>>8 = 100.
                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // Lighten against an opaque backdrop: max(Sp*255, D*Sa) + D*(255-Sa). For
                        // example, source R 200 at alpha 128 (srcTmpR 100) over 50 gives
                        // max(25500, 6400) + 50*127 + 255 = 32105, >>8 = 125.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        // Only the colour bytes exist, so no alpha is stored.
                        keywordsAvailable[lastUserData + 3*i] = maskR;
                        keywordsAvailable[lastUserData + 3*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 3*i + 2] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Blends a solid packed colour over an opaque 3-byte RGB destination.
        /// </summary>
        internal override void InsertBookmark(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            const byte maskA = 0xFF;
            byte maskR;
            byte maskG;
            byte maskB;
            byte srcA;
            byte srcTmpR;
            byte srcTmpG;
            byte srcTmpB;
            byte maskTmpR;
            byte maskTmpG;
            byte maskTmpB;
            // The colour is unpacked once; only alpha changes from pixel to pixel.
            byte tmpSrcR = (byte)((((int)handlerCollection >> 16) & 0xFF));
            byte tmpSrcG = (byte)((((int)handlerCollection >> 8) & 0xFF));
            byte tmpSrcB = (byte)((((int)handlerCollection >> 0) & 0xFF));

            int i = 0;

            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Reset for each pixel because coverage scaling overwrites srcA.
                    srcA = (byte) ((((int) handlerCollection >> 24) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcA = (byte) ((((int)srcA)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcA != 0)
                    {
                        srcTmpR = (byte) ((((int) tmpSrcR)*srcA + 255) >> 8);
                        srcTmpG = (byte) ((((int) tmpSrcG)*srcA + 255) >> 8);
                        srcTmpB = (byte) ((((int) tmpSrcB)*srcA + 255) >> 8);

                        maskR = keywordsAvailable[lastUserData + 3*i];
                        maskG = keywordsAvailable[lastUserData + 3*i + 1];
                        maskB = keywordsAvailable[lastUserData + 3*i + 2];

                        maskTmpR = (byte) ((((int) maskR)*maskA + 255) >> 8);
                        maskTmpG = (byte) ((((int) maskG)*maskA + 255) >> 8);
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcA);

                        // Same lighten step as the array-source RGB overload.
                        maskR = (byte) (Math.Max((int) srcTmpR*maskA, maskTmpR*srcA) + srcTmpR*maskInv + maskTmpR*srcInv + 255 >> 8);
                        maskG = (byte) (Math.Max((int) srcTmpG*maskA, maskTmpG*srcA) + srcTmpG*maskInv + maskTmpG*srcInv + 255 >> 8);
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcA) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        keywordsAvailable[lastUserData + 3*i] = maskR;
                        keywordsAvailable[lastUserData + 3*i + 1] = maskG;
                        keywordsAvailable[lastUserData + 3*i + 2] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Gray destination with one byte per pixel, treated as opaque. The source is two bytes per
        /// pixel: srcA takes the first byte as the value and srcB the second as the alpha.
        /// </summary>
        internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            const byte maskA = 0xFF;
            byte maskB;
            byte srcA;
            byte srcB;
            byte srcTmpB;
            byte maskTmpB;

            int i = 0;

            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    srcA = handlerCollection[propStoreHeader + 2*i];
                    srcB = handlerCollection[propStoreHeader + 2*i + 1];

                    // Only srcB, in the alpha role, is scaled by coverage.
                    if (parentData[filterID + i] < 255)
                    {
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                    }

                    // srcB serves as the alpha, so a zero there skips the pixel.
                    if (srcB != 0)
                    {
                        // Premultiplies the source value srcA by the alpha srcB.
                        srcTmpB = (byte) ((((int) srcA)*srcB + 255) >> 8);
                        maskB = keywordsAvailable[lastUserData + i];

                        // maskA is 255, so this leaves the destination value unchanged.
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);

                        // Lighten on one channel, with srcB in the alpha role.
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcB) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        // Only the gray byte is written.
                        keywordsAvailable[lastUserData + i] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Solid gray: handlerCollection holds the value in its low byte and the alpha in bits 8 to
        /// 15.
        /// </summary>
        internal override void FreeControl(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            const byte maskA = 0xFF;
            byte maskB;
            byte srcTmpB;
            byte srcB;
            // The value is the same for all pixels, so it is extracted once.
            byte srcTmpB_ = (byte)((((int)handlerCollection >> 0) & 0xFF));
            byte maskTmpB;

            int i = 0;

            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Alpha is reset for each pixel before coverage scaling.
                    srcB = (byte) ((((int) handlerCollection >> 8) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcB != 0)
                    {
                        // Premultiplies the fixed value by this pixel's alpha.
                        srcTmpB = (byte) ((((int) srcTmpB_)*srcB + 255) >> 8);
                        maskB = keywordsAvailable[lastUserData + i];

                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);

                        // Same lighten step as the array-source gray overload.
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcB) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        keywordsAvailable[lastUserData + i] = maskB;
                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Gray-plus-alpha destination: two bytes per pixel, with maskB the value at 2*i and maskA
        /// the alpha at 2*i+1. The source uses the same two-byte layout, with srcA the value and
        /// srcB the alpha.
        /// </summary>
        internal override void ReduceDialog(byte[] keywordsAvailable, int lastUserData, int namesCount, byte[] handlerCollection, int propStoreHeader, byte[] parentData, int filterID)
        {
            byte maskA;
            byte maskB;
            byte srcA;
            byte srcB;

            byte srcTmpB;
            byte maskTmpB;
            int i = 0;

            while (i < namesCount)
            {
                if (parentData[filterID + i] != 0)
                {
                    srcA = handlerCollection[propStoreHeader + 2*i];
                    srcB = handlerCollection[propStoreHeader + 2*i + 1];

                    if (parentData[filterID + i] < 255)
                    {
                        // Coverage scales only the alpha byte.
                        srcB = (byte) ((((int) srcB)*parentData[filterID + i] + 255) >> 8);
                    }

                    if (srcB != 0)
                    {
                        // srcTmpB is the source value premultiplied by its alpha.
                        srcTmpB = (byte) ((((int) srcA)*srcB + 255) >> 8);
                        maskB = keywordsAvailable[lastUserData + 2*i];
                        maskA = keywordsAvailable[lastUserData + 2*i + 1];

                        // The destination value is premultiplied by its own alpha.
                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);

                        // Lighten step; with both alphas at 255 it reduces to the larger value, so
                        // 90 and 60 give 90.
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcB) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        // Alpha union comes after the value, which needs the old maskA; for
                        // example, 128 and 128 give 192.
                        maskA = (byte) (srcB + maskA - ((srcB*maskA + 255) >> 8));

                        // Both bytes are written back in value, alpha order.
                        keywordsAvailable[lastUserData + 2*i] = maskB;
                        keywordsAvailable[lastUserData + 2*i + 1] = maskA;

                    }
                }
                ++i;
            }
        }

        /// <summary>
        /// Solid gray colour over the two-byte gray-plus-alpha destination, with the value in the
        /// low byte and the alpha in bits 8 to 15 of handlerCollection.
        /// </summary>
        internal override void ReduceDialog(byte[] keywordsAvailable, int lastUserData, int namesCount, int handlerCollection, byte[] propStoreHeader, int parentData)
        {
            byte maskA;
            byte maskB;
            byte srcB;
            byte srcTmpB;
            byte maskTmpB;

            // The value is extracted once because it never changes.
            byte srcB_ = (byte) ((((int) handlerCollection >> 0) & 0xFF));

            int i = 0;

            while (i < namesCount)
            {
                if (propStoreHeader[parentData + i] != 0)
                {
                    // Alpha is reset for each pixel because coverage scaling overwrites it.
                    srcB = (byte) ((((int) handlerCollection >> 8) & 0xFF));

                    if (propStoreHeader[parentData + i] < 255)
                    {
                        srcB = (byte) ((((int) srcB)*propStoreHeader[parentData + i] + 255) >> 8);
                    }

                    if (srcB != 0)
                    {
                        srcTmpB = (byte) ((((int) srcB_)*srcB + 255) >> 8);
                        // Value at 2*i, alpha at 2*i+1.
                        maskB = keywordsAvailable[lastUserData + 2*i];
                        maskA = keywordsAvailable[lastUserData + 2*i + 1];

                        maskTmpB = (byte) ((((int) maskB)*maskA + 255) >> 8);

                        byte maskInv = (byte) (0xFF - maskA);
                        byte srcInv = (byte) (0xFF - srcB);

                        // Same lighten step as the array-source overload.
                        maskB = (byte) (Math.Max((int) srcTmpB*maskA, maskTmpB*srcB) + srcTmpB*maskInv + maskTmpB*srcInv + 255 >> 8);

                        maskA = (byte) (srcB + maskA - ((srcB*maskA + 255) >> 8));

                        keywordsAvailable[lastUserData + 2*i] = maskB;
                        keywordsAvailable[lastUserData + 2*i + 1] = maskA;

                    }
                }
                ++i;
            }
        }
    }
}
