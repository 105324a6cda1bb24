/*
 * Applies a color-burn blend per pixel through an 8-bit mask. Per channel, when the source and
 * destination terms sum to at most the product of the alphas, the result is each color weighted by
 * the other layer's transparency; otherwise a term scaled by source alpha and divided by the
 * source channel is added. All arithmetic is on integers, and >> 8 brings each sum back to a byte.
 * The mask scales only the source alpha, except in the solid-color JoinIcon, which scales the
 * source channels too. Destinations without an alpha byte count as opaque, and no alpha is written
 * to them.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class ViewContext : QueueType
    {
        public ViewContext()
        {
        }

        /// <summary>
        /// Color-burns a row of ARGB source pixels into ARGB destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha and channels come from the packed ARGB source int, alpha in bits 24 to
                    // 31.
                    var srcAlpha = (byte)(source[sourceOffset + i] >> 24 & 255);
                    var srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                    var srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                    var srcBlue = (byte)(source[sourceOffset + i] & 255);

                    // A mask below 255 scales the source alpha by (a * m + 255) >> 8, while a full
                    // mask keeps it as read. Example: a = 200 and m = 128 give 25855 >> 8 = 100.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    // Zero source alpha, from the pixel or from the mask, leaves the destination
                    // pixel untouched.
                    if (srcAlpha != 0)
                    {
                        var dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        var dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        var dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        var dstBlue = (byte)(destination[destinationOffset + i] & 255);

                        // Each inverse is 255 minus an alpha and weights the other layer's color.
                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        // Each destination channel is multiplied by the source alpha and each
                        // source channel by the destination alpha; the burn test compares their
                        // sum with the alpha product.
                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Per channel: when srcC is 0 or srcC * da + dstC * sa is at most sa * da,
                        // the sum is srcC * (255 - da) + dstC * (255 - sa); otherwise sa times the
                        // excess over sa * da, divided by srcC, is added to those two terms plus
                        // 255, capped at 0xffff so the shift yields at most 255. The srcC check
                        // keeps the division from seeing zero. Example: src 200, dst 100, sa = da
                        // = 255 give 76500 over 65025, excess 11475, 255 * 11475 / 200 = 14630,
                        // plus 255 is 14885, >> 8 is 58.
                        dstRed = (byte)((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255, 0xffff)) >> 8);
                        dstGreen = (byte)((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255, 0xffff)) >> 8);
                        dstBlue = (byte)((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255, 0xffff)) >> 8);
                        // The result alpha is the union sa + da - sa * da / 255 in byte
                        // arithmetic: sa = da = 128 gives 256 - (16639 >> 8) = 256 - 64 = 192.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        // Packed back as ARGB, alpha in the top byte.
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Color-burns a solid ARGB color into a row of ARGB destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // The color channels are unpacked once; only the alpha is rebuilt per pixel.
            var srcRed = (byte)(color >> 16 & 255);
            var srcGreen = (byte)(color >> 8 & 255);
            var srcBlue = (byte)(color & 255);

            byte srcAlpha;
            byte dstAlpha, dstRed, dstGreen, dstBlue;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reset from the color each pixel, since a mask below 255 on the previous
                    // pixel overwrote srcAlpha.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Same per-channel burn rule as the row overload, with the color's
                        // channels as source.
                        dstRed = (byte)((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255, 0xffff)) >> 8);
                        dstGreen = (byte)((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255, 0xffff)) >> 8);
                        dstBlue = (byte)((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255, 0xffff)) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Color-burns a row of four-channel source pixels (alpha last) into four-channel destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Bytes are red, green, blue, alpha at 4 * i from each offset; the mask has
                    // one byte per pixel.
                    var srcRed = source[sourceOffset + 4 * i];
                    var srcGreen = source[sourceOffset + 4 * i + 1];
                    var srcBlue = source[sourceOffset + 4 * i + 2];
                    var srcAlpha = source[sourceOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        var dstRed = destination[destinationOffset + 4 * i];
                        var dstGreen = destination[destinationOffset + 4 * i + 1];
                        var dstBlue = destination[destinationOffset + 4 * i + 2];
                        var dstAlpha = destination[destinationOffset + 4 * i + 3];

                        // Inverses, terms and the burn rule match the ARGB overloads; only the
                        // pixel layout differs.
                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        dstRed = (byte)((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255, 0xffff)) >> 8);
                        dstGreen = (byte)((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255, 0xffff)) >> 8);
                        dstBlue = (byte)((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255, 0xffff)) >> 8);
                        // The union alpha goes into the fourth byte. Example: sa = 255 gives 255 +
                        // da - ((255 * da + 255) >> 8) = 255 for any da.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        destination[destinationOffset + 4 * i] = dstRed;
                        destination[destinationOffset + 4 * i + 1] = dstGreen;
                        destination[destinationOffset + 4 * i + 2] = dstBlue;
                        destination[destinationOffset + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Color-burns a solid ARGB color into a row of four-channel destination pixels (alpha last) through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // Color red, green and blue come from bits 16 to 23, 8 to 15 and 0 to 7 and stay fixed
            // over the row.
            var srcRed = (byte)(color >> 16 & 255);
            var srcGreen = (byte)(color >> 8 & 255);
            var srcBlue = (byte)(color & 255);
            byte srcAlpha;
            byte dstRed, dstGreen, dstBlue, dstAlpha;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Reloaded per pixel so an alpha scaled by one pixel's mask does not carry
                    // into the next.
                    srcAlpha = (byte)(color >> 24 & 255);
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + 4 * i];
                        dstGreen = destination[destinationOffset + 4 * i + 1];
                        dstBlue = destination[destinationOffset + 4 * i + 2];
                        dstAlpha = destination[destinationOffset + 4 * i + 3];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Burn rule per channel with the color's channels as source, stored in
                        // red, green, blue, alpha byte order.
                        dstRed = (byte)((srcRed == 0 || srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : System.Math.Min(srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255, 0xffff)) >> 8);
                        dstGreen = (byte)((srcGreen == 0 || srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : System.Math.Min(srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255, 0xffff)) >> 8);
                        dstBlue = (byte)((srcBlue == 0 || srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : System.Math.Min(srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255, 0xffff)) >> 8);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        destination[destinationOffset + 4 * i] = dstRed;
                        destination[destinationOffset + 4 * i + 1] = dstGreen;
                        destination[destinationOffset + 4 * i + 2] = dstBlue;
                        destination[destinationOffset + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Burns four-byte red-green-blue-alpha source pixels into three-byte red-green-blue
        /// destination pixels, stepping 4 * i and 3 * i. The destination counts as opaque: dstAlpha
        /// is fixed at 255, so dstInverse is 0 and the srcC * (255 - da) term drops out, and no
        /// alpha is written.
        /// </summary>
        internal override void JoinIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            var dstAlpha = (byte)255;

            byte dstRed, dstGreen, dstBlue;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    var srcRed = source[sourceOffset + 4 * i];
                    var srcGreen = source[sourceOffset + 4 * i + 1];
                    var srcBlue = source[sourceOffset + 4 * i + 2];
                    var srcAlpha = source[sourceOffset + 4 * i + 3];

                    // Mask scaling of the source alpha follows the same byte rule as the four-byte
                    // overloads.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + 3 * i];
                        dstGreen = destination[destinationOffset + 3 * i + 1];
                        dstBlue = destination[destinationOffset + 3 * i + 2];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // With da = 255 a zero source channel gives a term sum of dstC * sa, never
                        // above 255 * sa, so it always takes the first branch and the division by
                        // the channel is never reached; the burn value stays at most 65280, so the
                        // shift yields a byte. Example: sa = 255 and a source channel of 0 give 0
                        // * 0 + dstC * 0 = 0.
                        dstRed = (byte)((srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255) >> 8);
                        dstGreen = (byte)((srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255) >> 8);
                        dstBlue = (byte)((srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255) >> 8);

                        destination[destinationOffset + 3 * i] = dstRed;
                        destination[destinationOffset + 3 * i + 1] = dstGreen;
                        destination[destinationOffset + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the three-byte burn, with color alpha in bits 24 to 31 and channels
        /// in the lower three bytes. A mask below 255 scales the color's red, green and blue as
        /// well as its alpha, each with (c * m + 255) &gt;&gt; 8.
        /// </summary>
        internal override void JoinIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var dstAlpha = (byte)255;
            byte dstRed, dstGreen, dstBlue, srcAlpha;

            var colorRed = (byte)(color >> 16 & 255);
            var colorGreen = (byte)(color >> 8 & 255);
            var colorBlue = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = (byte)(color >> 24 & 255);
                    // The channels restart from the unscaled color each pixel, so one pixel's mask
                    // scaling does not build up along the row.
                    var srcRed = colorRed;
                    var srcGreen = colorGreen;
                    var srcBlue = colorBlue;
                    if (mask[maskOffset + i] < 255)
                    {
                        srcRed = (byte)(srcRed * mask[maskOffset + i] + 255 >> 8);
                        srcGreen = (byte)(srcGreen * mask[maskOffset + i] + 255 >> 8);
                        srcBlue = (byte)(srcBlue * mask[maskOffset + i] + 255 >> 8);
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstRed = destination[destinationOffset + 3 * i];
                        dstGreen = destination[destinationOffset + 3 * i + 1];
                        dstBlue = destination[destinationOffset + 3 * i + 2];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstRedTerm = dstRed * srcAlpha;
                        var dstGreenTerm = dstGreen * srcAlpha;
                        var dstBlueTerm = dstBlue * srcAlpha;

                        var srcRedTerm = srcRed * dstAlpha;
                        var srcGreenTerm = srcGreen * dstAlpha;
                        var srcBlueTerm = srcBlue * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Same rule as the row overload; a channel scaled to 0 by the mask still
                        // takes the first branch because da is 255.
                        dstRed = (byte)((srcRedTerm + dstRedTerm <= alphaProduct ? srcRed * dstInverse + dstRed * srcInverse : srcAlpha * (srcRedTerm + dstRedTerm - alphaProduct) / srcRed + srcRed * dstInverse + dstRed * srcInverse + 255) >> 8);
                        dstGreen = (byte)((srcGreenTerm + dstGreenTerm <= alphaProduct ? srcGreen * dstInverse + dstGreen * srcInverse : srcAlpha * (srcGreenTerm + dstGreenTerm - alphaProduct) / srcGreen + srcGreen * dstInverse + dstGreen * srcInverse + 255) >> 8);
                        dstBlue = (byte)((srcBlueTerm + dstBlueTerm <= alphaProduct ? srcBlue * dstInverse + dstBlue * srcInverse : srcAlpha * (srcBlueTerm + dstBlueTerm - alphaProduct) / srcBlue + srcBlue * dstInverse + dstBlue * srcInverse + 255) >> 8);

                        destination[destinationOffset + 3 * i] = dstRed;
                        destination[destinationOffset + 3 * i + 1] = dstGreen;
                        destination[destinationOffset + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Burns two-byte gray-plus-alpha source pixels (gray at 2 * i, alpha at 2 * i + 1) into
        /// one-byte gray destination pixels, treated as opaque through dstAlpha fixed at 255; only
        /// the gray byte is written.
        /// </summary>
        internal override void DeleteControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            var dstAlpha = (byte)255;
            byte dstGray, srcAlpha, srcGray;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];

                    // A mask below 255 scales the source alpha with the same byte rule used above.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + i];

                        // With dstAlpha 255, dstInverse is 0, so the first branch reduces to
                        // dstGray * (255 - sa).
                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstGrayTerm = dstGray * srcAlpha;

                        var srcGrayTerm = srcGray * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Example: source gray 128 at alpha 255 over destination 200: 32640 +
                        // 51000 = 83640 exceeds 65025 by 18615, 255 * 18615 / 128 = 37084, plus
                        // 255 is 37339, >> 8 is 145.
                        dstGray = (byte)((srcGrayTerm + dstGrayTerm <= alphaProduct ? srcGray * dstInverse + dstGray * srcInverse : srcAlpha * (srcGrayTerm + dstGrayTerm - alphaProduct) / srcGray + srcGray * dstInverse + dstGray * srcInverse + 255) >> 8);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form of the one-byte burn, with gray in color bits 0 to 7 and alpha in bits 8
        /// to 15.
        /// </summary>
        internal override void DeleteControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var dstAlpha = (byte)255;
            byte dstGray;

            var colorAlpha = (byte)(color >> 8 & 255);
            var srcGray = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // srcAlpha restarts from the color alpha each pixel before the mask scales it.
                    var srcAlpha = colorAlpha;
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + i];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstGrayTerm = dstGray * srcAlpha;

                        var srcGrayTerm = srcGray * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        dstGray = (byte)((srcGrayTerm + dstGrayTerm <= alphaProduct ? srcGray * dstInverse + dstGray * srcInverse : srcAlpha * (srcGrayTerm + dstGrayTerm - alphaProduct) / srcGray + srcGray * dstInverse + dstGray * srcInverse + 255) >> 8);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Burns gray-plus-alpha source pixels into gray-plus-alpha destination pixels, two bytes
        /// each, with one mask byte per pixel. The destination alpha is read from the second byte,
        /// so as in the ARGB overloads a zero source gray takes the first branch and the burn value
        /// is capped at 0xffff.
        /// </summary>
        internal override void SelectConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstGray, srcAlpha, srcGray;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcGray = source[sourceOffset + 2 * i];
                    srcAlpha = source[sourceOffset + 2 * i + 1];

                    // A mask below 255 scales the source alpha with the byte rule; a full mask
                    // keeps it as read.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + 2 * i];
                        dstAlpha = destination[destinationOffset + 2 * i + 1];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstGrayTerm = dstGray * srcAlpha;

                        var srcGrayTerm = srcGray * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Example: gray 100 over 100 with sa = da = 128: 12800 + 12800 exceeds
                        // 16384 by 9216, 128 * 9216 / 100 = 11796, plus 12700 + 12700 + 255 is
                        // 37451, >> 8 is 146.
                        dstGray = (byte)((srcGray == 0 || srcGrayTerm + dstGrayTerm <= alphaProduct ? srcGray * dstInverse + dstGray * srcInverse : System.Math.Min(srcAlpha * (srcGrayTerm + dstGrayTerm - alphaProduct) / srcGray + srcGray * dstInverse + dstGray * srcInverse + 255, 0xffff)) >> 8);

                        // The union alpha is written to the second byte; sa = 255 makes it 255 for
                        // any destination alpha.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        destination[destinationOffset + 2 * i] = dstGray;
                        destination[destinationOffset + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray form of the two-byte burn, with gray in color bits 0 to 7 and alpha in bits 8
        /// to 15.
        /// </summary>
        internal override void SelectConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstGray;

            var colorAlpha = (byte)(color >> 8 & 255);
            var srcGray = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // srcAlpha restarts from the color alpha each pixel, so the mask scaling of
                    // one pixel does not reach the next.
                    var srcAlpha = colorAlpha;
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)(srcAlpha * mask[maskOffset + i] + 255 >> 8);
                    }

                    if (srcAlpha != 0)
                    {
                        dstGray = destination[destinationOffset + 2 * i];
                        dstAlpha = destination[destinationOffset + 2 * i + 1];

                        var dstInverse = (byte)(255 - dstAlpha);
                        var srcInverse = (byte)(255 - srcAlpha);

                        var dstGrayTerm = dstGray * srcAlpha;

                        var srcGrayTerm = srcGray * dstAlpha;

                        var alphaProduct = srcAlpha * dstAlpha;

                        // Same burn rule as the row overload, with the fixed color gray as source.
                        dstGray = (byte)((srcGray == 0 || srcGrayTerm + dstGrayTerm <= alphaProduct ? srcGray * dstInverse + dstGray * srcInverse : System.Math.Min(srcAlpha * (srcGrayTerm + dstGrayTerm - alphaProduct) / srcGray + srcGray * dstInverse + dstGray * srcInverse + 255, 0xffff)) >> 8);

                        dstAlpha = (byte)(srcAlpha + dstAlpha - (srcAlpha * dstAlpha + 255 >> 8));

                        destination[destinationOffset + 2 * i] = dstGray;
                        destination[destinationOffset + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }
    }
}
