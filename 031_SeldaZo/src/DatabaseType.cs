/*
 * Blends a source into a destination pixel run under a per-pixel coverage mask with a
 * multiply-style formula on premultiplied values, S·D + S·(1−Da) + D·(1−Sa), rescaled by a right
 * shift of 8 with +255 rounding. The source is either a parallel run or one constant colour, and
 * each overridden AspectSet member handles one layout: packed 32-bit ARGB ints, 4-byte R,G,B,A
 * runs, opaque 3-byte R,G,B destinations, opaque 1-byte gray and 2-byte gray,alpha. Every routine
 * skips zero mask bytes, scales source alpha by the mask, skips zero alpha, then combines and
 * writes back; where the destination keeps alpha it becomes Sa + Da − Sa·Da.
 */
namespace SeldaZo
{
    /// <summary>
    /// Holds no fields and the constructor does nothing, so each result depends only on the
    /// arguments and the destination's current contents.
    /// </summary>
    internal class DatabaseType : AspectSet
    {
        public DatabaseType()
        {
        }

        /// <summary>
        /// Packed-int form: source and destination hold one pixel per int with alpha in bits 24–31,
        /// red 16–23, green 8–15 and blue 0–7, and the mask holds one coverage byte per pixel. The
        /// caller must keep offset + count inside each array; a count of 0 or less writes nothing.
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
                // A zero coverage byte leaves the destination pixel untouched, and nothing is read
                // from the source for it.
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in the top byte, so >> 24 on a pixel with alpha 128 or more
                    // yields a negative number; & 255 keeps just the eight alpha bits, so
                    // 0x80FF0000 gives 128.
                    srcA = (byte)((source[sourceOffset + i] >> 24) & 255);
                    srcR = (byte)((source[sourceOffset + i] >> 16) & 255);
                    srcG = (byte)((source[sourceOffset + i] >> 8) & 255);
                    srcB = (byte)(source[sourceOffset + i] & 255);
                    // Full coverage (255) skips the scaling so alpha stays exact; otherwise (a·m +
                    // 255) >> 8 approximates a·m/255, so alpha 200 at coverage 128 gives (25600 +
                    // 255) >> 8 = 100.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    // Because of the +255 rounding, a nonzero alpha times a nonzero coverage never
                    // scales down to 0, so this test only drops pixels whose source alpha was
                    // already 0, and those leave the destination unchanged.
                    if (srcA != 0)
                    {
                        // Premultiplies the straight source channels by the scaled alpha with the
                        // same rounding; red 200 at alpha 128 becomes 100.
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstA = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        dstR = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        dstG = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        dstB = (byte)(destination[destinationOffset + i] & 255);
                        // A fully transparent destination takes the straight source channels and
                        // the scaled alpha without blending, so source red 200 at scaled alpha 100
                        // is written as red 200, alpha 100 rather than a premultiplied value.
                        if (dstA == 0)
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        else
                        {
                            // Premultiplies the destination channels by its own alpha so both
                            // operands of the blend are on the same scale.
                            dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                            dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                            dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                            byte invSrcA = (byte)(255 - srcA);
                            byte invDstA = (byte)(255 - dstA);
                            // Multiply-style combine per channel: an opaque source red 128 over an
                            // opaque destination red 100 has both inverse alphas at 0 and gives
                            // (128·100 + 255) >> 8 = 50, while an opaque white source gives
                            // (255·100 + 255) >> 8 = 100 and leaves the channel unchanged.
                            dstR = (byte)((srcPremulR * dstPremulR + srcPremulR * invDstA + dstPremulR * invSrcA + 255) >> 8);
                            dstG = (byte)((srcPremulG * dstPremulG + srcPremulG * invDstA + dstPremulG * invSrcA + 255) >> 8);
                            dstB = (byte)((srcPremulB * dstPremulB + srcPremulB * invDstA + dstPremulB * invSrcA + 255) >> 8);
                            // Union of coverage, Sa + Da − Sa·Da: two alphas of 128 give 128 + 128
                            // − 64 = 192, and an opaque source or destination yields 255.
                            dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        }
                        // The four fields occupy disjoint bit ranges, so + packs them like |; an
                        // alpha of 128 or more sets the sign bit and the int becomes negative,
                        // matching how the channels were read.
                        destination[destinationOffset + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the packed-int blend: one ARGB colour stands in for every source
        /// pixel, so red, green and blue are unpacked once before the loop.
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
            byte srcR = (byte)((color >> 16) & 255);
            byte srcG = (byte)((color >> 8) & 255);
            byte srcB = (byte)(color & 255);
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha is reread from color on each pixel because a previous iteration may
                    // have overwritten srcA with a mask-scaled value.
                    srcA = (byte)((color >> 24) & 255);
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
                        if (dstA == 0)
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        else
                        {
                            dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                            dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                            dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                            byte invSrcA = (byte)(255 - srcA);
                            byte invDstA = (byte)(255 - dstA);
                            dstR = (byte)((srcPremulR * dstPremulR + srcPremulR * invDstA + dstPremulR * invSrcA + 255) >> 8);
                            dstG = (byte)((srcPremulG * dstPremulG + srcPremulG * invDstA + dstPremulG * invSrcA + 255) >> 8);
                            dstB = (byte)((srcPremulB * dstPremulB + srcPremulB * invDstA + dstPremulB * invSrcA + 255) >> 8);
                            dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        }
                        destination[destinationOffset + i] = ((dstA << 24) + (dstR << 16) + (dstG << 8) + dstB);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form: each pixel is four consecutive bytes in R, G, B, A order, so pixel i
        /// starts at offset + 4·i, while the mask still advances one byte per pixel. Both pixel
        /// arrays must hold offset + 4·count bytes.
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
                        if (dstA == 0)
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        else
                        {
                            dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                            dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                            dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                            byte invSrcA = (byte)(255 - srcA);
                            byte invDstA = (byte)(255 - dstA);
                            dstR = (byte)((srcPremulR * dstPremulR + srcPremulR * invDstA + dstPremulR * invSrcA + 255) >> 8);
                            dstG = (byte)((srcPremulG * dstPremulG + srcPremulG * invDstA + dstPremulG * invSrcA + 255) >> 8);
                            dstB = (byte)((srcPremulB * dstPremulB + srcPremulB * invDstA + dstPremulB * invSrcA + 255) >> 8);
                            dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        }
                        // Written back in the same R, G, B, A order it was read, so the layout
                        // round-trips.
                        destination[destinationOffset + 4 * i] = dstR;
                        destination[destinationOffset + 4 * i + 1] = dstG;
                        destination[destinationOffset + 4 * i + 2] = dstB;
                        destination[destinationOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form over R,G,B,A bytes; color is still packed ARGB with alpha in the
        /// top byte, so the channel order differs between the colour and the buffer it is blended
        /// into.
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
            byte srcR = (byte)((color >> 16) & 255);
            byte srcG = (byte)((color >> 8) & 255);
            byte srcB = (byte)(color & 255);
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset per pixel for the same reason as the packed-int colour form: the mask
                    // scaling below overwrites srcA.
                    srcA = (byte)((color >> 24) & 255);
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
                        if (dstA == 0)
                        {
                            dstR = srcR;
                            dstG = srcG;
                            dstB = srcB;
                            dstA = srcA;
                        }
                        else
                        {
                            dstPremulR = (byte)((dstR * dstA + 255) >> 8);
                            dstPremulG = (byte)((dstG * dstA + 255) >> 8);
                            dstPremulB = (byte)((dstB * dstA + 255) >> 8);
                            byte invSrcA = (byte)(255 - srcA);
                            byte invDstA = (byte)(255 - dstA);
                            dstR = (byte)((srcPremulR * dstPremulR + srcPremulR * invDstA + dstPremulR * invSrcA + 255) >> 8);
                            dstG = (byte)((srcPremulG * dstPremulG + srcPremulG * invDstA + dstPremulG * invSrcA + 255) >> 8);
                            dstB = (byte)((srcPremulB * dstPremulB + srcPremulB * invDstA + dstPremulB * invSrcA + 255) >> 8);
                            dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        }
                        destination[destinationOffset + 4 * i] = dstR;
                        destination[destinationOffset + 4 * i + 1] = dstG;
                        destination[destinationOffset + 4 * i + 2] = dstB;
                        destination[destinationOffset + 4 * i + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a 4-byte R,G,B,A source into a 3-byte R,G,B destination that has no alpha and is
        /// treated as opaque; pixel i is at offset + 4·i in the source and offset + 3·i in the
        /// destination.
        /// </summary>
        internal override void LoadImage(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // The fixed opaque destination alpha makes invDstA 0, so the srcPremul·invDstA term
            // drops out and no alpha is written back.
            byte dstA = 255;
            byte dstR;
            byte dstG;
            byte dstB;
            byte oldR;
            byte oldG;
            byte oldB;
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
                    srcR = source[sourceOffset + (4 * i)];
                    srcG = source[sourceOffset + (4 * i) + 1];
                    srcB = source[sourceOffset + (4 * i) + 2];
                    srcA = source[sourceOffset + (4 * i) + 3];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstR = destination[destinationOffset + (3 * i)];
                        dstG = destination[destinationOffset + (3 * i) + 1];
                        dstB = destination[destinationOffset + (3 * i) + 2];
                        // The destination is opaque, so its straight channels already equal their
                        // premultiplied form and are used directly as the D operand.
                        oldR = dstR;
                        oldG = dstG;
                        oldB = dstB;
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);
                        // Source red 255 at alpha 128 premultiplies to 128 with invSrcA 127; over
                        // a destination red of 100 this gives (12800 + 12700 + 255) >> 8 = 100, so
                        // a half-covered white leaves the channel unchanged.
                        dstR = (byte)((srcPremulR * oldR + srcPremulR * invDstA + oldR * invSrcA + 255) >> 8);
                        dstG = (byte)((srcPremulG * oldG + srcPremulG * invDstA + oldG * invSrcA + 255) >> 8);
                        dstB = (byte)((srcPremulB * oldB + srcPremulB * invDstA + oldB * invSrcA + 255) >> 8);
                        destination[destinationOffset + (3 * i)] = dstR;
                        destination[destinationOffset + (3 * i) + 1] = dstG;
                        destination[destinationOffset + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-colour form of the opaque R,G,B blend: color is packed ARGB, the straight
        /// channels are unpacked once and alpha is reread per pixel before mask scaling.
        /// </summary>
        internal override void LoadImage(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstR;
            byte dstG;
            byte dstB;
            byte oldR;
            byte oldG;
            byte oldB;
            byte srcA;
            byte srcR = (byte)((color >> 16) & 255);
            byte srcG = (byte)((color >> 8) & 255);
            byte srcB = (byte)(color & 255);
            byte srcPremulR;
            byte srcPremulG;
            byte srcPremulB;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcA = (byte)((color >> 24) & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulR = (byte)((srcR * srcA + 255) >> 8);
                        srcPremulG = (byte)((srcG * srcA + 255) >> 8);
                        srcPremulB = (byte)((srcB * srcA + 255) >> 8);
                        dstR = destination[destinationOffset + (3 * i)];
                        dstG = destination[destinationOffset + (3 * i) + 1];
                        dstB = destination[destinationOffset + (3 * i) + 2];
                        oldR = dstR;
                        oldG = dstG;
                        oldB = dstB;
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);
                        dstR = (byte)((srcPremulR * oldR + srcPremulR * invDstA + oldR * invSrcA + 255) >> 8);
                        dstG = (byte)((srcPremulG * oldG + srcPremulG * invDstA + oldG * invSrcA + 255) >> 8);
                        dstB = (byte)((srcPremulB * oldB + srcPremulB * invDstA + oldB * invSrcA + 255) >> 8);
                        destination[destinationOffset + (3 * i)] = dstR;
                        destination[destinationOffset + (3 * i) + 1] = dstG;
                        destination[destinationOffset + (3 * i) + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Gray form with an opaque destination: source pixels are two bytes, gray then alpha, at
        /// offset + 2·i, and the destination is one gray byte per pixel with no alpha of its own.
        /// </summary>
        internal override void EnableMenuItem(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstGray;
            byte oldGray;
            byte srcA;
            byte srcGray;
            byte srcPremulGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + (2 * i)];
                    srcA = source[sourceOffset + (2 * i) + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = destination[destinationOffset + i];
                        oldGray = dstGray;
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);
                        // Same formula with invDstA fixed at 0: gray 200 at alpha 128
                        // premultiplies to 100, and over a destination gray of 80 with invSrcA 127
                        // yields (8000 + 10160 + 255) >> 8 = 71.
                        dstGray = (byte)((srcPremulGray * oldGray + srcPremulGray * invDstA + oldGray * invSrcA + 255) >> 8);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray colour: only the low 16 bits of color are read, gray in bits 0–7 and alpha
        /// in bits 8–15.
        /// </summary>
        internal override void EnableMenuItem(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA = 255;
            byte dstGray;
            byte oldGray;
            byte srcA;
            byte srcGray = (byte)(color & 255);
            byte srcPremulGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha comes from bits 8–15 and is reread on each pixel, since the mask
                    // scaling below overwrites srcA.
                    srcA = (byte)((color >> 8) & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = destination[destinationOffset + i];
                        oldGray = dstGray;
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);
                        dstGray = (byte)((srcPremulGray * oldGray + srcPremulGray * invDstA + oldGray * invSrcA + 255) >> 8);
                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Gray-with-alpha form: source and destination both use two bytes per pixel, gray then
        /// alpha, at offset + 2·i, and the destination alpha is updated along with the gray.
        /// </summary>
        internal override void CloseAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstGray;
            byte oldGray;
            byte srcA;
            byte srcGray;
            byte srcPremulGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + (2 * i)];
                    srcA = source[sourceOffset + (2 * i) + 1];
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = destination[destinationOffset + (2 * i)];
                        dstA = destination[destinationOffset + (2 * i) + 1];
                        oldGray = dstGray;
                        byte invSrcA = (byte)(255 - srcA);
                        // Unlike the colour overloads there is no transparent-destination
                        // shortcut, and the destination gray enters the formula as read: gray 200
                        // at alpha 128 (premultiplied 100) over gray 80 with alpha 0 gives (8000 +
                        // 25500 + 10160 + 255) >> 8 = 171, and the alpha becomes 128.
                        byte invDstA = (byte)(255 - dstA);
                        dstGray = (byte)((srcPremulGray * oldGray + srcPremulGray * invDstA + oldGray * invSrcA + 255) >> 8);
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        destination[destinationOffset + (2 * i)] = dstGray;
                        destination[destinationOffset + (2 * i) + 1] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Constant gray-with-alpha colour, using the same bit layout as the opaque gray colour
        /// form: gray in bits 0–7, alpha in bits 8–15.
        /// </summary>
        internal override void CloseAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstA;
            byte dstGray;
            byte oldGray;
            byte srcA;
            byte srcGray = (byte)(color & 255);
            byte srcPremulGray;
            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reread per pixel because the mask scaling overwrites srcA.
                    srcA = (byte)((color >> 8) & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcA = (byte)((srcA * mask[maskOffset + i] + 255) >> 8);
                    }
                    if (srcA != 0)
                    {
                        srcPremulGray = (byte)((srcGray * srcA + 255) >> 8);
                        dstGray = destination[destinationOffset + (2 * i)];
                        dstA = destination[destinationOffset + (2 * i) + 1];
                        oldGray = dstGray;
                        byte invSrcA = (byte)(255 - srcA);
                        byte invDstA = (byte)(255 - dstA);
                        dstGray = (byte)((srcPremulGray * oldGray + srcPremulGray * invDstA + oldGray * invSrcA + 255) >> 8);
                        dstA = (byte)((srcA + dstA - ((srcA * dstA + 255) >> 8)) & 255);
                        destination[destinationOffset + (2 * i)] = dstGray;
                        destination[destinationOffset + (2 * i) + 1] = dstA;
                    }
                }
            }
        }
    }
}
