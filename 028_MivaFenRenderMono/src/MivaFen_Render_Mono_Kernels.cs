/*
 * Blends a masked source span, made of per-pixel values or one solid color, into a destination
 * span in place, using 8-bit fixed-point math where (x·y + 255) >> 8 approximates x·y/255.
 * FileLoader combines each color channel with a min-based cross-weighted formula and clamps where
 * the sum can pass 255. SelectionContext premultiplies both sides by their alpha and combines them
 * as a + b − a·b/255. Each class covers four layouts: packed ints with alpha in the top byte,
 * 4-byte pixels with alpha last, 3-byte destinations treated as opaque, and 1-byte gray
 * destinations. Every method skips pixels whose mask or scaled source alpha is zero and leaves
 * them untouched.
 */
using System;


namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Per channel, keeps the smaller of source·destAlpha and dest·sourceAlpha, then adds each side
    /// weighted by the other's transparency. The result alpha is the union sA + dA − sA·dA/255.
    /// </summary>
    internal class FileLoader : PageQueue
    {
        public FileLoader()
        {

        }


        /// <summary>
        /// Blends count packed pixels from source into destination, with one mask byte per pixel.
        /// Each int holds alpha in bits 24–31 and channels in bits 16–23, 8–15 and 0–7. Pixel i
        /// uses source[sourceOffset + i], destination[destinationOffset + i] and mask[maskOffset +
        /// i], so all three spans must hold count entries past their offsets or the access throws.
        /// </summary>
        internal override void GenerateFunction(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                // The locals are bytes, but products such as src1 * mask promote to int, so
                // intermediate sums up to 130050 do not overflow before the shift.
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                // A count of 0 or less runs no iterations and writes nothing.
                for (int i = 0; i < count; i++)
                {
                    // A zero mask would scale the alpha to 0 and be skipped below anyway, so this
                    // test only saves the work and leaves the pixel as it is.
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // The shift binds tighter than &, so this is (value >> 24) & 0xFF. The mask
                    // strips the sign bits that the arithmetic shift copies in when alpha is 128
                    // or more.
                    srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 0xFF);
                    src1 = (byte)(source[sourceOffset + i] >> 16 & 0xFF);
                    src2 = (byte)(source[sourceOffset + i] >> 8 & 0xFF);
                    src3 = (byte)(source[sourceOffset + i] & 0xFF);

                    // Partial coverage scales every channel and the alpha by mask/255. For src 200
                    // and mask 128: (25600 + 255) >> 8 = 100. A mask of 255 would leave any byte
                    // unchanged, since (x·255 + 255) >> 8 = x for 0..255, so the test only skips
                    // the multiply.
                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    // A source that is fully transparent after masking cannot change the
                    // destination, so the destination is not even read.
                    if (srcAlpha == 0)
                        continue;

                    dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
                    dst1 = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
                    dst2 = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
                    dst3 = (byte)(destination[destinationOffset + i] & 0xFF);

                    // These weights say how much of each side shows through the other. With an
                    // opaque destination, inverseDstAlpha is 0 and the source-only term drops out.
                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // The sum can pass 255 over a transparent destination. With src = dst = 255,
                    // dstAlpha 0 and srcAlpha 1, it is 0 + 65025 + 64770 + 255 = 130050, and
                    // 130050 >> 8 = 508. Math.Min clamps that before the byte cast, which would
                    // otherwise wrap it to 252.
                    dst1 = (byte)Math.Min(255, (Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)Math.Min(255, (Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)Math.Min(255, (Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    // Union alpha stays within 0..255. For sA = dA = 128: (16384 + 255) >> 8 = 64,
                    // so 128 + 128 − 64 = 192.
                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    // The four fields do not overlap, so + gives the same bits as |. An alpha of
                    // 128 or more makes the stored int negative, which the masked shifts read back
                    // correctly.
                    destination[destinationOffset + i] = (dstAlpha << 24) + (dst1 << 16) + (dst2 << 8) + dst3;
                }
            }
        }

        /// <summary>
        /// Same blend as the span overload, but every pixel takes its source from one packed color
        /// with the same bit layout. Only destination and mask are indexed per pixel.
        /// </summary>
        internal override void GenerateFunction(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // The color is unpacked inside the loop because the mask scaling below
                    // overwrites these locals. Hoisting the unpack out would carry one pixel's
                    // scaled values into the next.
                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
                    dst1 = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
                    dst2 = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
                    dst3 = (byte)(destination[destinationOffset + i] & 0xFF);

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // For opaque pixels the smaller channel wins. With src 200, dst 100 and both
                    // alphas 255: min(51000, 25500) = 25500, the other terms are 0, and (25500 +
                    // 255) >> 8 = 100.
                    dst1 = (byte)Math.Min(255, (Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)Math.Min(255, (Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)Math.Min(255, (Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    destination[destinationOffset + i] = (dstAlpha << 24) + (dst1 << 16) + (dst2 << 8) + dst3;
                }
            }
        }




        /// <summary>
        /// Byte-layout version. Each pixel is four bytes, with channels at offsets 0, 1 and 2 and
        /// alpha at 3, so pixel i starts at offset + 4·i in both arrays. The offsets are byte
        /// indexes, while the mask stays one byte per pixel.
        /// </summary>
        internal override void GenerateFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // Alpha comes last here, unlike the packed int, where it is the top byte.
                    src1 = source[sourceOffset + 4 * i];
                    src2 = source[sourceOffset + 4 * i + 1];
                    src3 = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    // Because of the + 255, a nonzero alpha times a nonzero mask never rounds to
                    // 0. This skip therefore fires only for a source alpha that was already 0.
                    if (srcAlpha == 0)
                        continue;

                    dst1 = destination[destinationOffset + 4 * i];
                    dst2 = destination[destinationOffset + 4 * i + 1];
                    dst3 = destination[destinationOffset + 4 * i + 2];
                    dstAlpha = destination[destinationOffset + 4 * i + 3];

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // Same clamped formula as the packed version; the clamp matters in the same
                    // transparent-destination case.
                    dst1 = (byte)Math.Min(255, (Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)Math.Min(255, (Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)Math.Min(255, (Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    // All four bytes are written back, including the new union alpha.
                    destination[destinationOffset + 4 * i] = dst1;
                    destination[destinationOffset + 4 * i + 1] = dst2;
                    destination[destinationOffset + 4 * i + 2] = dst3;
                    destination[destinationOffset + 4 * i + 3] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Solid color into 4-byte pixels. The color keeps the packed-int layout, so bits 16–23 go
        /// to byte 0, bits 8–15 to byte 1, bits 0–7 to byte 2, and bits 24–31 drive the alpha in
        /// byte 3.
        /// </summary>
        internal override void GenerateFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    dst1 = destination[destinationOffset + 4 * i];
                    dst2 = destination[destinationOffset + 4 * i + 1];
                    dst3 = destination[destinationOffset + 4 * i + 2];
                    dstAlpha = destination[destinationOffset + 4 * i + 3];

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    dst1 = (byte)Math.Min(255, (Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)Math.Min(255, (Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)Math.Min(255, (Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    destination[destinationOffset + 4 * i] = dst1;
                    destination[destinationOffset + 4 * i + 1] = dst2;
                    destination[destinationOffset + 4 * i + 2] = dst3;
                    destination[destinationOffset + 4 * i + 3] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Blends 4-byte source pixels into a 3-byte destination that has no alpha and is treated
        /// as fully opaque. Pixel i reads source at sourceOffset + 4·i and writes destination at
        /// destinationOffset + 3·i, so the two spans advance at different strides.
        /// </summary>
        internal override void TestSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    src1 = source[sourceOffset + 4 * i];
                    src2 = source[sourceOffset + 4 * i + 1];
                    src3 = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    dst1 = destination[destinationOffset + 3 * i];
                    dst2 = destination[destinationOffset + 3 * i + 1];
                    dst3 = destination[destinationOffset + 3 * i + 2];
                    // With destination alpha fixed at 255, inverseDstAlpha is 0 and the formula
                    // reduces to min(src·255, dst·srcAlpha) + dst·(255 − srcAlpha).
                    dstAlpha = 255;

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // No clamp is needed here. The min term is at most dst·srcAlpha, so the sum is
                    // at most dst·255 ≤ 65025, and (65025 + 255) >> 8 = 255 fits the byte.
                    dst1 = (byte)((Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)((Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)((Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    // Only the three color bytes are written; the destination has no byte to hold
                    // an alpha.
                    destination[destinationOffset + 3 * i] = dst1;
                    destination[destinationOffset + 3 * i + 1] = dst2;
                    destination[destinationOffset + 3 * i + 2] = dst3;
                }
            }
        }

        /// <summary>
        /// Solid-color version of the opaque 3-byte blend. The color's top byte supplies srcAlpha
        /// and its lower three bytes feed destination bytes 0, 1 and 2.
        /// </summary>
        internal override void TestSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, srcAlpha, src1, src2, src3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // Unpacked per pixel for the same reason as the other solid-color kernels: the
                    // mask scaling reuses these locals.
                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    dst1 = destination[destinationOffset + 3 * i];
                    dst2 = destination[destinationOffset + 3 * i + 1];
                    dst3 = destination[destinationOffset + 3 * i + 2];
                    dstAlpha = 255;

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // For srcAlpha 255, src 50 and dst 180: min(12750, 45900) + 180·0 = 12750, and
                    // (12750 + 255) >> 8 = 50, so the darker source replaces the destination.
                    dst1 = (byte)((Math.Min(src1 * dstAlpha, dst1 * srcAlpha) + src1 * inverseDstAlpha + dst1 * inverseSrcAlpha + 255) >> 8);
                    dst2 = (byte)((Math.Min(src2 * dstAlpha, dst2 * srcAlpha) + src2 * inverseDstAlpha + dst2 * inverseSrcAlpha + 255) >> 8);
                    dst3 = (byte)((Math.Min(src3 * dstAlpha, dst3 * srcAlpha) + src3 * inverseDstAlpha + dst3 * inverseSrcAlpha + 255) >> 8);

                    destination[destinationOffset + 3 * i] = dst1;
                    destination[destinationOffset + 3 * i + 1] = dst2;
                    destination[destinationOffset + 3 * i + 2] = dst3;
                }
            }
        }
        
        /// <summary>
        /// Gray version. Source pixels are two bytes, with gray at 2·i and alpha at 2·i + 1. The
        /// destination is one gray byte per pixel with implied alpha 255.
        /// </summary>
        internal override void BatchBuildEditor(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];

                    // Only the alpha is scaled by the mask here; the gray value enters the formula
                    // unscaled.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;
                    
                    dstGray = destination[destinationOffset + i];

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    // Same bound as the 3-byte kernels: with inverseDstAlpha at 0 the result never
                    // exceeds 255, so there is no clamp.
                    dstGray = (byte)((Math.Min(srcGray * dstAlpha, dstGray * srcAlpha) + srcGray * inverseDstAlpha + dstGray * inverseSrcAlpha + 255) >> 8);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// Solid-gray version. The int holds alpha in bits 8–15 and gray in bits 0–7; higher bits
        /// are ignored.
        /// </summary>
        internal override void BatchBuildEditor(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, srcAlpha, srcGray;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // Alpha is read from the second byte of the int here, not from the top byte as
                    // in the color kernels.
                    srcAlpha = (byte)(color >> 8 & 0xFF);
                    srcGray = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    dstGray = destination[destinationOffset + i];

                    byte inverseDstAlpha = (byte)(255 - dstAlpha);
                    byte inverseSrcAlpha = (byte)(255 - srcAlpha);

                    dstGray = (byte)((Math.Min(srcGray * dstAlpha, dstGray * srcAlpha) + srcGray * inverseDstAlpha + dstGray * inverseSrcAlpha + 255) >> 8);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }
    }

    /// <summary>
    /// Premultiplies each side's channels by its own alpha and combines them as a + b − a·b/255,
    /// the same form used for alpha. Each layout stores that combined value in its channel slots.
    /// </summary>
    internal class SelectionContext : PageQueue
    {
        public SelectionContext()
        {
        }




        /// <summary>
        /// Packed-int version, with the same bit layout and indexing as the FileLoader kernel; only
        /// the channel combination differs.
        /// </summary>
        internal override void GenerateFunction(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 0xFF);
                    src1 = (byte)(source[sourceOffset + i] >> 16 & 0xFF);
                    src2 = (byte)(source[sourceOffset + i] >> 8 & 0xFF);
                    src3 = (byte)(source[sourceOffset + i] & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    // Premultiply as (c·a + 255) >> 8. For src 200 at alpha 128: (25600 + 255) >>
                    // 8 = 100.
                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
                    dst1 = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
                    dst2 = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
                    dst3 = (byte)(destination[destinationOffset + i] & 0xFF);

                    // The destination is premultiplied by its own stored alpha the same way, so a
                    // transparent destination contributes 0 to every channel.
                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    // a + b − (a·b + 255) >> 8 never leaves 0..255, so the casts never wrap. For
                    // 255 and 255 it gives 510 − 255 = 255; for 200 and 100 it gives 300 − 79 =
                    // 221.
                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    // The fields do not overlap, so + packs them like |.
                    destination[destinationOffset + i] = (dstAlpha << 24) + (dst1 << 16) + (dst2 << 8) + dst3;
                }
            }
        }

        /// <summary>
        /// Solid-color version. The color is unpacked and premultiplied per pixel because mask
        /// scaling changes it for partly covered pixels.
        /// </summary>
        internal override void GenerateFunction(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    // The channel is scaled first by the mask and then by the masked alpha. For
                    // src 200, alpha 255 and mask 128, the channel becomes 100 and the alpha 128,
                    // and 100 premultiplied by 128 is (12800 + 255) >> 8 = 50.
                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 0xFF);
                    dst1 = (byte)(destination[destinationOffset + i] >> 16 & 0xFF);
                    dst2 = (byte)(destination[destinationOffset + i] >> 8 & 0xFF);
                    dst3 = (byte)(destination[destinationOffset + i] & 0xFF);

                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    destination[destinationOffset + i] = (dstAlpha << 24) + (dst1 << 16) + (dst2 << 8) + dst3;
                }
            }
        }




        /// <summary>
        /// Four-byte-pixel version, with channels at byte offsets 0–2 and alpha at 3, and pixel i
        /// at offset + 4·i in both arrays.
        /// </summary>
        internal override void GenerateFunction(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    src1 = source[sourceOffset + 4 * i];
                    src2 = source[sourceOffset + 4 * i + 1];
                    src3 = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;
                    
                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dst1 = destination[destinationOffset + 4 * i];
                    dst2 = destination[destinationOffset + 4 * i + 1];
                    dst3 = destination[destinationOffset + 4 * i + 2];
                    dstAlpha = destination[destinationOffset + 4 * i + 3];

                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    // Same combination as the packed kernel; because it stays within 0..255, no
                    // clamp is needed.
                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    destination[destinationOffset + 4 * i] = dst1;
                    destination[destinationOffset + 4 * i + 1] = dst2;
                    destination[destinationOffset + 4 * i + 2] = dst3;
                    destination[destinationOffset + 4 * i + 3] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Solid color into 4-byte pixels. As in the FileLoader kernel, color bits 16–23 map to
        /// byte 0 and bits 24–31 set the alpha byte.
        /// </summary>
        internal override void GenerateFunction(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte dstAlpha, dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dst1 = destination[destinationOffset + 4 * i];
                    dst2 = destination[destinationOffset + 4 * i + 1];
                    dst3 = destination[destinationOffset + 4 * i + 2];
                    dstAlpha = destination[destinationOffset + 4 * i + 3];

                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                    destination[destinationOffset + 4 * i] = dst1;
                    destination[destinationOffset + 4 * i + 1] = dst2;
                    destination[destinationOffset + 4 * i + 2] = dst3;
                    destination[destinationOffset + 4 * i + 3] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Four-byte source into a 3-byte destination treated as opaque. Destination alpha is fixed
        /// at 255 and never written.
        /// </summary>
        internal override void TestSymbol(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    src1 = source[sourceOffset + 4 * i];
                    src2 = source[sourceOffset + 4 * i + 1];
                    src3 = source[sourceOffset + 4 * i + 2];
                    srcAlpha = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dst1 = destination[destinationOffset + 3 * i];
                    dst2 = destination[destinationOffset + 3 * i + 1];
                    dst3 = destination[destinationOffset + 3 * i + 2];

                    // With dstAlpha at 255, this step returns dst unchanged, since (x·255 + 255)
                    // >> 8 = x for every byte. For 180: (45900 + 255) >> 8 = 180.
                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    // A premultiplied source channel of 0 leaves dst unchanged, since d + 0 − (255
                    // >> 8) = d. A premultiplied source of 255 gives 255 + d − d = 255.
                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    destination[destinationOffset + 3 * i] = dst1;
                    destination[destinationOffset + 3 * i + 1] = dst2;
                    destination[destinationOffset + 3 * i + 2] = dst3;
                }
            }
        }

        /// <summary>
        /// Solid-color version of the opaque 3-byte kernel; the color's top byte supplies srcAlpha.
        /// </summary>
        internal override void TestSymbol(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dst1, dst2, dst3, dstPre1, dstPre2, dstPre3, srcAlpha, src1, src2, src3, srcPre1, srcPre2, srcPre3;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcAlpha = (byte)(color >> 24 & 0xFF);
                    src1 = (byte)(color >> 16 & 0xFF);
                    src2 = (byte)(color >> 8 & 0xFF);
                    src3 = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        src1 = (byte)((src1 * mask[maskOffset + i] + 255) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 255) >> 8);
                        src3 = (byte)((src3 * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    srcPre1 = (byte)((src1 * srcAlpha + 255) >> 8);
                    srcPre2 = (byte)((src2 * srcAlpha + 255) >> 8);
                    srcPre3 = (byte)((src3 * srcAlpha + 255) >> 8);

                    dst1 = destination[destinationOffset + 3 * i];
                    dst2 = destination[destinationOffset + 3 * i + 1];
                    dst3 = destination[destinationOffset + 3 * i + 2];

                    dstPre1 = (byte)((dst1 * dstAlpha + 255) >> 8);
                    dstPre2 = (byte)((dst2 * dstAlpha + 255) >> 8);
                    dstPre3 = (byte)((dst3 * dstAlpha + 255) >> 8);

                    dst1 = (byte)(srcPre1 + dstPre1 - ((srcPre1 * dstPre1 + 255) >> 8));
                    dst2 = (byte)(srcPre2 + dstPre2 - ((srcPre2 * dstPre2 + 255) >> 8));
                    dst3 = (byte)(srcPre3 + dstPre3 - ((srcPre3 * dstPre3 + 255) >> 8));

                    destination[destinationOffset + 3 * i] = dst1;
                    destination[destinationOffset + 3 * i + 1] = dst2;
                    destination[destinationOffset + 3 * i + 2] = dst3;
                }
            }
        }
        
        /// <summary>
        /// Gray version: two-byte source pixels (gray, alpha) blended into one-byte gray with
        /// implied alpha 255. Here the mask scales both gray and alpha before premultiplying.
        /// </summary>
        internal override void BatchBuildEditor(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, dstPre, srcAlpha, srcGray, srcPre;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    srcPre = (byte)((srcGray * srcAlpha + 255) >> 8);

                    dstGray = destination[destinationOffset + i];
                    // dstPre equals dstGray because dstAlpha is 255.
                    dstPre = (byte)((dstGray * dstAlpha + 255) >> 8);

                    // In C#, + binds tighter than >>, so srcPre * dstPre + 255 >> 8 groups as
                    // (srcPre·dstPre + 255) >> 8, as elsewhere. Parenthesizing 255 >> 8 instead
                    // would drop the rounding term.
                    dstGray = (byte)(srcPre + dstPre - (srcPre * dstPre + 255 >> 8));

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// Solid-gray version: alpha comes from bits 8–15 of color and gray from bits 0–7.
        /// </summary>
        internal override void BatchBuildEditor(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha = 255;
            {
                byte dstGray, dstPre, srcAlpha, srcGray, srcPre;

                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] == 0)
                        continue;

                    // Read per pixel because the mask scaling below overwrites both locals.
                    srcAlpha = (byte)(color >> 8 & 0xFF);
                    srcGray = (byte)(color & 0xFF);

                    if (mask[maskOffset + i] < 255)
                    {
                        srcGray = (byte)((srcGray * mask[maskOffset + i] + 255) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 255) >> 8);
                    }

                    if (srcAlpha == 0)
                        continue;

                    // For gray 200, alpha 128 and full mask: (25600 + 255) >> 8 = 100.
                    srcPre = (byte)((srcGray * srcAlpha + 255) >> 8);

                    dstGray = destination[destinationOffset + i];
                    dstPre = (byte)((dstGray * dstAlpha + 255) >> 8);

                    dstGray = (byte)(srcPre + dstPre - (srcPre * dstPre + 255 >> 8));

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }
    }
}
