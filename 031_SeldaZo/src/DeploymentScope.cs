/*
 * Blends with a lighten rule across ten pixel layouts, overriding the ActivityStack entry points.
 * PrintForm covers packed ARGB ints and RGBA bytes, SortImage opaque RGB bytes, ShowStub opaque
 * one-byte gray, and ConnectPath gray-alpha byte pairs, each taking either a per-pixel source
 * array or one packed color. Every overload walks count pixels alongside a mask of one byte per
 * pixel and scales the source alpha by that mask. It then premultiplies both colors and, per
 * channel, takes the larger of source-times-destination-alpha and destination-times-source-alpha,
 * plus each side's uncovered share. Layouts with a destination alpha also combine the two alphas
 * and divide the channels back to straight color, while opaque layouts keep alpha at 255 and store
 * the blend directly. The methods share no state and write only into the destination array.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Blends source pixels into destination pixels, keeping the lighter of the two colors.
    /// </summary>
    class DeploymentScope : ActivityStack
    {
        /// <summary>
        /// Forms a new instance of the <see cref="DeploymentScope" /> class.
        /// </summary>
        public DeploymentScope()
        {
        }

        /// <summary>
        /// Blends 32-bit ARGB source pixels into 32-bit ARGB destination pixels.
        /// </summary>
        /// <param name="destination">The destination pixels.</param>
        /// <param name="destinationOffset">The index of the first destination pixel.</param>
        /// <param name="count">The number of pixels.</param>
        /// <param name="source">The source pixels.</param>
        /// <param name="sourceOffset">The index of the first source pixel.</param>
        /// <param name="mask">The mask values.</param>
        /// <param name="maskOffset">The index of the first mask value.</param>
        internal override void PrintForm(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
                byte dstA, srcA, srcR, srcG, srcB, premulSrcR, premulSrcG, premulSrcB, dstR, dstG, dstB, premulDstR, premulDstG, premulDstB;

                // Pixel i reads mask byte maskOffset + i and the source and destination ints at
                // their offsets plus i. The caller must supply at least count entries past each
                // offset, or the indexing throws partway through, after earlier pixels have
                // already been written.
                for (Int32 i = 0; i < count; i++)
                {
                    // A zero mask leaves the destination pixel exactly as it was, and no source
                    // value is read for it.
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // The right shift of a signed int copies the sign bit when alpha is 128 or
                    // more, and the & 0xFF keeps only the alpha byte.
                    srcA = (byte)((source[sourceOffset + i] >> 24) & 0xFF);

                    srcR = (byte)((source[sourceOffset + i] >> 16) & 0xFF);

                    srcG = (byte)((source[sourceOffset + i] >> 8) & 0xFF);

                    srcB = (byte)(source[sourceOffset + i] & 0xFF);

                    // Scaling by a mask of 255 would return the same alpha, since (a * 255 + 255)
                    // >> 8 equals a for every a from 0 to 255, so the multiply runs only for
                    // partial mask values.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    // A source made fully transparent by the mask cannot change the pixel.
                    // Skipping it here also keeps every later division by the combined alpha away
                    // from zero.
                    if (srcA == 0)
                    {
                        continue;
                    }

                    // Premultiplies with the same rounding: red 128 at alpha 128 gives (16384 +
                    // 255) >> 8 = 64.
                    premulSrcR = (byte)((Int32)((Int32)srcR * (Int32)srcA + 255) >> 8);

                    premulSrcG = (byte)((Int32)((Int32)srcG * (Int32)srcA + 255) >> 8);

                    premulSrcB = (byte)((Int32)((Int32)srcB * (Int32)srcA + 255) >> 8);

                    //Fetch the original alpha, red, green, blue.
                    dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);

                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);

                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);

                    dstB = (byte)((destination[destinationOffset + i]) & 0xFF);

                    // The destination is premultiplied by its own alpha. A fully transparent
                    // destination gives zero premultiplied channels, so only the source term
                    // survives the blend below.
                    premulDstR = (byte)((Int32)((Int32)dstR * (Int32)dstA + 255) >> 8);

                    premulDstG = (byte)((Int32)((Int32)dstG * (Int32)dstA + 255) >> 8);

                    premulDstB = (byte)((Int32)((Int32)dstB * (Int32)dstA + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - dstA);

                    // Each inverse alpha weights the part of one color that the other does not
                    // cover.
                    byte inverseSrcA = (byte)(255 - srcA);

                    // This is the lighten formula at a scale of 255 * 255, brought back with >> 8.
                    // It sums the larger of premultiplied source times destination alpha and
                    // premultiplied destination times source alpha, the source outside the
                    // destination, and the destination outside the source. Opaque example with
                    // source red 200 and destination red 100: both inverse terms are zero, and
                    // max(51000, 25500) + 255 = 51255 >> 8 = 200, so the lighter red wins.
                    dstR = (byte)((byte)((Math.Max(premulSrcR * dstA, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8));

                    dstG = (byte)((byte)((Math.Max(premulSrcG * dstA, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8));

                    dstB = (byte)((byte)((Math.Max(premulSrcB * dstA, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8));

                    // Combines alphas as srcA + dstA - srcA * dstA / 255 with the same rounding.
                    // 255 over anything stays 255 (510 - 255). The subtracted product never
                    // exceeds dstA, so the result is at least srcA, which is nonzero at this
                    // point.
                    dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                    // The stored channels are divided back by the combined alpha, in the same
                    // packed layout as the input.
                    dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);

                    // As for red, adding half of dstA before dividing rounds to nearest. The Min
                    // clamp catches rounded values above 255: a blended 200 under a combined alpha
                    // of 199 gives (51000 + 99) / 199 = 256, stored as 255.
                    dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);

                    dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

                    // Repacks in the input order. When alpha is 128 or more the sum wraps to a
                    // negative int, which is the same bit pattern the packed layout uses.
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }

        /// <summary>
        /// Applies the same lighten blend as the array overload, but every pixel uses one packed
        /// ARGB color. Its red, green and blue are unpacked once before the loop, and only its
        /// alpha is rescaled by each mask value.
        /// </summary>
        internal override void PrintForm(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
                byte colorR, colorG, colorB, premulSrcR, premulSrcG, premulSrcB, dstR, dstG, dstB, premulDstR, premulDstG, premulDstB;
                // The byte cast keeps the low eight bits, so red needs no & 0xFF even though the
                // shifted value still carries the alpha and sign bits.
                colorR = (byte)((color) >> 16);

                colorG = (byte)(((color) >> 8) & 0xFF);

                colorB = (byte)((color) & 0xFF);

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // Alpha is reread from the color for every pixel because the mask scaling
                    // below overwrites srcA.
                    byte srcA = (byte)((color) >> 24);

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    // The color is premultiplied inside the loop because the masked alpha can
                    // differ from pixel to pixel.
                    premulSrcR = (byte)((Int32)((Int32)colorR * (Int32)srcA + 255) >> 8);

                    premulSrcG = (byte)((Int32)((Int32)colorG * (Int32)srcA + 255) >> 8);

                    premulSrcB = (byte)((Int32)((Int32)colorB * (Int32)srcA + 255) >> 8);

                    //Fetch the original alpha, red, green, blue.
                    byte dstA = (byte)((destination[destinationOffset + i] >> 24) & 0xFF);

                    dstR = (byte)((destination[destinationOffset + i] >> 16) & 0xFF);

                    dstG = (byte)((destination[destinationOffset + i] >> 8) & 0xFF);

                    dstB = (byte)((destination[destinationOffset + i]) & 0xFF);

                    premulDstR = (byte)((Int32)((Int32)dstR * (Int32)dstA + 255) >> 8);

                    premulDstG = (byte)((Int32)((Int32)dstG * (Int32)dstA + 255) >> 8);

                    premulDstB = (byte)((Int32)((Int32)dstB * (Int32)dstA + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - dstA);

                    byte inverseSrcA = (byte)(255 - srcA);

                    // When an opaque source meets an opaque destination, both inverse terms are
                    // zero and this reduces to the larger of the two premultiplied channels.
                    dstR = (byte)((Int32)((Int32)Math.Max(premulSrcR * dstA, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8);

                    dstG = (byte)((Int32)((Int32)Math.Max(premulSrcG * dstA, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8);

                    dstB = (byte)((Int32)((Int32)Math.Max(premulSrcB * dstA, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8);

                    // Over an opaque destination the combined alpha stays 255 whatever srcA is, so
                    // the division below gives back the blended channels unchanged: (d * 255 +
                    // 127) / 255 = d.
                    dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                    dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);

                    dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);

                    dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

                    // Stores alpha, red, green and blue back into one int in the same layout as
                    // color.
                    destination[destinationOffset + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
                }
            }
        }

        /// <summary>
        /// Handles RGBA bytes: each pixel takes four consecutive bytes, red first and alpha last. i
        /// &lt;&lt; 2 steps by four, so sourceOffset and destinationOffset are byte indices, while
        /// the mask stays one byte per pixel at maskOffset + i.
        /// </summary>
        internal override void PrintForm(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                //Color model is red, green, blue, alpha.
                byte srcR, srcG, srcB, srcA, premulSrcR, premulSrcG, premulSrcB, dstR, dstG, dstB, premulDstR, premulDstG, premulDstB;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // i << 2 equals 4 * i, so pixel 3 starts 12 bytes past sourceOffset.
                    srcR = source[sourceOffset + (i << 2)];

                    srcG = source[sourceOffset + (i << 2) + 1];

                    srcB = source[sourceOffset + (i << 2) + 2];

                    srcA = source[sourceOffset + (i << 2) + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    premulSrcR = (byte)(((Int32)srcR * (Int32)srcA + 255) >> 8);

                    premulSrcG = (byte)(((Int32)srcG * (Int32)srcA + 255) >> 8);

                    premulSrcB = (byte)(((Int32)srcB * (Int32)srcA + 255) >> 8);

                    //Fetch the original alpha, red, green, blue.
                    dstR = destination[destinationOffset + (i << 2)];

                    dstG = destination[destinationOffset + (i << 2) + 1];

                    dstB = destination[destinationOffset + (i << 2) + 2];

                    // Destination alpha is the fourth byte. It feeds both the premultiplication
                    // and the alpha combination below.
                    byte dstA = destination[destinationOffset + (i << 2) + 3];

                    premulDstR = (byte)(((Int32)dstR * (Int32)dstA + 255) >> 8);

                    premulDstG = (byte)(((Int32)dstG * (Int32)dstA + 255) >> 8);

                    premulDstB = (byte)(((Int32)dstB * (Int32)dstA + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - dstA);

                    byte inverseSrcA = (byte)(255 - srcA);

                    dstR = (byte)(((Int32)Math.Max(premulSrcR * dstA, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8);

                    dstG = (byte)(((Int32)Math.Max(premulSrcG * dstA, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8);

                    dstB = (byte)(((Int32)Math.Max(premulSrcB * dstA, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8);

                    // The combined alpha, never below srcA, becomes the divisor for the three
                    // channel divisions that follow.
                    dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                    dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);

                    dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);

                    dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

                    // All four bytes are written back, including the new alpha, so a transparent
                    // destination becomes at least as opaque as the masked source.
                    destination[destinationOffset + (i << 2)] = dstR;
                    destination[destinationOffset + (i << 2) + 1] = dstG;
                    destination[destinationOffset + (i << 2) + 2] = dstB;
                    destination[destinationOffset + (i << 2) + 3] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends a solid color into RGBA bytes. The color arrives packed as ARGB in an int but is
        /// written out in the destination's red, green, blue, alpha byte order.
        /// </summary>
        internal override void PrintForm(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
                byte colorR, colorG, colorB, premulSrcR, premulSrcG, premulSrcB, dstR, dstG, dstB, premulDstR, premulDstG, premulDstB;
                colorR = (byte)(((color) >> 16) & 0xFF);

                colorG = (byte)(((color) >> 8) & 0xFF);

                colorB = (byte)((color) & 0xFF);

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // The byte cast of color >> 24 keeps the alpha byte even though the arithmetic
                    // shift fills the upper bits with ones for alpha of 128 or more.
                    byte srcA = (byte)((color) >> 24);

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    premulSrcR = (byte)(((Int32)colorR * (Int32)srcA + 255) >> 8);

                    premulSrcG = (byte)(((Int32)colorG * (Int32)srcA + 255) >> 8);

                    premulSrcB = (byte)(((Int32)colorB * (Int32)srcA + 255) >> 8);

                    //Fetch the original alpha, red, green, blue.
                    dstR = destination[destinationOffset + (i << 2)];

                    dstG = destination[destinationOffset + (i << 2) + 1];

                    dstB = destination[destinationOffset + (i << 2) + 2];

                    byte dstA = destination[destinationOffset + (i << 2) + 3];

                    premulDstR = (byte)(((Int32)dstR * (Int32)dstA + 255) >> 8);

                    premulDstG = (byte)(((Int32)dstG * (Int32)dstA + 255) >> 8);

                    premulDstB = (byte)(((Int32)dstB * (Int32)dstA + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - dstA);

                    byte inverseSrcA = (byte)(255 - srcA);

                    // Example over a transparent destination (dstA 0): red 128 at alpha 128
                    // premultiplies to 64. The destination terms are all zero, so the sum is 64 *
                    // 255 + 255 = 16575 >> 8 = 64.
                    dstR = (byte)(((Int32)Math.Max(premulSrcR * dstA, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8);

                    dstG = (byte)(((Int32)Math.Max(premulSrcG * dstA, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8);

                    dstB = (byte)(((Int32)Math.Max(premulSrcB * dstA, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8);

                    dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                    // Continuing the example, the combined alpha is 128, and (64 * 255 + 64) / 128
                    // = 128 restores the source red.
                    dstR = (byte)Math.Min(255, (dstR * 255 + dstA / 2) / dstA);

                    dstG = (byte)Math.Min(255, (dstG * 255 + dstA / 2) / dstA);

                    dstB = (byte)Math.Min(255, (dstB * 255 + dstA / 2) / dstA);

                    destination[destinationOffset + (i << 2)] = dstR;
                    destination[destinationOffset + (i << 2) + 1] = dstG;
                    destination[destinationOffset + (i << 2) + 2] = dstB;
                    destination[destinationOffset + (i << 2) + 3] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends an RGBA source onto three-byte RGB pixels that have no alpha. The destination is
        /// treated as opaque through alphaOne, source pixels step by 4 * i and destination pixels
        /// by 3 * i, and the blended channels are stored without any alpha combination or division.
        /// </summary>
        internal override void SortImage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // This fixed destination alpha of 255 is used wherever the four-byte overloads read
            // dstA.
            byte alphaOne = 255;

            {
                //Color model is red, green, blue, alpha.
                byte dstR, srcA, srcB, srcR, premulSrcR, premulSrcG, srcG, premulSrcB, dstG, dstB, premulDstR, premulDstG, premulDstB;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // Source and destination strides differ (four bytes against three) even though
                    // both are indexed by the same i.
                    srcR = source[sourceOffset + 4 * i];

                    srcG = source[sourceOffset + 4 * i + 1];

                    srcB = source[sourceOffset + 4 * i + 2];

                    srcA = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    premulSrcR = (byte)(((Int32)srcR * (Int32)srcA + 255) >> 8);

                    premulSrcG = (byte)(((Int32)srcG * (Int32)srcA + 255) >> 8);

                    premulSrcB = (byte)(((Int32)srcB * (Int32)srcA + 255) >> 8);

                    //Fetch the original red, green, blue.
                    dstR = destination[destinationOffset + 3 * i];

                    dstG = destination[destinationOffset + 3 * i + 1];

                    dstB = destination[destinationOffset + 3 * i + 2];

                    // With alpha 255, (d * 255 + 255) >> 8 returns d, so the premultiplied
                    // destination equals its stored value.
                    premulDstR = (byte)(((Int32)dstR * (Int32)alphaOne + 255) >> 8);

                    premulDstG = (byte)(((Int32)dstG * (Int32)alphaOne + 255) >> 8);

                    premulDstB = (byte)(((Int32)dstB * (Int32)alphaOne + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - alphaOne);

                    byte inverseSrcA = (byte)(255 - srcA);

                    // With alphaOne the inverse destination alpha is zero. The sum is therefore
                    // max(premulSrc * 255, dst * srcA) + dst * (255 - srcA), rounded with + 255 >>
                    // 8. At source alpha 255 this is just the larger of the two channels.
                    dstR = (byte)(((Int32)Math.Max(premulSrcR * alphaOne, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8);

                    dstG = (byte)(((Int32)Math.Max(premulSrcG * alphaOne, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8);

                    dstB = (byte)(((Int32)Math.Max(premulSrcB * alphaOne, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8);

                    // Only the three color bytes are written. There is no alpha to update, and no
                    // division is needed because the destination alpha stays 255.
                    destination[destinationOffset + 3 * i] = dstR;
                    destination[destinationOffset + 3 * i + 1] = dstG;
                    destination[destinationOffset + 3 * i + 2] = dstB;
                }
            }
        }

        /// <summary>
        /// Applies the opaque-RGB lighten with one packed ARGB color. Its channels are unpacked
        /// once, and its alpha is rescaled by each pixel's mask value.
        /// </summary>
        internal override void SortImage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte alphaOne = 255;

            byte dstR, dstG, dstB, srcA;

            //Color model is (alpha << 24) + (red << 16) + (green << 8) + blue.
            byte colorR = (byte)((color >> 16) & 0xFF);

            byte colorG = (byte)((color >> 8) & 0xFF);

            byte colorB = (byte)((color) & 0xFF);

            byte premulSrcR, premulSrcG;

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((color >> 24) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                }

                if (srcA == 0)
                {
                    continue;
                }

                premulSrcR = (byte)(((Int32)colorR * (Int32)srcA + 255) >> 8);

                premulSrcG = (byte)(((Int32)colorG * (Int32)srcA + 255) >> 8);

                byte premulSrcB = (byte)(((Int32)colorB * (Int32)srcA + 255) >> 8);

                //Fetch the original red, green, blue.
                dstR = destination[destinationOffset + 3 * i];

                dstG = destination[destinationOffset + 3 * i + 1];

                dstB = destination[destinationOffset + 3 * i + 2];

                byte premulDstR = (byte)(((Int32)dstR * (Int32)alphaOne + 255) >> 8);

                byte premulDstG = (byte)(((Int32)dstG * (Int32)alphaOne + 255) >> 8);

                byte premulDstB = (byte)(((Int32)dstB * (Int32)alphaOne + 255) >> 8);

                //Perform advanced alpha blending calculation.
                byte inverseDstA = (byte)(255 - alphaOne);

                byte inverseSrcA = (byte)(255 - srcA);

                // Example with red 255 at masked alpha 128 over destination red 100: the source
                // premultiplies to (32640 + 255) >> 8 = 128. max(32640, 12800) plus 100 * 127 =
                // 12700 plus 255 gives 45595 >> 8 = 178.
                dstR = (byte)(((Int32)Math.Max(premulSrcR * alphaOne, premulDstR * srcA) + premulSrcR * inverseDstA + premulDstR * inverseSrcA + 255) >> 8);

                dstG = (byte)(((Int32)Math.Max(premulSrcG * alphaOne, premulDstG * srcA) + premulSrcG * inverseDstA + premulDstG * inverseSrcA + 255) >> 8);

                dstB = (byte)(((Int32)Math.Max(premulSrcB * alphaOne, premulDstB * srcA) + premulSrcB * inverseDstA + premulDstB * inverseSrcA + 255) >> 8);

                destination[destinationOffset + 3 * i] = dstR;
                destination[destinationOffset + 3 * i + 1] = dstG;
                destination[destinationOffset + 3 * i + 2] = dstB;
            }
        }

        /// <summary>
        /// Blends gray-alpha source pairs onto one-byte gray pixels. Source pixel i sits at
        /// sourceOffset + 2 * i (gray, then alpha) and destination pixel i at destinationOffset +
        /// i, and the single-channel lighten runs with destination alpha fixed at 255.
        /// </summary>
        internal override void ShowStub(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte alphaOne = 255;

            {
                //Color model is gray, alpha.
                byte dstGray, premulDstGray, srcA, srcGray, premulSrcGray;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcGray = source[sourceOffset + 2 * i];

                    srcA = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    premulSrcGray = (byte)(((Int32)srcGray * (Int32)srcA + 255) >> 8);

                    //Fetch the original gray.
                    dstGray = destination[destinationOffset + i];

                    // alphaOne leaves the stored gray unchanged here, as in the RGB overloads.
                    premulDstGray = (byte)(((Int32)dstGray * (Int32)alphaOne + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - alphaOne);

                    byte inverseSrcA = (byte)(255 - srcA);

                    // This is the single-channel opaque lighten: the larger of the premultiplied
                    // source and destination times source alpha, plus the destination share the
                    // source does not cover.
                    dstGray = (byte)(((Int32)Math.Max(premulSrcGray * alphaOne, premulDstGray * srcA) + premulSrcGray * inverseDstA + premulDstGray * inverseSrcA + 255) >> 8);

                    // Only the gray byte is written, since the destination has no alpha.
                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// The color packs alpha in bits 8 to 15 and gray in the low byte, unlike the ARGB ints of
        /// the RGB overloads. Any higher bits are ignored.
        /// </summary>
        internal override void ShowStub(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte alphaOne = 255;

            byte dstGray, premulDstGray, srcA;

            //Color model is (alpha << 8) + gray.
            byte colorGray = (byte)((color) & 0xFF);

            byte premulSrcGray;

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((color >> 8) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                }

                if (srcA == 0)
                {
                    continue;
                }

                premulSrcGray = (byte)(((Int32)colorGray * (Int32)srcA + 255) >> 8);

                //Fetch the original gray.
                dstGray = destination[destinationOffset + i];

                premulDstGray = (byte)(((Int32)dstGray * (Int32)alphaOne + 255) >> 8);

                //Perform advanced alpha blending calculation.
                byte inverseDstA = (byte)(255 - alphaOne);

                byte inverseSrcA = (byte)(255 - srcA);

                // At source alpha 255 the result is the lighter of the two grays. Alpha 0 never
                // reaches this line.
                dstGray = (byte)(((Int32)Math.Max(premulSrcGray * alphaOne, premulDstGray * srcA) + premulSrcGray * inverseDstA + premulDstGray * inverseSrcA + 255) >> 8);

                destination[destinationOffset + i] = dstGray;
            }
        }

        /// <summary>
        /// Blends gray-alpha onto gray-alpha, two bytes per pixel on both sides. It is the
        /// one-channel form of the RGBA overload: it combines the alphas and divides the gray back
        /// by the new alpha.
        /// </summary>
        internal override void ConnectPath(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                //Color model is gray, alpha.
                byte dstA, dstGray, premulDstGray, srcA, srcGray, premulSrcGray;

                for (Int32 i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    srcGray = source[sourceOffset + 2 * i];

                    srcA = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                    }

                    if (srcA == 0)
                    {
                        continue;
                    }

                    premulSrcGray = (byte)(((Int32)srcGray * (Int32)srcA + 255) >> 8);

                    //Fetch the original gray and alpha.
                    dstGray = destination[destinationOffset + 2 * i];

                    // Destination alpha is the second byte of the pair. It drives both the
                    // premultiplication and the alpha combination.
                    dstA = destination[destinationOffset + 2 * i + 1];

                    premulDstGray = (byte)(((Int32)dstGray * (Int32)dstA + 255) >> 8);

                    //Perform advanced alpha blending calculation.
                    byte inverseDstA = (byte)(255 - dstA);

                    byte inverseSrcA = (byte)(255 - srcA);

                    dstGray = (byte)(((Int32)Math.Max(premulSrcGray * dstA, premulDstGray * srcA) + premulSrcGray * inverseDstA + premulDstGray * inverseSrcA + 255) >> 8);

                    // Combines alphas as in the color overloads. Over a transparent destination
                    // (dstA 0) the result is srcA, and the gray comes back as about the source
                    // gray.
                    dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                    // The rounding and clamp match the ARGB overloads, and the divisor is at least
                    // srcA, so it is never zero.
                    dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);

                    // Writes gray and then alpha, in the same order they were read.
                    destination[destinationOffset + 2 * i] = dstGray;
                    destination[destinationOffset + 2 * i + 1] = dstA;
                }
            }
        }

        /// <summary>
        /// Blends a solid gray-alpha color, packed as (alpha &lt;&lt; 8) + gray, onto gray-alpha
        /// pixels, following the same steps as the source overload.
        /// </summary>
        internal override void ConnectPath(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA, dstGray, premulDstGray, srcA;

            //Color model is (alpha << 8) + gray.
            byte colorGray = (byte)((color) & 0xFF);

            byte premulSrcGray;

            for (Int32 i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] == 0)
                {
                    continue;
                }

                srcA = (byte)((color >> 8) & 0xFF);

                if (mask[maskOffset + i] < 255)
                {
                    srcA = (byte)(((Int32)srcA * ((Int32)mask[maskOffset + i]) + 255) >> 8);
                }

                if (srcA == 0)
                {
                    continue;
                }

                premulSrcGray = (byte)(((Int32)colorGray * (Int32)srcA + 255) >> 8);

                //Fetch the original gray and alpha.
                dstGray = destination[destinationOffset + 2 * i];

                dstA = destination[destinationOffset + 2 * i + 1];

                premulDstGray = (byte)(((Int32)dstGray * (Int32)dstA + 255) >> 8);

                //Perform advanced alpha blending calculation.
                byte inverseDstA = (byte)(255 - dstA);

                byte inverseSrcA = (byte)(255 - srcA);

                // When an opaque color meets an opaque pixel, both inverse terms vanish and the
                // result is the lighter gray. The division by the combined alpha of 255 below
                // leaves that gray unchanged.
                dstGray = (byte)(((Int32)Math.Max(premulSrcGray * dstA, premulDstGray * srcA) + premulSrcGray * inverseDstA + premulDstGray * inverseSrcA + 255) >> 8);

                dstA = (byte)(srcA + dstA - ((Int32)((Int32)srcA * (Int32)dstA + 255) >> 8));

                dstGray = (byte)Math.Min(255, (dstGray * 255 + dstA / 2) / dstA);

                destination[destinationOffset + 2 * i] = dstGray;
                destination[destinationOffset + 2 * i + 1] = dstA;
            }
        }
    }
}
