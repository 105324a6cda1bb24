/*
 * Blends a source run or one constant colour into a destination pixel run under a per-pixel
 * coverage mask, choosing per channel between two expressions by testing whether twice the
 * destination value is below destination alpha: the darker case doubles the source·destination
 * product, the lighter case is a screen-like mix that pushes toward full intensity.
 * DisableSolution covers packed 32-bit ARGB ints and 4-byte R,G,B,A runs, LoadImage covers opaque
 * 3-byte R,G,B destinations and EnableMenuItem opaque 1-byte gray ones, each in a run-source and a
 * constant-colour form. Every form skips zero mask bytes and zero source alpha, so those pixels
 * keep their destination values.
 */
namespace SeldaZo
{
    /// <summary>
    /// Holds no fields and the constructor does nothing, so each call works only on its arguments
    /// and the destination's current contents.
    /// </summary>
    internal class WindowContext : AspectSet
    {
        public WindowContext()
        {
        }

        /// <summary>
        /// Packed-int form: one ARGB int per pixel in source and destination, one mask byte per
        /// pixel, and offsets plus count must stay inside each array. There is no special case for
        /// a transparent destination: its premultiplied channels are 0 and the formula runs as
        /// usual, so source red 200 at alpha 128 over alpha 0 comes out as red 100.
        /// </summary>
        internal override void DisableSolution(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte dstPremulR;
            byte dstPremulG;
            byte dstPremulB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // & 255 keeps only eight bits after each shift; for the top byte this matters
                    // because >> 24 on a negative int (alpha 128 or more) is arithmetic.
                    srcA = (byte)((source[sourceOffset + i] >> 24) & 255);
                    srcR = (byte)((source[sourceOffset + i] >> 16) & 255);
                    srcG = (byte)((source[sourceOffset + i] >> 8) & 255);
                    srcB = (byte)(source[sourceOffset + i] & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // The +255 rounding keeps any nonzero alpha times nonzero coverage at 1 or
                    // more, so this only skips source pixels whose own alpha is 0.
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstA = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstR = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstG = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstB = (byte)(destination[destinationOffset + i] & 255);
                        // Premultiplied destination channels feed the blend, while the branch test
                        // further down compares the straight channel (dstR, dstG, dstB) with dstA.
                        dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                        dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                        dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        // Per-channel choice: when 2·D < Da the result is 2·S·D + S·(1−Da) +
                        // D·(1−Sa), otherwise S·(1+Da) + D·(1+Sa) − 2·S·D − Da·Sa, all in 0–255
                        // units and shifted right by 8. With opaque source red 200 over opaque
                        // destination red 50, 100 < 255 picks the first branch: (2·200·50) >> 8 =
                        // 78. Over destination red 200 the second applies: (102000 + 102000 −
                        // 80000 − 65025 + 255) >> 8 = 231.
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcPremulR * dstPremulR) + (srcPremulR * invDstA) + (dstPremulR * invSrcA)) : ((srcPremulR * (255 + dstA)) + (dstPremulR * (255 + srcA)) - (2 * dstPremulR * srcPremulR) - (dstA * srcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcPremulG * dstPremulG) + (srcPremulG * invDstA) + (dstPremulG * invSrcA)) : ((srcPremulG * (255 + dstA)) + (dstPremulG * (255 + srcA)) - (2 * dstPremulG * srcPremulG) - (dstA * srcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcPremulB * dstPremulB) + (srcPremulB * invDstA) + (dstPremulB * invSrcA)) : ((srcPremulB * (255 + dstA)) + (dstPremulB * (255 + srcA)) - (2 * dstPremulB * srcPremulB) - (dstA * srcA) + 255)) >> 8);
                        // New alpha is the union Sa + Da − Sa·Da, so any opaque operand gives 255.
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        // Disjoint bit ranges make + act like |; alphas of 128 or more produce a
                        // negative int, the same encoding the reads above accept.
                        destination[destinationOffset + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the packed-int blend; all four channels are unpacked from color
        /// inside the loop on every masked pixel, which also restores srcA after the previous
        /// pixel's mask scaling.
        /// </summary>
        internal override void DisableSolution(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte dstPremulR;
            byte dstPremulG;
            byte dstPremulB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                // Zero coverage leaves the destination pixel untouched; nothing else in the loop
                // depends on i for the source.
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 255);
                    srcR = (byte)((color >> 16) & 255);
                    srcG = (byte)((color >> 8) & 255);
                    srcB = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstA = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstR = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstG = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstB = (byte)(destination[destinationOffset + i] & 255);
                        dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                        dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                        dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcPremulR * dstPremulR) + (srcPremulR * invDstA) + (dstPremulR * invSrcA)) : ((srcPremulR * (255 + dstA)) + (dstPremulR * (255 + srcA)) - (2 * dstPremulR * srcPremulR) - (dstA * srcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcPremulG * dstPremulG) + (srcPremulG * invDstA) + (dstPremulG * invSrcA)) : ((srcPremulG * (255 + dstA)) + (dstPremulG * (255 + srcA)) - (2 * dstPremulG * srcPremulG) - (dstA * srcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcPremulB * dstPremulB) + (srcPremulB * invDstA) + (dstPremulB * invSrcA)) : ((srcPremulB * (255 + dstA)) + (dstPremulB * (255 + srcA)) - (2 * dstPremulB * srcPremulB) - (dstA * srcA) + 255)) >> 8);
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        destination[destinationOffset + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: four bytes per pixel in R, G, B, A order at offset + 4·i in both
        /// arrays, with the mask still one byte per pixel, so each pixel array needs offset +
        /// 4·count bytes.
        /// </summary>
        internal override void DisableSolution(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte dstPremulR;
            byte dstPremulG;
            byte dstPremulB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstR = destination[destinationOffset + 4 * i];
                        dstG = destination[destinationOffset + 4 * i + 1];
                        dstB = destination[destinationOffset + 4 * i + 2];
                        dstA = destination[destinationOffset + 4 * i + 3];
                        dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                        dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                        dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcPremulR * dstPremulR) + (srcPremulR * invDstA) + (dstPremulR * invSrcA)) : ((srcPremulR * (255 + dstA)) + (dstPremulR * (255 + srcA)) - (2 * dstPremulR * srcPremulR) - (dstA * srcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcPremulG * dstPremulG) + (srcPremulG * invDstA) + (dstPremulG * invSrcA)) : ((srcPremulG * (255 + dstA)) + (dstPremulG * (255 + srcA)) - (2 * dstPremulG * srcPremulG) - (dstA * srcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcPremulB * dstPremulB) + (srcPremulB * invDstA) + (dstPremulB * invSrcA)) : ((srcPremulB * (255 + dstA)) + (dstPremulB * (255 + srcA)) - (2 * dstPremulB * srcPremulB) - (dstA * srcA) + 255)) >> 8);
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        // Stored back in the R, G, B, A order the bytes were read.
                        destination[destinationOffset + 4 * i] = dstR;
                        destination[destinationOffset + 4 * i + 1] = dstG;
                        destination[destinationOffset + 4 * i + 2] = dstB;
                        destination[destinationOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form over R,G,B,A bytes; color stays packed ARGB with alpha in the top
        /// byte, unlike the buffer's byte order.
        /// </summary>
        internal override void DisableSolution(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstR;
            byte dstG;
            byte dstB;
            byte dstPremulR;
            byte dstPremulG;
            byte dstPremulB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 255);
                    srcR = (byte)((color >> 16) & 255);
                    srcG = (byte)((color >> 8) & 255);
                    srcB = (byte)(color & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstR = destination[destinationOffset + 4 * i];
                        dstG = destination[destinationOffset + 4 * i + 1];
                        dstB = destination[destinationOffset + 4 * i + 2];
                        dstA = destination[destinationOffset + 4 * i + 3];
                        dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                        dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                        dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcPremulR * dstPremulR) + (srcPremulR * invDstA) + (dstPremulR * invSrcA)) : ((srcPremulR * (255 + dstA)) + (dstPremulR * (255 + srcA)) - (2 * dstPremulR * srcPremulR) - (dstA * srcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcPremulG * dstPremulG) + (srcPremulG * invDstA) + (dstPremulG * invSrcA)) : ((srcPremulG * (255 + dstA)) + (dstPremulG * (255 + srcA)) - (2 * dstPremulG * srcPremulG) - (dstA * srcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcPremulB * dstPremulB) + (srcPremulB * invDstA) + (dstPremulB * invSrcA)) : ((srcPremulB * (255 + dstA)) + (dstPremulB * (255 + srcA)) - (2 * dstPremulB * srcPremulB) - (dstA * srcA) + 255)) >> 8);
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        destination[destinationOffset + 4 * i] = dstR;
                        destination[destinationOffset + 4 * i + 1] = dstG;
                        destination[destinationOffset + 4 * i + 2] = dstB;
                        destination[destinationOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// The source colour is premultiplied by its alpha, and unlike the other routines, partial
        /// coverage then scales all source channels as well as alpha, keeping the source
        /// premultiplied for the formula below.
        /// </summary>
        internal override void LoadImage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The destination is 3-byte R,G,B with no alpha, so it is treated as opaque: invDstA
            // is 0, the straight channels serve as premultiplied D, and 2·D < 255 decides the
            // branch.
            byte dstA = 255;
            byte dstR;
            byte dstG;
            byte dstB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcR = source[sourceOffset + 4 * i];
                    srcG = source[sourceOffset + 4 * i + 1];
                    srcB = source[sourceOffset + 4 * i + 2];
                    srcA = source[sourceOffset + 4 * i + 3];
                    // Premultiplied before any mask scaling: red 200 at alpha 128 becomes 100, and
                    // opaque pixels keep their values.
                    srcR = (byte)((srcR * srcA + 255) >> 8);
                    srcG = (byte)((srcG * srcA + 255) >> 8);
                    srcB = (byte)((srcB * srcA + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        // Scaling every channel keeps the colour-to-alpha ratio: premultiplied red
                        // 100 with alpha 128 at coverage 128 becomes red 50, alpha 64.
                        srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
                        srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
                        srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Only pixels whose source alpha was 0 arrive here with 0, since the rounding
                    // keeps nonzero products at 1 or more; they leave the destination unchanged.
                    if (srcA != 0)
                    {
                        // The destination advances 3 bytes per pixel while the source advances 4,
                        // so the two strides are not interchangeable.
                        dstR = destination[destinationOffset + 3 * i];
                        dstG = destination[destinationOffset + 3 * i + 1];
                        dstB = destination[destinationOffset + 3 * i + 2];
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        // Sa·Da, which with Da fixed at 255 is srcA·255; the lighter branch below
                        // is written as Sa·Da − 2·(Da − D)·(Sa − S) + S·(1−Da) + D·(1−Sa).
                        int alphaProduct = srcA * dstA;
                        // Opaque white source (premultiplied red 255, alpha 255) over destination
                        // red 50: 100 < 255 takes the darker branch, (2·255·50) >> 8 = 99. Over
                        // destination red 200 the lighter branch gives (65025 − 2·55·0 + 255) >> 8
                        // = 255, so white roughly doubles dark channels and saturates light ones.
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcR * dstR) + (srcR * invDstA) + (dstR * invSrcA)) : (alphaProduct - (2 * (dstA - dstR) * (srcA - srcR)) + (srcR * invDstA) + (dstR * invSrcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcG * dstG) + (srcG * invDstA) + (dstG * invSrcA)) : (alphaProduct - (2 * (dstA - dstG) * (srcA - srcG)) + (srcG * invDstA) + (dstG * invSrcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcB * dstB) + (srcB * invDstA) + (dstB * invSrcA)) : (alphaProduct - (2 * (dstA - dstB) * (srcA - srcB)) + (srcB * invDstA) + (dstB * invSrcA) + 255)) >> 8);
                        destination[destinationOffset + 3 * i] = dstR;
                        destination[destinationOffset + 3 * i + 1] = dstG;
                        destination[destinationOffset + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the opaque R,G,B blend: color is packed ARGB and is unpacked and
        /// premultiplied again on every masked pixel, since the mask scaling overwrites all four
        /// source values.
        /// </summary>
        internal override void LoadImage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstR;
            byte dstG;
            byte dstB;
            byte srcA;
            byte srcR;
            byte srcG;
            byte srcB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 255);
                    srcR = (byte)((color >> 16) & 255);
                    srcG = (byte)((color >> 8) & 255);
                    srcB = (byte)(color & 255);
                    srcR = (byte)((srcR * srcA + 255) >> 8);
                    srcG = (byte)((srcG * srcA + 255) >> 8);
                    srcB = (byte)((srcB * srcA + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcR = (byte)((srcR * mask[maskOffset + i] + 255) >> 8);
                        srcG = (byte)((srcG * mask[maskOffset + i] + 255) >> 8);
                        srcB = (byte)((srcB * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        // Destination stride is 3 bytes per pixel; no alpha byte is read or
                        // written.
                        dstR = destination[destinationOffset + 3 * i];
                        dstG = destination[destinationOffset + 3 * i + 1];
                        dstB = destination[destinationOffset + 3 * i + 2];
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;
                        dstR = (byte)(((2 * dstR < dstA) ? ((2 * srcR * dstR) + (srcR * invDstA) + (dstR * invSrcA)) : (alphaProduct - (2 * (dstA - dstR) * (srcA - srcR)) + (srcR * invDstA) + (dstR * invSrcA) + 255)) >> 8);
                        dstG = (byte)(((2 * dstG < dstA) ? ((2 * srcG * dstG) + (srcG * invDstA) + (dstG * invSrcA)) : (alphaProduct - (2 * (dstA - dstG) * (srcA - srcG)) + (srcG * invDstA) + (dstG * invSrcA) + 255)) >> 8);
                        dstB = (byte)(((2 * dstB < dstA) ? ((2 * srcB * dstB) + (srcB * invDstA) + (dstB * invSrcA)) : (alphaProduct - (2 * (dstA - dstB) * (srcA - srcB)) + (srcB * invDstA) + (dstB * invSrcA) + 255)) >> 8);
                        destination[destinationOffset + 3 * i] = dstR;
                        destination[destinationOffset + 3 * i + 1] = dstG;
                        destination[destinationOffset + 3 * i + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Gray form: source pixels are two bytes, gray then alpha, at offset + 2·i; the
        /// destination is one opaque gray byte per pixel at offset + i, with the same
        /// premultiply-then-mask order as LoadImage.
        /// </summary>
        internal override void EnableMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Fixed opaque alpha: invDstA is 0 and the branch test becomes 2·gray < 255, so a
            // destination gray of 127 or less takes the darker branch and 128 or more the lighter
            // one.
            byte dstA = 255;
            byte dstGray;
            byte srcA;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcA = source[sourceOffset + 2 * i + 1];
                    // Gray is premultiplied by its alpha first, then the mask below scales gray
                    // and alpha together.
                    srcGray = (byte)((srcGray * srcA + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Zero here means the source alpha itself was 0, and the destination gray is
                    // left as it was.
                    if (srcA != 0)
                    {
                        dstGray = destination[destinationOffset + i];
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;
                        // Same two-branch rule on one channel: an opaque gray 255 over destination
                        // gray 100 takes the darker branch, (2·255·100) >> 8 = 199; over gray 200
                        // the lighter branch gives 255.
                        dstGray = (byte)(((2 * dstGray < dstA) ? ((2 * srcGray * dstGray) + (srcGray * invDstA) + (dstGray * invSrcA)) : (alphaProduct - (2 * (dstA - dstGray) * (srcA - srcGray)) + (srcGray * invDstA) + (dstGray * invSrcA) + 255)) >> 8);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray colour: only bits 0–7 (gray) and 8–15 (alpha) of color are read, and both
        /// are unpacked again for each masked pixel because the mask scaling overwrites them.
        /// </summary>
        internal override void EnableMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstGray;
            byte srcA;
            byte srcGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 8) & 255);
                    srcGray = (byte)(color & 255);
                    // Premultiplied before mask scaling, matching the run form.
                    srcGray = (byte)((srcGray * srcA + 255) >> 8);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        dstGray = destination[destinationOffset + i];
                        byte invDstA = (byte)(255 - dstA);
                        byte invSrcA = (byte)(255 - srcA);
                        int alphaProduct = srcA * dstA;
                        dstGray = (byte)(((2 * dstGray < dstA) ? ((2 * srcGray * dstGray) + (srcGray * invDstA) + (dstGray * invSrcA)) : (alphaProduct - (2 * (dstA - dstGray) * (srcA - srcGray)) + (srcGray * invDstA) + (dstGray * invSrcA) + 255)) >> 8);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }
    }
}
