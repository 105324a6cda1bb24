/*
 * Composites source colour onto destination pixels under a per-pixel coverage mask with a screen
 * combine, S + D - S*D/255, on premultiplied channels in 8-bit fixed point. The overloads cover
 * the same layouts as the other MenuItemInfo subclass here: packed ARGB ints and 4-byte pixels in
 * AttachStore, 3-byte opaque destinations in UpdateDomain, and 1-byte destinations with 2-byte
 * sources in ListControl. Each layout takes either a source array or one packed colour. Every
 * method scales the source by coverage, skips pixels with zero coverage or zero scaled weight, and
 * rewrites data in place.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TeltanexInfo : MenuItemInfo
    {
        /// <summary>
        /// Packed ARGB ints with alpha in bits 24-31. Source pixel i is
        /// selected_data[selected_offset + i], its destination is data[target + i], and its
        /// coverage is maskPixels[maskOffset + i].
        /// </summary>
        internal override void AttachStore(
            int[] data, int target, int len, int[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            for (int i = 0; i < len; i++)
            {
                byte srcA;
                byte srcR;
                byte srcG;
                byte srcB;
                byte dstA;
                byte dstR;
                byte dstG;
                byte dstB;

                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    var mask = selected_data[selected_offset + i];
                    srcA = (byte)((mask >> 24) & 0x0ff);
                    srcR = (byte)((mask >> 16) & 0x0ff);
                    srcG = (byte)((mask >> 8) & 0x0ff);
                    srcB = (byte)((mask) & 0x0ff);

                    // Coverage scales all four source values here, and the colour is multiplied by
                    // alpha afterwards, so partial coverage reaches the colour twice. Example with
                    // coverage 128, srcR 255 and srcA 255: both become 128, and srcProductR is
                    // (16384 + 255) >> 8 = 64.
                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    // A nonzero coverage times a nonzero byte is at least 1 under this rounding,
                    // so only a stored source alpha of 0 skips the pixel.
                    if (srcA != 0)
                    {
                        // Source and destination channels are each premultiplied by their own
                        // alpha before they are combined.
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        var value = data[target + i];
                        dstA = (byte)((value >> 24) & 0x0ff);
                        dstR = (byte)((value >> 16) & 0x0ff);
                        dstG = (byte)((value >> 8) & 0x0ff);
                        dstB = (byte)((value) & 0x0ff);

                        byte dstProductR = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * dstA) + 0xff) >> 8);

                        // The screen combine works per channel. Two values of 128 give 128 + 128 -
                        // 64 = 192. A 0 on either side returns the other value unchanged, and 255
                        // on either side gives 255.
                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        // The combined alpha is at least srcA, which the guard keeps above 0, so
                        // the divisions below never divide by zero.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        // Convert the premultiplied result back to straight colour for storage.
                        dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA);
                        // Adding dstA >> 1 rounds the quotient to nearest, and Math.Min caps it at
                        // 255. Example: dstR 96 with dstA 192 gives (24480 + 96) / 192 = 128.
                        dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA);
                        dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA);

                        // The result is stored with the same bit layout it was read in.
                        data[target + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour variant of the method above. All four source values are unpacked inside
        /// the loop because coverage scaling overwrites them on every covered pixel.
        /// </summary>
        internal override void AttachStore(
            int[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte dstA;
                byte dstR;
                byte dstG;
                byte dstB;

                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcR = (byte)((selected_data >> 16) & 0x0ff);
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcB = (byte)((selected_data) & 0x0ff);
                    srcA = (byte)((selected_data >> 24) & 0x0ff);
                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        // The rest matches the array variant step for step.
                        var value = data[target + i];
                        dstA = (byte)((value >> 24) & 0x0ff);
                        dstR = (byte)((value >> 16) & 0x0ff);
                        dstG = (byte)((value >> 8) & 0x0ff);
                        dstB = (byte)((value) & 0x0ff);

                        byte dstProductR = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * dstA) + 0xff) >> 8);

                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA);
                        dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA);
                        dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA);

                        data[target + i] = (dstA << 24) | (dstR << 16) | (dstG << 8) | dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in both arrays, read and written as red, green, blue and alpha at
        /// offsets 0 to 3. Offsets count bytes and len counts pixels.
        /// </summary>
        internal override void AttachStore(
            byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    int src = selected_offset + i * 4;
                    srcR = selected_data[src];
                    srcG = selected_data[src + 1];
                    srcB = selected_data[src + 2];
                    srcA = selected_data[src + 3];

                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        int dst = target + i * 4;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];
                        byte dstA = data[dst + 3];

                        byte dstProductR = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * dstA) + 0xff) >> 8);

                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        // The new alpha must be ready before the divisions on the next lines,
                        // which use it instead of the destination alpha as read.
                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA);
                        dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA);
                        dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA);

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                        data[dst + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// The packed ARGB colour is unpacked on each covered pixel and written in the same red,
        /// green, blue, alpha byte order as the array variant.
        /// </summary>
        internal override void AttachStore(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcR = (byte)((selected_data >> 16) & 0x0ff);
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcB = (byte)((selected_data) & 0x0ff);
                    srcA = (byte)((selected_data >> 24) & 0x0ff);
                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        int dst = target + i * 4;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];
                        byte dstA = data[dst + 3];

                        byte dstProductR = (byte)(((dstR * dstA) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * dstA) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * dstA) + 0xff) >> 8);

                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        dstA = (byte)(srcA + dstA - ((srcA * dstA + 0xff) >> 8));

                        dstR = (byte)System.Math.Min(255, (dstR * 255 + (dstA >> 1)) / dstA);
                        dstG = (byte)System.Math.Min(255, (dstG * 255 + (dstA >> 1)) / dstA);
                        dstB = (byte)System.Math.Min(255, (dstB * 255 + (dstA >> 1)) / dstA);

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                        data[dst + 3] = dstA;
                    }
                }
            }
        }

        /// <summary>
        /// Screens 4-byte source pixels into 3-byte destination pixels that have no alpha byte.
        /// fgAlpha 255 stands for an opaque destination, and no alpha is computed or stored, so the
        /// result is not divided back to straight colour.
        /// </summary>
        internal override void UpdateDomain(
            byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            var fgAlpha = (byte)255;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    // Source bytes are red, green, blue and alpha at offsets 0 to 3.
                    int src = selected_offset + i * 4;
                    srcR = selected_data[src];
                    srcG = selected_data[src + 1];
                    srcB = selected_data[src + 2];
                    srcA = selected_data[src + 3];

                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        int dst = target + i * 3;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];

                        // (d*255 + 255) >> 8 equals d for every byte d, because 255*(d + 1)/256 =
                        // d + (255 - d)/256. These products therefore leave the destination
                        // channels unchanged.
                        byte dstProductR = (byte)(((dstR * fgAlpha) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * fgAlpha) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * fgAlpha) + 0xff) >> 8);

                        // A source product of 0 keeps the destination byte, and a product of 255
                        // sets it to 255.
                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour variant. The source is unpacked again on each covered pixel because
        /// coverage scaling overwrites it.
        /// </summary>
        internal override void UpdateDomain(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            var fgAlpha = (byte)255;
            byte srcR;
            byte srcG;
            byte srcB;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcR = (byte)((selected_data >> 16) & 0x0ff);
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcB = (byte)((selected_data) & 0x0ff);
                    srcA = (byte)((selected_data >> 24) & 0x0ff);
                    if (coverage < 255)
                    {
                        srcR = (byte)(((srcR * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                        srcB = (byte)(((srcB * coverage) + 0xff) >> 8);
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                    }

                    if (srcA != 0)
                    {
                        byte srcProductR = (byte)(((srcR * srcA) + 0xff) >> 8);
                        byte srcProductG = (byte)(((srcG * srcA) + 0xff) >> 8);
                        byte srcProductB = (byte)(((srcB * srcA) + 0xff) >> 8);

                        // The destination stride is 3 bytes, with red, green and blue at offsets 0
                        // to 2.
                        int dst = target + i * 3;
                        byte dstR = data[dst];
                        byte dstG = data[dst + 1];
                        byte dstB = data[dst + 2];

                        byte dstProductR = (byte)(((dstR * fgAlpha) + 0xff) >> 8);
                        byte dstProductG = (byte)(((dstG * fgAlpha) + 0xff) >> 8);
                        byte dstProductB = (byte)(((dstB * fgAlpha) + 0xff) >> 8);

                        dstR = (byte)(srcProductR + dstProductR - ((srcProductR * dstProductR + 0xff) >> 8));
                        dstG = (byte)(srcProductG + dstProductG - ((srcProductG * dstProductG + 0xff) >> 8));
                        dstB = (byte)(srcProductB + dstProductB - ((srcProductB * dstProductB + 0xff) >> 8));

                        data[dst] = dstR;
                        data[dst + 1] = dstG;
                        data[dst + 2] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Screens 2-byte source pixels into 1-byte destination pixels. Byte 0 of each pair goes
        /// into srcA and byte 1 into srcG; srcG is the weight that is tested for zero and
        /// multiplied into srcA.
        /// </summary>
        internal override void ListControl(
            byte[] data, int target, int len, byte[] selected_data, int selected_offset, byte[] maskPixels, int maskOffset)
        {
            var fgAlpha = (byte)255;
            byte srcG;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcA = selected_data[selected_offset + i * 2];
                    srcG = selected_data[selected_offset + i * 2 + 1];
                    // Coverage scales both bytes before they are multiplied, so it enters the
                    // product twice. Coverage 128 with both bytes at 255 gives 128 and 128, and a
                    // product of (16384 + 255) >> 8 = 64.
                    if (coverage < 255)
                    {
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                    }

                    if (srcG != 0)
                    {
                        // The product is formed only after the guard, so pixels with a zero weight
                        // cost no further work.
                        var product = (byte)((srcA * srcG + 0xff) >> 8);
                        byte dstB = data[target + i];
                        // Multiplying by fgAlpha 255 this way returns the destination byte
                        // unchanged, and it is then screened with the product.
                        var dstProduct = (byte)((dstB * fgAlpha + 0xff) >> 8);

                        dstB = (byte)(product + dstProduct - ((product * dstProduct + 0xff) >> 8));

                        data[target + i] = dstB;
                    }
                }
            }
        }

        /// <summary>
        /// Packed variant: srcG comes from bits 8-15 and srcA from bits 0-7. Both are re-read on
        /// each covered pixel because coverage scaling overwrites them.
        /// </summary>
        internal override void ListControl(
            byte[] data, int target, int len, int selected_data, byte[] maskPixels, int maskOffset)
        {
            var fgAlpha = (byte)255;
            byte srcG;
            byte srcA;

            for (int i = 0; i < len; i++)
            {
                byte coverage = maskPixels[maskOffset + i];
                if (coverage != 0)
                {
                    srcG = (byte)((selected_data >> 8) & 0x0ff);
                    srcA = (byte)((selected_data) & 0x0ff);
                    if (coverage < 255)
                    {
                        srcA = (byte)(((srcA * coverage) + 0xff) >> 8);
                        srcG = (byte)(((srcG * coverage) + 0xff) >> 8);
                    }

                    if (srcG != 0)
                    {
                        var product = (byte)((srcA * srcG + 0xff) >> 8);
                        byte dstB = data[target + i];
                        var dstProduct = (byte)((dstB * fgAlpha + 0xff) >> 8);
                        // With a product of 0 the destination byte keeps its value, and with a
                        // product of 255 it becomes 255.
                        dstB = (byte)(product + dstProduct - ((product * dstProduct + 0xff) >> 8));
                        data[target + i] = dstB;
                    }
                }
            }
        }
    }
}
