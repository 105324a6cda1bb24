/*
 * Composites spans of source pixels onto a destination buffer in place with an overlay-style blend
 * under a per-pixel mask byte. It exposes the same overrides, parameters and pixel layouts as the
 * screen-blending class in this document: packed ARGB ints, 4-byte RGBA, 3-byte RGB with implied
 * full alpha, and a single byte per pixel. For each pixel, a zero mask or a zero masked alpha
 * leaves the destination untouched. Otherwise each color channel takes one of two formulas, chosen
 * by comparing twice the destination channel with the destination alpha. The two branches match
 * the overlay blend written for premultiplied values.
 */
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields; each call reads and writes only the arrays it is given, so calls do not
    /// depend on one another.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    internal class Resource : PartitionAttribute
    {
        #region Methods

        public Resource()
        {

        }

        #region FreeTreeNode

        /// <summary>
        /// Packed-int form with alpha in bits 24-31. Unlike the screen class, the mask here scales
        /// only the source alpha and leaves the colors alone. The colors are then premultiplied by
        /// that reduced alpha.
        /// </summary>
        internal override void FreeTreeNode(int[] source, int sourceOffset, int count, int[] srcColor, int srcOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    int color = srcColor[srcOffset + x];
                    byte alpha = (byte)((color >> 24) & 0xff);
                    byte sR = (byte)((color >> 16) & 0xff);
                    byte sG = (byte)((color >> 8) & 0xff);
                    byte sB = (byte)(color & 0xff);
                    // Mask scaling touches only alpha: alpha 200 with mask 128 becomes (25600 +
                    // 255) >> 8 = 100, and the colors are later multiplied by 100 instead of 200.
                    if (mask < 255)
                    {
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        // Premultiplied copies go into new locals, so the straight source values
                        // sR, sG and sB stay unchanged.
                        byte psR = (byte)((sR * alpha + 255) >> 8);
                        byte psG = (byte)((sG * alpha + 255) >> 8);
                        byte psB = (byte)((sB * alpha + 255) >> 8);

                        int dest = source[sourceOffset + x];
                        byte oA = (byte)((dest >> 24) & 0xff);
                        byte oR = (byte)((dest >> 16) & 0xff);
                        byte oG = (byte)((dest >> 8) & 0xff);
                        byte oB = (byte)(dest & 0xff);
                        // The destination is premultiplied into new locals too, because the
                        // straight oR, oG and oB are still needed for the branch tests below.
                        byte poR = (byte)((oR * oA + 255) >> 8);
                        byte poG = (byte)((oG * oA + 255) >> 8);
                        byte poB = (byte)((oB * oA + 255) >> 8);

                        // inverseDest and idbase are the 255-scaled complements of the destination
                        // and masked source alphas, used by the lower branch.
                        byte inverseDest = (byte)(255 - oA);
                        byte idbase = (byte)(255 - alpha);
                        // The branch is chosen by the destination channel as stored compared with
                        // its alpha. With an opaque destination (oA 255), oR of 127 or less takes
                        // the first branch and 128 or more takes the second.
                        if (2 * oR < oA)
                        {
                            // Lower branch, without the + 255 rounding term. White opaque source
                            // over an opaque destination channel of 100 (poR 100, both complements
                            // 0) gives (2 * 255 * 100) >> 8 = 199.
                            oR = (byte)((2 * psR * poR + psR * inverseDest + poR * idbase) >> 8);
                        }
                        else
                        {
                            // Upper branch, the expanded form of Sa*Da - 2(Da - Dc)(Sa - Sc) +
                            // Sc(1 - Da) + Dc(1 - Sa). White opaque source over opaque 200 gives
                            // (130050 + 102000 - 102000 - 65025 + 255) >> 8 = 255.
                            oR = (byte)((psR * (255 + oA) + poR * (255 + alpha) - 2 * poR * psR - oA * alpha + 255) >> 8);
                        }
                        if (2 * oG < oA)
                        {
                            oG = (byte)((2 * psG * poG + psG * inverseDest + poG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((psG * (255 + oA) + poG * (255 + alpha) - 2 * poG * psG - oA * alpha + 255) >> 8);
                        }
                        if (2 * oB < oA)
                        {
                            oB = (byte)((2 * psB * poB + psB * inverseDest + poB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((psB * (255 + oA) + poB * (255 + alpha) - 2 * poB * psB - oA * alpha + 255) >> 8);
                        }
                        // Alpha is combined only after all three channels, because each branch
                        // above still needs the destination's old oA.
                        oA = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        // Repacks as alpha, red, green, blue from high byte to low byte; alphas of
                        // 128 or more give a negative int with the intended bits.
                        source[sourceOffset + x] = (oA << 24) + (oR << 16) + (oG << 8) + oB;
                    }
                }
            }
        }

        /// <summary>
        /// Same overlay as the array overload, but with one packed color for the whole span; it is
        /// unpacked inside the loop because masking overwrites alpha each pixel.
        /// </summary>
        internal override void FreeTreeNode(int[] source, int sourceOffset, int count, int srcColor, byte[] srcAlpha,
                                        int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    // The color is reread from srcColor on every pixel, so the mask scaling from
                    // the previous pixel does not carry over.
                    byte alpha = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    if (mask < 255)
                    {
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        byte psR = (byte)((sR * alpha + 255) >> 8);
                        byte psG = (byte)((sG * alpha + 255) >> 8);
                        byte psB = (byte)((sB * alpha + 255) >> 8);

                        int dest = source[sourceOffset + x];
                        byte oA = (byte)((dest >> 24) & 0xff);
                        byte oR = (byte)((dest >> 16) & 0xff);
                        byte oG = (byte)((dest >> 8) & 0xff);
                        byte oB = (byte)(dest & 0xff);
                        byte poR = (byte)((oR * oA + 255) >> 8);
                        byte poG = (byte)((oG * oA + 255) >> 8);
                        byte poB = (byte)((oB * oA + 255) >> 8);

                        byte inverseDest = (byte)(255 - oA);
                        byte idbase = (byte)(255 - alpha);
                        if (2 * oR < oA)
                        {
                            oR = (byte)((2 * psR * poR + psR * inverseDest + poR * idbase) >> 8);
                        }
                        else
                        {
                            oR = (byte)((psR * (255 + oA) + poR * (255 + alpha) - 2 * poR * psR - oA * alpha + 255) >> 8);
                        }
                        if (2 * oG < oA)
                        {
                            oG = (byte)((2 * psG * poG + psG * inverseDest + poG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((psG * (255 + oA) + poG * (255 + alpha) - 2 * poG * psG - oA * alpha + 255) >> 8);
                        }
                        if (2 * oB < oA)
                        {
                            oB = (byte)((2 * psB * poB + psB * inverseDest + poB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((psB * (255 + oA) + poB * (255 + alpha) - 2 * poB * psB - oA * alpha + 255) >> 8);
                        }
                        oA = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        source[sourceOffset + x] = (oA << 24) + (oR << 16) + (oG << 8) + oB;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte RGBA form: source and destination both store R, G, B, A at 4 * x past their
        /// offsets, and the mask advances one byte per pixel.
        /// </summary>
        internal override void FreeTreeNode(byte[] source, int sourceOffset, int count, byte[] srcColor, int srcColorOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    // Source bytes are read in R, G, B, A order, so the straight colors and the
                    // alpha come straight from the array without unpacking.
                    int si = srcColorOffset + 4 * x;
                    byte sR = srcColor[si];
                    byte sG = srcColor[si + 1];
                    byte sB = srcColor[si + 2];
                    byte alpha = srcColor[si + 3];
                    if (mask < 255)
                    {
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        byte psR = (byte)((sR * alpha + 255) >> 8);
                        byte psG = (byte)((sG * alpha + 255) >> 8);
                        byte psB = (byte)((sB * alpha + 255) >> 8);

                        // The destination index uses the same stride of 4 as the source index but
                        // its own offset.
                        int di = sourceOffset + 4 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];
                        byte oA = source[di + 3];
                        byte poR = (byte)((oR * oA + 255) >> 8);
                        byte poG = (byte)((oG * oA + 255) >> 8);
                        byte poB = (byte)((oB * oA + 255) >> 8);

                        byte inverseDest = (byte)(255 - oA);
                        byte idbase = (byte)(255 - alpha);
                        // Each channel is tested on its own, so one pixel can take the lower
                        // formula for red and the upper one for green.
                        if (2 * oR < oA)
                        {
                            oR = (byte)((2 * psR * poR + psR * inverseDest + poR * idbase) >> 8);
                        }
                        else
                        {
                            oR = (byte)((psR * (255 + oA) + poR * (255 + alpha) - 2 * poR * psR - oA * alpha + 255) >> 8);
                        }
                        if (2 * oG < oA)
                        {
                            oG = (byte)((2 * psG * poG + psG * inverseDest + poG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((psG * (255 + oA) + poG * (255 + alpha) - 2 * poG * psG - oA * alpha + 255) >> 8);
                        }
                        if (2 * oB < oA)
                        {
                            oB = (byte)((2 * psB * poB + psB * inverseDest + poB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((psB * (255 + oA) + poB * (255 + alpha) - 2 * poB * psB - oA * alpha + 255) >> 8);
                        }
                        oA = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        // The written channels come straight from the formulas; the alpha written
                        // is the one combined after all three channels.
                        source[di] = oR;
                        source[di + 1] = oG;
                        source[di + 2] = oB;
                        source[di + 3] = oA;
                    }
                }
            }
        }

        /// <summary>
        /// 4-byte RGBA destination blended with one packed ARGB color. The color is unpacked by
        /// shifts while the destination is read byte by byte.
        /// </summary>
        internal override void FreeTreeNode(byte[] source, int sourceOffset, int count, int srcColor, byte[] srcAlpha,
                                        int alphaOffset)
        {
            for (int x = 0; x < count; x++)
            {
                byte mask = srcAlpha[alphaOffset + x];
                if (mask != 0)
                {
                    // Alpha comes from the top byte of the packed int, while the destination alpha
                    // comes from the fourth byte of each pixel.
                    byte alpha = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    if (mask < 255)
                    {
                        alpha = (byte)((alpha * mask + 255) >> 8);
                    }
                    if (alpha != 0)
                    {
                        byte psR = (byte)((sR * alpha + 255) >> 8);
                        byte psG = (byte)((sG * alpha + 255) >> 8);
                        byte psB = (byte)((sB * alpha + 255) >> 8);

                        int di = sourceOffset + 4 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];
                        byte oA = source[di + 3];
                        byte poR = (byte)((oR * oA + 255) >> 8);
                        byte poG = (byte)((oG * oA + 255) >> 8);
                        byte poB = (byte)((oB * oA + 255) >> 8);

                        byte inverseDest = (byte)(255 - oA);
                        byte idbase = (byte)(255 - alpha);
                        if (2 * oR < oA)
                        {
                            oR = (byte)((2 * psR * poR + psR * inverseDest + poR * idbase) >> 8);
                        }
                        else
                        {
                            oR = (byte)((psR * (255 + oA) + poR * (255 + alpha) - 2 * poR * psR - oA * alpha + 255) >> 8);
                        }
                        if (2 * oG < oA)
                        {
                            oG = (byte)((2 * psG * poG + psG * inverseDest + poG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((psG * (255 + oA) + poG * (255 + alpha) - 2 * poG * psG - oA * alpha + 255) >> 8);
                        }
                        if (2 * oB < oA)
                        {
                            oB = (byte)((2 * psB * poB + psB * inverseDest + poB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((psB * (255 + oA) + poB * (255 + alpha) - 2 * poB * psB - oA * alpha + 255) >> 8);
                        }
                        oA = (byte)(alpha + oA - ((alpha * oA + 255) >> 8));
                        source[di] = oR;
                        source[di + 1] = oG;
                        source[di + 2] = oB;
                        source[di + 3] = oA;
                    }
                }
            }
        }

        #endregion FreeTreeNode

        #region NavigateView

        /// <summary>
        /// 24-bit form: the destination holds 3 bytes per pixel in R, G, B order with no alpha and
        /// is treated as opaque through the constant alpha of 255. Source colors are multiplied by
        /// sA and scaled by the mask.
        /// </summary>
        internal override void NavigateView(byte[] source, int sourceOffset, int count, byte[] srcColor, int srcOffset,
                                        byte[] srcAlpha, int alphaOffset)
        {
            // The constant destination alpha of 255 makes inverseAlpha 0, which removes the sR *
            // inverseAlpha terms. It also makes alphaMultiplied sA * 255 and the branch threshold
            // 2 * o < 255, so channels 0-127 take the first formula.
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
                    // This premultiply happens before the mask test, unlike the FreeTreeNode
                    // overloads, so a partial mask then scales the already premultiplied colors
                    // along with sA.
                    sR = (byte)((sR * sA + 255) >> 8);
                    sG = (byte)((sG * sA + 255) >> 8);
                    sB = (byte)((sB * sA + 255) >> 8);
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    // A masked alpha of 0 would leave the destination unchanged under both
                    // formulas, so the pixel is skipped.
                    if (sA != 0)
                    {
                        // Destination stride is 3 bytes while the source stride is 4.
                        int di = sourceOffset + 3 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];

                        byte inverseAlpha = (byte)(255 - alpha);
                        byte idbase = (byte)(255 - sA);
                        int alphaMultiplied = sA * alpha;
                        // Example: opaque white over 100 gives (2 * 255 * 100 + 0 + 100 * 0) >> 8
                        // = 199.
                        if (2 * oR < alpha)
                        {
                            oR = (byte)((2 * sR * oR + sR * inverseAlpha + oR * idbase) >> 8);
                        }
                        else
                        {
                            // Example: opaque white over 200 gives (65025 - 2 * 55 * 0 + 0 + 0 +
                            // 255) >> 8 = 255; the + 255 rounds up only in this branch.
                            oR = (byte)((alphaMultiplied - 2 * (alpha - oR) * (sA - sR) + sR * inverseAlpha +
                                         oR * idbase + 255) >> 8);
                        }
                        if (2 * oG < alpha)
                        {
                            oG = (byte)((2 * sG * oG + sG * inverseAlpha + oG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((alphaMultiplied - 2 * (alpha - oG) * (sA - sG) + sG * inverseAlpha +
                                         oG * idbase + 255) >> 8);
                        }
                        if (2 * oB < alpha)
                        {
                            oB = (byte)((2 * sB * oB + sB * inverseAlpha + oB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((alphaMultiplied - 2 * (alpha - oB) * (sA - sB) + sB * inverseAlpha +
                                         oB * idbase + 255) >> 8);
                        }
                        // Only three bytes are written because the destination has no alpha byte.
                        source[di] = oR;
                        source[di + 1] = oG;
                        source[di + 2] = oB;
                    }
                }
            }
        }

        /// <summary>
        /// 24-bit destination blended with one packed ARGB color. The color is unpacked and
        /// premultiplied anew each pixel because the mask scaling overwrites those locals.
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
                    // The mask test has already passed here, so a constant color with a zero mask
                    // never reaches this unpacking.
                    byte sA = (byte)((srcColor >> 24) & 0xff);
                    byte sR = (byte)((srcColor >> 16) & 0xff);
                    byte sG = (byte)((srcColor >> 8) & 0xff);
                    byte sB = (byte)(srcColor & 0xff);
                    sR = (byte)((sR * sA + 255) >> 8);
                    sG = (byte)((sG * sA + 255) >> 8);
                    sB = (byte)((sB * sA + 255) >> 8);
                    if (mask < 255)
                    {
                        sR = (byte)((sR * mask + 255) >> 8);
                        sG = (byte)((sG * mask + 255) >> 8);
                        sB = (byte)((sB * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        int di = sourceOffset + 3 * x;
                        byte oR = source[di];
                        byte oG = source[di + 1];
                        byte oB = source[di + 2];

                        byte inverseAlpha = (byte)(255 - alpha);
                        byte idbase = (byte)(255 - sA);
                        int alphaMultiplied = sA * alpha;
                        // As in the array form, channels 0-127 take the first formula and 128-255
                        // the second.
                        if (2 * oR < alpha)
                        {
                            oR = (byte)((2 * sR * oR + sR * inverseAlpha + oR * idbase) >> 8);
                        }
                        else
                        {
                            oR = (byte)((alphaMultiplied - 2 * (alpha - oR) * (sA - sR) + sR * inverseAlpha +
                                         oR * idbase + 255) >> 8);
                        }
                        if (2 * oG < alpha)
                        {
                            oG = (byte)((2 * sG * oG + sG * inverseAlpha + oG * idbase) >> 8);
                        }
                        else
                        {
                            oG = (byte)((alphaMultiplied - 2 * (alpha - oG) * (sA - sG) + sG * inverseAlpha +
                                         oG * idbase + 255) >> 8);
                        }
                        if (2 * oB < alpha)
                        {
                            oB = (byte)((2 * sB * oB + sB * inverseAlpha + oB * idbase) >> 8);
                        }
                        else
                        {
                            oB = (byte)((alphaMultiplied - 2 * (alpha - oB) * (sA - sB) + sB * inverseAlpha +
                                         oB * idbase + 255) >> 8);
                        }
                        source[di] = oR;
                        source[di + 1] = oG;
                        source[di + 2] = oB;
                    }
                }
            }
        }

        #endregion NavigateView

        #region CloseCondition

        /// <summary>
        /// Single-channel overlay: the destination has one byte per pixel. srcAlpha supplies a
        /// value byte then an alpha byte per pixel, and srcMask gives one mask byte per pixel.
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
                    // Source pixel x reads the bytes at 2 * x and 2 * x + 1 past srcOffset.
                    byte sV = srcAlpha[srcOffset + 2 * x];
                    byte sA = srcAlpha[srcOffset + 2 * x + 1];
                    // The value is premultiplied by its alpha before the mask is applied, matching
                    // the order in NavigateView above.
                    sV = (byte)((sV * sA + 255) >> 8);
                    if (mask < 255)
                    {
                        sV = (byte)((sV * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        // oA holds the destination value itself; it is treated as a fully opaque
                        // channel through the constant alpha of 255.
                        byte oA = source[sourceOffset + x];

                        byte inverseAlpha = (byte)(255 - alpha);
                        byte idbase = (byte)(255 - sA);
                        int alphaMultiplied = sA * alpha;
                        // Example: sV 128 and sA 255 over a destination of 100 take this branch:
                        // (2 * 128 * 100 + 0 + 0) >> 8 = 100.
                        if (2 * oA < alpha)
                        {
                            oA = (byte)((2 * sV * oA + sV * inverseAlpha + oA * idbase) >> 8);
                        }
                        else
                        {
                            // Example: sV 128 and sA 255 over 200 give (65025 - 2 * 55 * 127 + 0 +
                            // 0 + 255) >> 8 = 200.
                            oA = (byte)((alphaMultiplied - 2 * (alpha - oA) * (sA - sV) + sV * inverseAlpha +
                                         oA * idbase + 255) >> 8);
                        }

                        source[sourceOffset + x] = oA;
                    }
                }
            }
        }

        /// <summary>
        /// Packed form of the two-byte source: alpha in bits 8-15 and value in bits 0-7. Higher
        /// bits are ignored.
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
                    // The unpacked pair is reused each pixel but rescaled from the original int
                    // each time, so earlier mask scaling is never carried over.
                    byte sA = (byte)((srcAlpha >> 8) & 0xff);
                    byte sV = (byte)(srcAlpha & 0xff);
                    sV = (byte)((sV * sA + 255) >> 8);
                    if (mask < 255)
                    {
                        sV = (byte)((sV * mask + 255) >> 8);
                        sA = (byte)((sA * mask + 255) >> 8);
                    }
                    if (sA != 0)
                    {
                        byte oA = source[sourceOffset + x];

                        byte inverseAlpha = (byte)(255 - alpha);
                        byte idbase = (byte)(255 - sA);
                        int alphaMultiplied = sA * alpha;
                        if (2 * oA < alpha)
                        {
                            oA = (byte)((2 * sV * oA + sV * inverseAlpha + oA * idbase) >> 8);
                        }
                        else
                        {
                            oA = (byte)((alphaMultiplied - 2 * (alpha - oA) * (sA - sV) + sV * inverseAlpha +
                                         oA * idbase + 255) >> 8);
                        }
                        source[sourceOffset + x] = oA;
                    }
                }
            }
        }

        #endregion CloseCondition

        #endregion Methods
    }
}
