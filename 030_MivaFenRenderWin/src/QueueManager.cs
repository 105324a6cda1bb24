/*
 * Implements normal alpha blending of a source row or a solid color onto a destination row, pixel
 * by pixel through an 8-bit mask, for five destination layouts: packed ARGB ints,
 * red-green-blue-alpha bytes, one gray byte, gray plus alpha bytes, and red-green-blue bytes. A
 * pixel's coverage is the source alpha times the mask, and zero coverage leaves the destination
 * alone. Over a destination alpha below 255, the result alpha is the union of both alphas, and the
 * source weight is divided by it before the colors are mixed. Mixed values are truncated to bytes
 * when stored.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class QueueManager : QueueType
    {
        public QueueManager()
        {
        }

        /// <summary>
        /// Blends a row of ARGB source pixels over ARGB destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                // Coverage is source alpha times mask brought back to 0..255 as (a * m + 255) >>
                // 8: a = 255 and m = 255 give 65280 >> 8 = 255, a = 128 and m = 255 give 128, and
                // m = 0 gives 0. Only a = m = 255 reaches 255.
                var alpha = (byte)((source[sourceOffset + i] >> 24 & 255) * mask[maskOffset + i] + 255 >> 8);
                // Zero coverage leaves the pixel untouched, alpha included.
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        // Full coverage copies the source pixel as is, and its alpha is then 255.
                        destination[destinationOffset + i] = source[sourceOffset + i];
                    }
                    else
                    {
                        var srcRed = (byte)(source[sourceOffset + i] >> 16 & 255);
                        var srcGreen = (byte)(source[sourceOffset + i] >> 8 & 255);
                        var srcBlue = (byte)(source[sourceOffset + i] & 255);

                        var dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        var dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        var dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        var dstBlue = (byte)(destination[destinationOffset + i] & 255);

                        // The weight is the source's share of each color channel, strictly between
                        // 0 and 1 on this branch.
                        var weight = alpha / 255.0;

                        // Over a translucent destination, the new alpha is d + w - d * w and the
                        // weight is divided by it. Example: d = 0 gives alpha w and weight 1, so
                        // the color becomes the source's; d = 128 and w = 0.5 give about 0.751,
                        // stored as 191, with weight about 0.666. The new alpha is at least w,
                        // which is above zero, so the division never sees zero.
                        if (dstAlpha != 255)
                        {
                            var blendedAlpha = dstAlpha / 255.0;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            dstAlpha = (byte)(blendedAlpha * 255);
                            weight /= blendedAlpha;
                        }

                        // Each channel is a linear mix toward the source, and the double result is
                        // truncated to a byte.
                        var inverse = 1.0 - weight;

                        dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                        dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                        dstRed = (byte)(dstRed * inverse + srcRed * weight);

                        // Packs alpha into bits 24 to 31; an alpha of 128 or more makes the int
                        // negative, which still holds the same bits.
                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid ARGB color over a row of ARGB destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            // The color's channels are split once outside the loop, since they are the same for
            // every pixel.
            var colorAlpha = (byte)(color >> 24 & 255);
            var srcRed = (byte)(color >> 16 & 255);
            var srcGreen = (byte)(color >> 8 & 255);
            var srcBlue = (byte)(color & 255);
            byte alpha;

            byte dstAlpha, dstRed, dstGreen, dstBlue;

            for (var i = 0; i < count; i++)
            {
                // Same coverage rule as the row overload, with the color's alpha in place of each
                // source pixel's.
                alpha = (byte)(colorAlpha * mask[maskOffset + i] + 255 >> 8);
                if (alpha != 0)
                {
                    if (alpha == 255)
                    {
                        // Full coverage, reached only when the color alpha and the mask byte are
                        // both 255, stores the color unchanged.
                        destination[destinationOffset + i] = color;
                    }
                    else
                    {
                        dstAlpha = (byte)(destination[destinationOffset + i] >> 24 & 255);
                        dstRed = (byte)(destination[destinationOffset + i] >> 16 & 255);
                        dstGreen = (byte)(destination[destinationOffset + i] >> 8 & 255);
                        dstBlue = (byte)(destination[destinationOffset + i] & 255);

                        var weight = alpha / 255.0;

                        // Same translucent-destination step as the row overload: the weight is
                        // divided by the union alpha.
                        if (dstAlpha != 255)
                        {
                            var blendedAlpha = dstAlpha / 255.0;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            dstAlpha = (byte)(blendedAlpha * 255);
                            weight /= blendedAlpha;
                        }

                        var inverse = 1.0 - weight;

                        dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                        dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                        dstRed = (byte)(dstRed * inverse + srcRed * weight);

                        destination[destinationOffset + i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a row of four-channel source pixels (alpha last) over four-channel destination pixels through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                // Pixels are four bytes, red at +0, green +1, blue +2, alpha +3, found at 4 * i
                // from each offset, while the mask has one byte per pixel.
                if (mask[maskOffset + i] != 0)
                {
                    var srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (srcAlpha != 0)
                    {
                        var srcRed = source[sourceOffset + 4 * i];
                        var srcGreen = source[sourceOffset + 4 * i + 1];
                        var srcBlue = source[sourceOffset + 4 * i + 2];
                        var dstRed = destination[destinationOffset + 4 * i];
                        var dstGreen = destination[destinationOffset + 4 * i + 1];
                        var dstBlue = destination[destinationOffset + 4 * i + 2];
                        var dstAlpha = destination[destinationOffset + 4 * i + 3];

                        // The weight comes straight from mask times alpha over 65025 as a double,
                        // with no byte rounding and no copy shortcut: mask 255 and alpha 255 give
                        // exactly 1.0, so the source color replaces the destination and, since d +
                        // 1 - d = 1, the alpha becomes 255.
                        var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        if (dstAlpha != 255)
                        {
                            var blendedAlpha = dstAlpha / 255.0;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            dstAlpha = (byte)(blendedAlpha * 255);
                            weight /= blendedAlpha;
                        }

                        var inverse = 1.0 - weight;

                        dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                        dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                        dstRed = (byte)(dstRed * inverse + srcRed * weight);

                        destination[destinationOffset + 4 * i] = dstRed;
                        destination[destinationOffset + 4 * i + 1] = dstGreen;
                        destination[destinationOffset + 4 * i + 2] = dstBlue;
                        destination[destinationOffset + 4 * i + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid ARGB color over a row of four-channel destination pixels (alpha last) through an 8-bit mask.
        /// </summary>
        internal override void ReduceConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            var srcRed = (byte)(color >> 16 & 255);
            var srcGreen = (byte)(color >> 8 & 255);
            var srcBlue = (byte)(color & 255);
            byte alpha;
            byte dstRed, dstGreen, dstBlue, dstAlpha;

            for (var i = 0; i < count; i++)
            {
                // A zero mask byte skips the pixel; the color alpha read here is the same for
                // every pixel, so a zero color alpha skips them all.
                if (mask[maskOffset + i] != 0)
                {
                    alpha = (byte)(color >> 24 & 255);
                    if (alpha != 0)
                    {
                        // Coverage uses the byte rule of the int paths, (a * m + 255) >> 8; only a
                        // and m both 255 take the copy branch, which therefore writes alpha 255.
                        alpha = (byte)(alpha * mask[maskOffset + i] + 255 >> 8);
                        if (alpha == 255)
                        {
                            // The copy writes red, green and blue from color bits 16 to 23, 8 to
                            // 15 and 0 to 7 into bytes +0, +1 and +2.
                            destination[destinationOffset + 4 * i] = srcRed;
                            destination[destinationOffset + 4 * i + 1] = srcGreen;
                            destination[destinationOffset + 4 * i + 2] = srcBlue;
                            destination[destinationOffset + 4 * i + 3] = alpha;
                        }
                        else
                        {
                            dstRed = destination[destinationOffset + 4 * i];
                            dstGreen = destination[destinationOffset + 4 * i + 1];
                            dstBlue = destination[destinationOffset + 4 * i + 2];
                            dstAlpha = destination[destinationOffset + 4 * i + 3];

                            var weight = alpha / 255.0;

                            if (dstAlpha != 255)
                            {
                                var blendedAlpha = dstAlpha / 255.0;
                                blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                                dstAlpha = (byte)(blendedAlpha * 255);
                                weight /= blendedAlpha;
                            }

                            var inverse = 1.0 - weight;

                            dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                            dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                            dstRed = (byte)(dstRed * inverse + srcRed * weight);

                            destination[destinationOffset + 4 * i] = dstRed;
                            destination[destinationOffset + 4 * i + 1] = dstGreen;
                            destination[destinationOffset + 4 * i + 2] = dstBlue;
                            destination[destinationOffset + 4 * i + 3] = dstAlpha;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends a gray-plus-alpha source, two bytes per pixel (gray at 2 * i, alpha at 2 * i +
        /// 1), onto a one-byte gray destination. The destination has no alpha, so there is no union
        /// step and the gray is a plain mix with weight mask * alpha / 65025. Example: mask 255,
        /// alpha 128, source 200 over 100 gives weight about 0.502 and 100 * 0.498 + 200 * 0.502 =
        /// 150.2, stored as 150.
        /// </summary>
        internal override void DeleteControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstGray, srcAlpha, srcGray;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        dstGray = destination[destinationOffset + i];

                        var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        var inverse = 1.0 - weight;

                        dstGray = (byte)(dstGray * inverse + srcGray * weight);

                        destination[destinationOffset + i] = dstGray;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a solid gray onto one-byte gray pixels; this color packs gray in bits 0 to 7 and
        /// alpha in bits 8 to 15, not ARGB, and a zero color alpha skips every pixel.
        /// </summary>
        internal override void DeleteControl(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstGray;
            var srcAlpha = (byte)(color >> 8 & 255);
            var srcGray = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstGray = destination[destinationOffset + i];

                    var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;
                    var inverse = 1.0 - weight;
                    dstGray = (byte)(dstGray * inverse + srcGray * weight);

                    destination[destinationOffset + i] = dstGray;
                }
            }
        }

        /// <summary>
        /// Blends gray-plus-alpha source pixels onto gray-plus-alpha destination pixels, two bytes
        /// each, with one mask byte per pixel. A translucent destination gets the union alpha and
        /// the divided weight, as in the ARGB paths, and both bytes are written back.
        /// </summary>
        internal override void SelectConnection(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstGray, srcAlpha, srcGray;

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    srcAlpha = source[sourceOffset + 2 * i + 1];
                    if (srcAlpha != 0)
                    {
                        srcGray = source[sourceOffset + 2 * i];
                        dstGray = destination[destinationOffset + 2 * i];
                        dstAlpha = destination[destinationOffset + 2 * i + 1];

                        var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        // Example: alpha 64 with weight 0.5 gives a union of about 0.625, stored
                        // as 159, and a weight of about 0.8; an opaque destination skips this
                        // step.
                        if (dstAlpha != 255)
                        {
                            var blendedAlpha = dstAlpha / 255.0;
                            blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                            dstAlpha = (byte)(blendedAlpha * 255);

                            weight /= blendedAlpha;
                        }

                        var inverse = 1.0 - weight;

                        dstGray = (byte)(dstGray * inverse + srcGray * weight);

                        destination[destinationOffset + 2 * i] = dstGray;
                        destination[destinationOffset + 2 * i + 1] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color form of the two-byte blend, with gray in color bits 0 to 7 and alpha in bits
        /// 8 to 15.
        /// </summary>
        internal override void SelectConnection(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstAlpha, dstGray;
            var srcAlpha = (byte)(color >> 8 & 255);
            var srcGray = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstGray = destination[destinationOffset + 2 * i];
                    dstAlpha = destination[destinationOffset + 2 * i + 1];
                    var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                    if (dstAlpha != 255)
                    {
                        var blendedAlpha = dstAlpha / 255.0;
                        blendedAlpha = blendedAlpha + weight - blendedAlpha * weight;
                        dstAlpha = (byte)(blendedAlpha * 255);

                        weight /= blendedAlpha;
                    }

                    var inverse = 1.0 - weight;

                    dstGray = (byte)(dstGray * inverse + srcGray * weight);

                    destination[destinationOffset + 2 * i] = dstGray;
                    destination[destinationOffset + 2 * i + 1] = dstAlpha;
                }
            }
        }

        /// <summary>
        /// Blends four-byte red-green-blue-alpha source pixels onto three-byte red-green-blue
        /// destination pixels, stepping 4 * i in the source and 3 * i in the destination. With no
        /// destination alpha, each channel is a plain mix by mask * alpha / 65025, and the source
        /// alpha is not stored.
        /// </summary>
        internal override void JoinIcon(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0)
                {
                    var srcAlpha = source[sourceOffset + 4 * i + 3];
                    if (srcAlpha != 0)
                    {
                        var srcRed = source[sourceOffset + 4 * i];
                        var srcGreen = source[sourceOffset + 4 * i + 1];
                        var srcBlue = source[sourceOffset + 4 * i + 2];
                        var dstRed = destination[destinationOffset + 3 * i];
                        var dstGreen = destination[destinationOffset + 3 * i + 1];
                        var dstBlue = destination[destinationOffset + 3 * i + 2];

                        var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                        var inverse = 1.0 - weight;
                        dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                        dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                        dstRed = (byte)(dstRed * inverse + srcRed * weight);

                        destination[destinationOffset + 3 * i] = dstRed;
                        destination[destinationOffset + 3 * i + 1] = dstGreen;
                        destination[destinationOffset + 3 * i + 2] = dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Solid ARGB form of the three-byte blend: alpha from bits 24 to 31 and channels from the
        /// lower three bytes; a zero color alpha leaves every pixel as it was.
        /// </summary>
        internal override void JoinIcon(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte dstRed, dstGreen, dstBlue;

            var srcAlpha = (byte)(color >> 24 & 255);
            var srcRed = (byte)(color >> 16 & 255);
            var srcGreen = (byte)(color >> 8 & 255);
            var srcBlue = (byte)(color & 255);

            for (var i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] != 0 && srcAlpha != 0)
                {
                    dstRed = destination[destinationOffset + 3 * i];
                    dstGreen = destination[destinationOffset + 3 * i + 1];
                    dstBlue = destination[destinationOffset + 3 * i + 2];

                    var weight = mask[maskOffset + i] * srcAlpha / 255.0 / 255.0;

                    var inverse = 1.0 - weight;
                    dstBlue = (byte)(dstBlue * inverse + srcBlue * weight);
                    dstGreen = (byte)(dstGreen * inverse + srcGreen * weight);
                    dstRed = (byte)(dstRed * inverse + srcRed * weight);

                    destination[destinationOffset + 3 * i] = dstRed;
                    destination[destinationOffset + 3 * i + 1] = dstGreen;
                    destination[destinationOffset + 3 * i + 2] = dstBlue;
                }
            }
        }
    }
}
