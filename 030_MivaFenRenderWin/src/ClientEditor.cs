/*
 * Blends a run of source pixels, or one constant colour, into a destination run under a per-pixel
 * coverage mask, in several pixel layouts: alpha in the top byte of an int, four bytes with alpha
 * last, three bytes with no alpha, two bytes of gray then alpha, and one gray byte. Every method
 * follows the same steps: skip pixels whose mask byte is zero, scale source alpha by the mask,
 * weight each channel by its alpha, then combine. The combine keeps the larger of the two
 * cross-weighted terms and adds each side's uncovered share. Layouts that carry destination alpha
 * also merge it as a union of the two alphas; the others treat the destination as opaque. All
 * methods work in place on dest and keep no state between calls.
 */
namespace MivaFen.Render.Win
{
    using System;

    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls. Each override reads count
    /// mask bytes from maskOffset, one per pixel, and throws IndexOutOfRangeException if any array
    /// is shorter than the run it addresses.
    /// </summary>
    internal class ClientEditor : ToolboxCollection
    {
        public ClientEditor()
        {
        }

        /// <summary>
        /// Packed-int source onto a packed-int destination: each int holds alpha in bits 24 to 31
        /// and the three channels in bits 16 to 23, 8 to 15 and 0 to 7. Offsets count pixels, not
        /// bytes, and a count of zero or less leaves dest unchanged.
        /// </summary>
        internal override void InsertMethod(int[] dest, int destOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            byte src1;
            byte src2;
            byte src3;
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                // A zero mask byte means no coverage, so the destination pixel is neither read nor
                // written.
                if (mask[maskOffset + index] != 0)
                {
                    srcAlpha = (byte) ((src[srcOffset + index] >> 0x18) & 0xff);
                    src1 = (byte) ((src[srcOffset + index] >> 0x10) & 0xff);
                    src2 = (byte) ((src[srcOffset + index] >> 8) & 0xff);
                    src3 = (byte) (src[srcOffset + index] & 0xff);
                    // A full mask of 255 keeps source alpha as it is, and smaller values scale it.
                    // The (x * y + 255) >> 8 form approximates x * y / 255: alpha 255 with mask
                    // 128 gives (32640 + 255) >> 8 = 128. The result is zero only when source
                    // alpha was zero, since any nonzero product plus 255 reaches 256.
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    // A fully transparent source leaves the destination pixel exactly as it was.
                    if (srcAlpha != 0)
                    {
                        // Premultiplies each channel by its alpha with the same rounding: 200 at
                        // alpha 128 gives (25600 + 255) >> 8 = 100, and 255 at alpha 255 stays
                        // 255. The rounding never pushes a value above its alpha.
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        // The destination is unpacked from the same bit layout as the source.
                        dstAlpha = (byte) ((dest[destOffset + index] >> 0x18) & 0xff);
                        dst1 = (byte) ((dest[destOffset + index] >> 0x10) & 0xff);
                        dst2 = (byte) ((dest[destOffset + index] >> 8) & 0xff);
                        dst3 = (byte) (dest[destOffset + index] & 0xff);
                        // Destination channels are premultiplied by the destination's own alpha in
                        // the same way.
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        // These complements weight the part of each pixel that the other one does
                        // not cover.
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        // The sum is max(srcP * dA, dstP * sA) + srcP * (255 - dA) + dstP * (255 -
                        // sA), rounded back by >> 8. Since srcP never exceeds sA and dstP never
                        // exceeds dA, the sum stays at or below 65025, so the shifted result is at
                        // most 255 and the byte cast does not wrap. Example: srcP 100 at sA 128
                        // over dstP 50 at dA 255 gives 25500 + 0 + 6350 = 31850, and (31850 + 255)
                        // >> 8 = 125.
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        // Output alpha is the union sA + dA - sA * dA / 255, at most 255. For
                        // example, 128 over 128 gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        // Repacks in the layout it was read from. The four fields do not overlap,
                        // so adding them equals OR-ing them, and a shifted alpha of 128 or more
                        // makes the int negative without changing its bits.
                        dest[destOffset + index] = (((dstAlpha << 0x18) + (dst1 << 0x10)) + (dst2 << 8)) + dst3;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Same blend as the packed-source overload, but every covered pixel takes its colour from
        /// the single packed int color, whose alpha is in bits 24 to 31.
        /// </summary>
        internal override void InsertMethod(int[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            // The colour channels do not depend on the pixel, so they are unpacked once before the
            // loop.
            byte src1 = (byte) ((color >> 0x10) & 0xff);
            byte src2 = (byte) ((color >> 8) & 0xff);
            byte src3 = (byte) (color & 0xff);
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Alpha is reloaded for each pixel because the mask scaling below overwrites
                    // srcAlpha. Keeping the scaled value would carry one pixel's mask into the
                    // next.
                    srcAlpha = (byte) ((color >> 0x18) & 0xff);
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        dstAlpha = (byte) ((dest[destOffset + index] >> 0x18) & 0xff);
                        dst1 = (byte) ((dest[destOffset + index] >> 0x10) & 0xff);
                        dst2 = (byte) ((dest[destOffset + index] >> 8) & 0xff);
                        dst3 = (byte) (dest[destOffset + index] & 0xff);
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        dest[destOffset + index] = (((dstAlpha << 0x18) + (dst1 << 0x10)) + (dst2 << 8)) + dst3;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Byte-array variant with four bytes per pixel on both sides, the three channels followed
        /// by alpha at offset 3. srcOffset and destOffset are byte positions of the first pixel,
        /// while the mask still has one byte per pixel from maskOffset.
        /// </summary>
        internal override void InsertMethod(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            byte src1;
            byte src2;
            byte src3;
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Pixel index maps to byte 4 * index past srcOffset, and alpha is read before
                    // the mask scales it.
                    src1 = src[srcOffset + (4 * index)];
                    src2 = src[(srcOffset + (4 * index)) + 1];
                    src3 = src[(srcOffset + (4 * index)) + 2];
                    srcAlpha = src[(srcOffset + (4 * index)) + 3];
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        // The destination pixel uses the same four-byte order, with its alpha in
                        // the fourth byte.
                        dst1 = dest[destOffset + (4 * index)];
                        dst2 = dest[(destOffset + (4 * index)) + 1];
                        dst3 = dest[(destOffset + (4 * index)) + 2];
                        dstAlpha = dest[(destOffset + (4 * index)) + 3];
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        // Writes back in the same channel order, with the merged alpha in the
                        // fourth byte.
                        dest[destOffset + (4 * index)] = dst1;
                        dest[(destOffset + (4 * index)) + 1] = dst2;
                        dest[(destOffset + (4 * index)) + 2] = dst3;
                        dest[(destOffset + (4 * index)) + 3] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Constant colour onto four-byte destination pixels. color uses the packed-int layout with
        /// alpha in bits 24 to 31, while dest keeps alpha in its fourth byte.
        /// </summary>
        internal override void InsertMethod(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            byte src1 = (byte) ((color >> 0x10) & 0xff);
            byte src2 = (byte) ((color >> 8) & 0xff);
            byte src3 = (byte) (color & 0xff);
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reset from color for each pixel, since the mask step may have scaled the
                    // previous pixel's value.
                    srcAlpha = (byte) ((color >> 0x18) & 0xff);
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        dst1 = dest[destOffset + (4 * index)];
                        dst2 = dest[(destOffset + (4 * index)) + 1];
                        dst3 = dest[(destOffset + (4 * index)) + 2];
                        dstAlpha = dest[(destOffset + (4 * index)) + 3];
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        dest[destOffset + (4 * index)] = dst1;
                        dest[(destOffset + (4 * index)) + 1] = dst2;
                        dest[(destOffset + (4 * index)) + 2] = dst3;
                        dest[(destOffset + (4 * index)) + 3] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Four-byte source onto a three-byte destination that has no alpha, so dest is stepped by
        /// 3 * index and src by 4 * index.
        /// </summary>
        internal override void OrderDockingPane(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // The destination is taken as fully opaque, and this value never changes. With dA at
            // 255 the premultiply leaves each channel as it is, since (d * 255 + 255) >> 8 = d,
            // and invDstAlpha is zero. The sum therefore reduces to max(srcP * 255, d * sA) + d *
            // (255 - sA).
            byte dstAlpha = 0xff;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            byte src1;
            byte src2;
            byte src3;
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    src1 = src[srcOffset + (4 * index)];
                    src2 = src[(srcOffset + (4 * index)) + 1];
                    src3 = src[(srcOffset + (4 * index)) + 2];
                    srcAlpha = src[(srcOffset + (4 * index)) + 3];
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        // Destination pixel i starts at byte 3 * index past destOffset.
                        dst1 = dest[destOffset + (3 * index)];
                        dst2 = dest[(destOffset + (3 * index)) + 1];
                        dst3 = dest[(destOffset + (3 * index)) + 2];
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        // Only the three channels are written, because there is no alpha byte to
                        // update.
                        dest[destOffset + (3 * index)] = dst1;
                        dest[(destOffset + (3 * index)) + 1] = dst2;
                        dest[(destOffset + (3 * index)) + 2] = dst3;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Constant packed colour over the same opaque three-byte destination; the colour's alpha
        /// comes from bits 24 to 31.
        /// </summary>
        internal override void OrderDockingPane(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 0xff;
            byte dst1;
            byte dst2;
            byte dst3;
            byte dstP1;
            byte dstP2;
            byte dstP3;
            byte srcAlpha;
            byte src1 = (byte) ((color >> 0x10) & 0xff);
            byte src2 = (byte) ((color >> 8) & 0xff);
            byte src3 = (byte) (color & 0xff);
            byte srcP1;
            byte srcP2;
            byte srcP3;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reloaded for each pixel, because the mask step below overwrites it.
                    srcAlpha = (byte) ((color >> 0x18) & 0xff);
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcP1 = (byte) (((src1 * srcAlpha) + 0xff) >> 8);
                        srcP2 = (byte) (((src2 * srcAlpha) + 0xff) >> 8);
                        srcP3 = (byte) (((src3 * srcAlpha) + 0xff) >> 8);
                        dst1 = dest[destOffset + (3 * index)];
                        dst2 = dest[(destOffset + (3 * index)) + 1];
                        dst3 = dest[(destOffset + (3 * index)) + 2];
                        dstP1 = (byte) (((dst1 * dstAlpha) + 0xff) >> 8);
                        dstP2 = (byte) (((dst2 * dstAlpha) + 0xff) >> 8);
                        dstP3 = (byte) (((dst3 * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dst1 = (byte) ((((Math.Max(srcP1 * dstAlpha, dstP1 * srcAlpha) + (srcP1 * invDstAlpha)) + (dstP1 * invSrcAlpha)) + 0xff) >> 8);
                        dst2 = (byte) ((((Math.Max(srcP2 * dstAlpha, dstP2 * srcAlpha) + (srcP2 * invDstAlpha)) + (dstP2 * invSrcAlpha)) + 0xff) >> 8);
                        dst3 = (byte) ((((Math.Max(srcP3 * dstAlpha, dstP3 * srcAlpha) + (srcP3 * invDstAlpha)) + (dstP3 * invSrcAlpha)) + 0xff) >> 8);
                        dest[destOffset + (3 * index)] = dst1;
                        dest[(destOffset + (3 * index)) + 1] = dst2;
                        dest[(destOffset + (3 * index)) + 2] = dst3;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Gray-plus-alpha source onto a one-byte gray destination treated as opaque. The source
        /// has two bytes per pixel with alpha second, so src is indexed by 2 * index and dest by
        /// index.
        /// </summary>
        internal override void ConnectActivity(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 0xff;
            byte dstGray;
            byte dstPremul;
            byte srcAlpha;
            byte srcGray;
            byte srcPremul;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Gray is the first source byte of the pixel and alpha the second.
                    srcGray = src[srcOffset + (2 * index)];
                    srcAlpha = src[(srcOffset + (2 * index)) + 1];
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcPremul = (byte) (((srcGray * srcAlpha) + 0xff) >> 8);
                        dstGray = dest[destOffset + index];
                        dstPremul = (byte) (((dstGray * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        // Single-channel form of the same blend; with dstAlpha fixed at 255 the
                        // destination term simplifies as in the three-byte case. Example: gray 255
                        // at alpha 128 (srcPremul 128) over gray 60 gives max(32640, 7680) + 0 +
                        // 60 * 127 = 40260, and (40260 + 255) >> 8 = 158.
                        dstGray = (byte) ((((Math.Max(srcPremul * dstAlpha, dstPremul * srcAlpha) + (srcPremul * invDstAlpha)) + (dstPremul * invSrcAlpha)) + 0xff) >> 8);
                        dest[destOffset + index] = dstGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Constant gray colour, with the gray level in the low byte of color and its alpha in bits
        /// 8 to 15 rather than the packed four-channel layout.
        /// </summary>
        internal override void ConnectActivity(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 0xff;
            byte dstGray;
            byte dstPremul;
            byte srcAlpha;
            byte srcGray = (byte) (color & 0xff);
            byte srcPremul;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reloaded for each pixel because the mask step overwrites it.
                    srcAlpha = (byte) ((color >> 8) & 0xff);
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcPremul = (byte) (((srcGray * srcAlpha) + 0xff) >> 8);
                        dstGray = dest[destOffset + index];
                        dstPremul = (byte) (((dstGray * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dstGray = (byte) ((((Math.Max(srcPremul * dstAlpha, dstPremul * srcAlpha) + (srcPremul * invDstAlpha)) + (dstPremul * invSrcAlpha)) + 0xff) >> 8);
                        dest[destOffset + index] = dstGray;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Gray-plus-alpha on both sides, two bytes per pixel with alpha second, so the destination
        /// alpha is read and merged rather than fixed.
        /// </summary>
        internal override void RegisterClient(byte[] dest, int destOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstGray;
            byte dstPremul;
            byte srcAlpha;
            byte srcGray;
            byte srcPremul;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    srcGray = src[srcOffset + (2 * index)];
                    srcAlpha = src[(srcOffset + (2 * index)) + 1];
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcPremul = (byte) (((srcGray * srcAlpha) + 0xff) >> 8);
                        // The destination alpha comes from the pixel's second byte and can vary
                        // per pixel, unlike the opaque one-byte case.
                        dstGray = dest[destOffset + (2 * index)];
                        dstAlpha = dest[(destOffset + (2 * index)) + 1];
                        dstPremul = (byte) (((dstGray * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dstGray = (byte) ((((Math.Max(srcPremul * dstAlpha, dstPremul * srcAlpha) + (srcPremul * invDstAlpha)) + (dstPremul * invSrcAlpha)) + 0xff) >> 8);
                        // Union of the two alphas, as in the four-channel overloads; it is written
                        // to the second byte of the pixel.
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        dest[destOffset + (2 * index)] = dstGray;
                        dest[(destOffset + (2 * index)) + 1] = dstAlpha;
                    }
                }
                index++;
            }
        }

        /// <summary>
        /// Constant gray colour over a two-byte gray-plus-alpha destination. The colour layout is
        /// the same as in the other gray overloads: gray in bits 0 to 7, alpha in bits 8 to 15.
        /// </summary>
        internal override void RegisterClient(byte[] dest, int destOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha;
            byte dstGray;
            byte dstPremul;
            byte srcAlpha;
            byte srcGray = (byte) (color & 0xff);
            byte srcPremul;
            int index = 0;
            while (index < count)
            {
                if (mask[maskOffset + index] != 0)
                {
                    // Reset from color for each pixel so that a partial mask on one pixel does not
                    // dim the next.
                    srcAlpha = (byte) ((color >> 8) & 0xff);
                    if (mask[maskOffset + index] < 0xff)
                    {
                        srcAlpha = (byte) (((srcAlpha * mask[maskOffset + index]) + 0xff) >> 8);
                    }
                    if (srcAlpha != 0)
                    {
                        srcPremul = (byte) (((srcGray * srcAlpha) + 0xff) >> 8);
                        dstGray = dest[destOffset + (2 * index)];
                        dstAlpha = dest[(destOffset + (2 * index)) + 1];
                        dstPremul = (byte) (((dstGray * dstAlpha) + 0xff) >> 8);
                        byte invDstAlpha = (byte) (0xff - dstAlpha);
                        byte invSrcAlpha = (byte) (0xff - srcAlpha);
                        dstGray = (byte) ((((Math.Max(srcPremul * dstAlpha, dstPremul * srcAlpha) + (srcPremul * invDstAlpha)) + (dstPremul * invSrcAlpha)) + 0xff) >> 8);
                        dstAlpha = (byte) ((srcAlpha + dstAlpha) - (((srcAlpha * dstAlpha) + 0xff) >> 8));
                        dest[destOffset + (2 * index)] = dstGray;
                        dest[(destOffset + (2 * index)) + 1] = dstAlpha;
                    }
                }
                index++;
            }
        }
    }
}
