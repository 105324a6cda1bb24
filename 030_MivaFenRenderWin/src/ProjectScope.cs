/*
 * Composites spans of source pixels onto a destination buffer in place with a screen-style blend,
 * guided by a per-pixel mask byte. Each override takes the destination array and offset, a pixel
 * count, the source (an array with offset, or one packed color shared by every pixel) and the mask
 * array with its offset. For each pixel, a zero mask leaves the destination untouched; otherwise
 * the mask scales the source, both sides are multiplied by their alphas, and each channel becomes
 * s + o - s*o/255. The overloads differ only in pixel layout: packed ints, 4-byte RGBA, 3-byte RGB
 * with implied full alpha, or one byte per pixel.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields, so every result depends only on the arrays and offsets passed in; one
    /// instance can serve any number of calls.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    internal class ProjectScope : PartitionAttribute
    {
        #region Methods

        public ProjectScope()
        {

        }

        #region FreeTreeNode Int32

        /// <summary>
        /// Packed-int form: each destination and source int holds alpha in bits 24-31, then red,
        /// green and blue in the lower bytes. Pixel x reads source[sourceOffset + x],
        /// srcColor[srcOffset + x] and srcAlpha[alphaOffset + x]; all three arrays must hold count
        /// entries past their offsets.
        /// </summary>
        internal override void FreeTreeNode(int[] source, int sourceOffset, int count, int[] srcColor, int srcOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                // A mask of 0 skips the pixel entirely, so the destination keeps its old value
                // rather than being blended with nothing.
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    int color = srcColor[srcOffset + x];
                    // Unpacks the source int; the & 0xff keeps the cast correct even when the sign
                    // bit is set by an alpha of 128 or more.
                    byte alpha = (byte)((color >> 24) & 0xff);
                    byte sR = (byte)((color >> 16) & 0xff);
                    byte sG = (byte)((color >> 8) & 0xff);
                    byte sB = (byte)(color & 0xff);
                    // A full mask of 255 would leave the values unchanged, so scaling is only done
                    // below it. The (v * mask + 255) >> 8 form approximates v * mask / 255: alpha
                    // 200 with mask 128 gives (25600 + 255) >> 8 = 100.
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    // If masking drove the alpha to 0 the pixel contributes nothing and the
                    // destination is left as it is.
                    if (alpha != 0)
                    {
                        // Premultiplies the source colors by the masked alpha. Since the mask
                        // already scaled the colors, a partial mask reduces them twice, once
                        // directly and once through alpha.
                        sR = (byte)((sR * alpha + 255) >> 8);
                        sG = (byte)((sG * alpha + 255) >> 8);
                        sB = (byte)((sB * alpha + 255) >> 8);

                        int dest = source[sourceOffset + x];
                        byte oA = (byte)((dest >> 24) & 0xff);
                        byte oR = (byte)((dest >> 16) & 0xff);
                        byte oG = (byte)((dest >> 8) & 0xff);
                        byte oB = (byte)(dest & 0xff);
                        // Premultiplies the destination colors by the destination's own alpha so
                        // both sides of the screen formula are in the same form.
                        oR = (byte)((oR * oA + 255) >> 8);
                        oG = (byte)((oG * oA + 255) >> 8);
                        oB = (byte)((oB * oA + 255) >> 8);

                        // Screen formula per channel: s + o - s*o/255, which never goes below the
                        // larger input. Example: sR 200 and oR 100 give (20000 + 255) >> 8 = 79,
                        // so r = 200 + 100 - 79 = 221.
                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));
                        // Alpha combines the same way; source and destination alpha of 128 each
                        // give 128 + 128 - 64 = 192.
                        byte a = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        // Repacks as alpha, red, green, blue from high to low byte; an alpha of
                        // 128 or more makes the int negative, which is the same bit pattern.
                        source[sourceOffset + x] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one packed color is used for every pixel and only
        /// the mask varies along the span.
        /// </summary>
        internal override void FreeTreeNode(int[] source, int sourceOffset, int count, int srcColor, byte[] srcAlpha,
                                        int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    // The color is unpacked inside the loop because the mask and alpha scaling
                    // overwrite these locals; unpacking once outside would carry one pixel's
                    // scaling into the next.
                    byte alpha = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        sR = (byte)((sR * alpha + 255) >> 8);
                        sG = (byte)((sG * alpha + 255) >> 8);
                        sB = (byte)((sB * alpha + 255) >> 8);

                        int dest = source[sourceOffset + x];
                        byte oA = (byte)((dest >> 24) & 0xff);
                        byte oR = (byte)((dest >> 16) & 0xff);
                        byte oG = (byte)((dest >> 8) & 0xff);
                        byte oB = (byte)(dest & 0xff);
                        oR = (byte)((oR * oA + 255) >> 8);
                        oG = (byte)((oG * oA + 255) >> 8);
                        oB = (byte)((oB * oA + 255) >> 8);

                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));
                        byte a = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        source[sourceOffset + x] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        #endregion FreeTreeNode Int32

        #region FreeTreeNode Byte

        /// <summary>
        /// Byte form: each pixel takes 4 bytes in R, G, B, A order, unlike the packed int where
        /// alpha is the highest byte. count is in pixels, so source and srcColor each need 4 *
        /// count bytes past their offsets, while srcAlpha needs count bytes.
        /// </summary>
        internal override void FreeTreeNode(byte[] source, int sourceOffset, int count, byte[] srcColor, int srcColorOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    // Source bytes are found at 4 * x past srcColorOffset; the mask index advances
                    // by 1 per pixel.
                    int si = srcColorOffset + 4 * x;
                    byte sR = srcColor[si];
                    byte sG = srcColor[si + 1];
                    byte sB = srcColor[si + 2];
                    byte alpha = srcColor[si + 3];
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        sR = (byte)((sR * alpha + 255) >> 8);
                        sG = (byte)((sG * alpha + 255) >> 8);
                        sB = (byte)((sB * alpha + 255) >> 8);

                        // Destination pixel x starts at 4 * x past sourceOffset, matching the
                        // source layout.
                        int di = sourceOffset + 4 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];
                        byte oA = source[di + 3];
                        oR = (byte)((oR * oA + 255) >> 8);
                        oG = (byte)((oG * oA + 255) >> 8);
                        oB = (byte)((oB * oA + 255) >> 8);

                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));
                        byte a = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        // The four bytes are written back in the same R, G, B, A order they were
                        // read.
                        source[di] = r;
                        source[di + 1] = g;
                        source[di + 2] = b;
                        source[di + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte RGBA destination blended with one packed ARGB color; the color is unpacked by
        /// shifts, while the destination is read byte by byte.
        /// </summary>
        internal override void FreeTreeNode(byte[] source, int sourceOffset, int count, int srcColor, byte[] srcAlpha,
                                        int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    byte alpha = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        sR = (byte)((sR * alpha + 255) >> 8);
                        sG = (byte)((sG * alpha + 255) >> 8);
                        sB = (byte)((sB * alpha + 255) >> 8);

                        int di = sourceOffset + 4 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];
                        byte oA = source[di + 3];
                        oR = (byte)((oR * oA + 255) >> 8);
                        oG = (byte)((oG * oA + 255) >> 8);
                        oB = (byte)((oB * oA + 255) >> 8);

                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));
                        byte a = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        source[di] = r;
                        source[di + 1] = g;
                        source[di + 2] = b;
                        source[di + 3] = a;
                    }
                }
            }
        }

        #endregion FreeTreeNode Byte

        #region NavigateView

        /// <summary>
        /// 24-bit form: the destination has 3 bytes per pixel in R, G, B order and no alpha. The
        /// source is 4-byte RGBA with one mask byte per pixel.
        /// </summary>
        internal override void NavigateView(byte[] source, int sourceOffset, int count, byte[] srcColor, int srcOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            // With the destination alpha fixed at 255, (v * 255 + 255) >> 8 returns v for every
            // byte (200 gives 51255 >> 8 = 200), so the destination premultiply changes nothing.
            const byte alpha = 255;
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    int si = srcOffset + 4 * x;
                    byte sR = srcColor[si];
                    byte sG = srcColor[si + 1];
                    byte sB = srcColor[si + 2];
                    byte sA = srcColor[si + 3];
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        sR = (byte)((sR * sA + 255) >> 8);
                        sG = (byte)((sG * sA + 255) >> 8);
                        sB = (byte)((sB * sA + 255) >> 8);

                        // Stride is 3 for the destination but 4 for the source, so the two indices
                        // advance at different rates.
                        int di = sourceOffset + 3 * x;
                        byte oR = (byte)((source[di] * alpha + 255) >> 8);
                        byte oG = (byte)((source[di + 1] * alpha + 255) >> 8);
                        byte oB = (byte)((source[di + 2] * alpha + 255) >> 8);

                        // Same screen formula as the 32-bit forms, but no alpha is combined
                        // because the destination has nowhere to store one.
                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));

                        source[di] = r;
                        source[di + 1] = g;
                        source[di + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// 24-bit destination blended with one packed ARGB color; otherwise the same as the array
        /// overload above.
        /// </summary>
        internal override void NavigateView(byte[] source, int sourceOffset, int count, int srcColor, byte[] srcAlpha,
                                        int alphaOffset)
        {
            const byte alpha = 255;
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    byte sA = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        sR = (byte)((sR * sA + 255) >> 8);
                        sG = (byte)((sG * sA + 255) >> 8);
                        sB = (byte)((sB * sA + 255) >> 8);

                        int di = sourceOffset + 3 * x;
                        byte oR = (byte)((source[di] * alpha + 255) >> 8);
                        byte oG = (byte)((source[di + 1] * alpha + 255) >> 8);
                        byte oB = (byte)((source[di + 2] * alpha + 255) >> 8);

                        byte r = (byte)(sR + oR - ((sR * oR + 255) >> 8));
                        byte g = (byte)(sG + oG - ((sG * oG + 255) >> 8));
                        byte b = (byte)(sB + oB - ((sB * oB + 255) >> 8));

                        source[di] = r;
                        source[di + 1] = g;
                        source[di + 2] = b;
                    }
                }
            }
        }

        #endregion NavigateView

        #region CloseCondition

        /// <summary>
        /// Single-channel form: the destination has one byte per pixel. The source array holds two
        /// bytes per pixel, a value then its alpha, and srcMask gives one mask byte per pixel.
        /// </summary>
        internal override void CloseCondition(byte[] source, int sourceOffset, int count, byte[] srcAlpha,
                                          int srcOffset,
                                          byte[] srcMask, int maskOffset)
        {
            const byte alpha = 255;
            for (int x = 0; x < count; x++)
            {
                byte mask = srcMask[maskOffset + x];
                if (mask != 0)
                {
                    // Source pixel x takes the bytes at 2 * x and 2 * x + 1 past srcOffset.
                    byte sV = srcAlpha[srcOffset + 2 * x];
                    byte sA = srcAlpha[srcOffset + 2 * x + 1];
                    if (mask < 255)
                    {
                        sV = (byte)((sV * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        // Premultiplies the value by its alpha: value 128 with alpha 255 gives
                        // (32640 + 255) >> 8 = 128.
                        byte sP = (byte)((sV * sA + 255) >> 8);
                        byte oA = (byte)((source[sourceOffset + x] * alpha + 255) >> 8);

                        // Screens the premultiplied value with the destination byte: 128 over 100
                        // gives 128 + 100 - 50 = 178.
                        byte d = (byte)(sP + oA - ((sP * oA + 255) >> 8));

                        source[sourceOffset + x] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the two-byte source: alpha in bits 8-15 and value in bits 0-7; higher
        /// bits are masked off and ignored.
        /// </summary>
        internal override void CloseCondition(byte[] source, int sourceOffset, int count, int srcAlpha, byte[] srcMask,
                                          int maskOffset)
        {
            const byte alpha = 255;
            for (int x = 0; x < count; x++)
            {
                byte mask = srcMask[maskOffset + x];
                if (mask != 0)
                {
                    byte sA = (byte)((srcAlpha >> 8) & 0xff);
                    byte sV = (byte)(srcAlpha & 0xff);
                    if (mask < 255)
                    {
                        sV = (byte)((sV * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        byte sP = (byte)((sV * sA + 255) >> 8);
                        byte oA = (byte)((source[sourceOffset + x] * alpha + 255) >> 8);

                        byte d = (byte)(sP + oA - ((sP * oA + 255) >> 8));

                        source[sourceOffset + x] = d;
                    }
                }
            }
        }

        #endregion CloseCondition

        #endregion Methods
    }
}
