/*
 * Composites source color over ARGB int and RGBA byte pixels, weighting each pixel by an 8-bit
 * mask, with overloads for a source buffer and for a single packed color. The mask and source
 * alpha combine into a coverage d, and pixels with zero coverage are left untouched. Every
 * overload except the byte-buffer source one overwrites fully covered pixels directly. Other
 * pixels go through double arithmetic: the alphas are merged first, then each channel is mixed by
 * the source's share of the combined alpha and truncated back to a byte.
 */
namespace MivaFen.Render.Uwp
{
    internal partial class NormalBlendCompositor : BlendCompositor
    {

        /// <summary>
        /// Packed ARGB source over packed ARGB destination. No separate mask test is needed because
        /// a zero mask already produces zero coverage.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte s, r, g, b, sa, alpha, ga, ba;
            double d, sd, ad;
            int i = 0;

            for (; i < count; i++)
            {
                // (srcAlpha*mask+255)>>8 is 0 when either factor is 0 and reaches 255 only when
                // both are 255.
                alpha = (byte)((((src[srcOffset + i] >> 24) & 0xFF) * mask[maskOffset + i] + 255) >> 8);

                if (alpha != 0)
                {
                    if (alpha == 0xFF)
                    {
                        // Full coverage copies the source int as is, including its alpha.
                        dst[dstOffset + i] = src[srcOffset + i];
                    }
                    else
                    {
                        r = (byte)((src[srcOffset + i] >> 16) & 0xFF);
                        g = (byte)((src[srcOffset + i] >> 8) & 0xFF);
                        b = (byte)(src[srcOffset + i] & 0xFF);

                        s = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                        sa = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                        ga = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                        ba = (byte)(dst[dstOffset + i] & 0xFF);

                        d = alpha / 255.0;

                        // For a non-opaque destination, alpha becomes the union a + d - a*d, and d
                        // becomes d divided by that union. The union is at least d, which is
                        // positive here, so the division never hits zero. Over a fully transparent
                        // destination the union equals d, so d becomes 1 and the color comes
                        // entirely from the source.
                        if (s != 0xFF)
                        {
                            ad = s / 255.0;
                            ad = ad + d - ad * d;
                            s = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        // Each channel is interpolated as dst*(1-d) + src*d; the byte cast
                        // truncates rather than rounds.
                        sd = 1.0 - d;

                        ba = (byte)(ba * sd + b * d);
                        ga = (byte)(ga * sd + g * d);
                        sa = (byte)(sa * sd + r * d);

                        dst[dstOffset + i] = (s << 24) + (sa << 16) + (ga << 8) + ba;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed ARGB color over ARGB ints; the color channels are unpacked once and its
        /// alpha is scaled by each pixel's mask.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte s, r, g, b;
            byte sourceAlpha = (byte)((color >> 24) & 0xFF);
            byte alpha;
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte source = (byte)(color & 0xFF);
            double d, sd, ad;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((sourceAlpha * mask[maskOffset + i] + 255) >> 8);

                if (alpha != 0)
                {
                    if (alpha == 0xFF)
                    {
                        // Coverage 255 implies the color's own alpha is 255, so writing color as
                        // is gives an opaque pixel.
                        dst[dstOffset + i] = color;
                    }
                    else
                    {
                        s = (byte)((dst[dstOffset + i] >> 24) & 0xFF);
                        r = (byte)((dst[dstOffset + i] >> 16) & 0xFF);
                        g = (byte)((dst[dstOffset + i] >> 8) & 0xFF);
                        b = (byte)(dst[dstOffset + i] & 0xFF);

                        d = alpha / 255.0;

                        if (s != 0xFF)
                        {
                            ad = s / 255.0;
                            ad = ad + d - ad * d;
                            s = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        sd = 1.0 - d;

                        b = (byte)(b * sd + source * d);
                        g = (byte)(g * sd + green * d);
                        r = (byte)(r * sd + red * d);

                        dst[dstOffset + i] = (s << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in R, G, B, A order; s, sa, ga and ba hold the destination's red,
        /// green, blue and alpha bytes in that order.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            byte s, r, g, b, sa, alpha, ga, ba;
            double d, sd, ad;
            int i = 0;

            for (; i < count; i++)
            {

                if (mask[maskOffset + i] != 0)
                {
                    alpha = src[srcOffset + (4 * i) + 3];

                    if (alpha != 0)
                    {
                        r = src[srcOffset + (4 * i)];
                        g = src[srcOffset + (4 * i) + 1];
                        b = src[srcOffset + (4 * i) + 2];

                        s = dst[dstOffset + (4 * i)];
                        sa = dst[dstOffset + (4 * i) + 1];
                        ga = dst[dstOffset + (4 * i) + 2];
                        ba = dst[dstOffset + (4 * i) + 3];

                        // Coverage is computed in double without rounding: mask 128 with alpha 255
                        // gives 128*255/255/255, about 0.502. With no full-coverage shortcut, d of
                        // 1 still runs the interpolation, which then yields the source color.
                        d = (mask[maskOffset + i] * alpha / 255.0) / 255.0;

                        // ba is the destination alpha, so the union and the rescaling of d run on
                        // it.
                        if (ba != 0xFF)
                        {
                            ad = ba / 255.0;
                            ad = ad + d - ad * d;
                            ba = (byte)(ad * 255.0);
                            d = d / ad;
                        }

                        sd = 1.0 - d;

                        ga = (byte)(ga * sd + b * d);
                        sa = (byte)(sa * sd + g * d);
                        s = (byte)(s * sd + r * d);

                        dst[dstOffset + (4 * i)] = s;
                        dst[dstOffset + (4 * i) + 1] = sa;
                        dst[dstOffset + (4 * i) + 2] = ga;
                        dst[dstOffset + (4 * i) + 3] = ba;
                    }
                }
            }
        }

        /// <summary>
        /// A single packed color over RGBA bytes; the color's alpha is re-read on each pixel
        /// because the mask scaling overwrites sa.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte s, r, g, b, sa;
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);
            double d, sd, ad;

            {
                for (int i = 0; i < count; i++)
                {
                    if (mask[maskOffset + i] != 0)
                    {
                        sa = (byte)((color >> 24) & 0xFF);

                        if (sa != 0)
                        {
                            sa = (byte)((sa * mask[maskOffset + i] + 255) >> 8);

                            // Full coverage writes the color bytes directly, with alpha 255.
                            if (sa == 0xFF)
                            {

                                dst[dstOffset + (4 * i)] = red;
                                dst[dstOffset + (4 * i) + 1] = green;
                                dst[dstOffset + (4 * i) + 2] = blue;
                                dst[dstOffset + (4 * i) + 3] = sa;
                            }
                            else
                            {

                                r = dst[dstOffset + (4 * i)];
                                g = dst[dstOffset + (4 * i) + 1];
                                b = dst[dstOffset + (4 * i) + 2];
                                s = dst[dstOffset + (4 * i) + 3];

                                d = sa / 255.0;

                                if (s != 0xFF)
                                {
                                    ad = s / 255.0;
                                    ad = ad + d - ad * d;
                                    s = (byte)(ad * 255.0);
                                    d = d / ad;
                                }

                                sd = 1.0 - d;

                                b = (byte)(b * sd + blue * d);
                                g = (byte)(g * sd + green * d);
                                r = (byte)(r * sd + red * d);

                                dst[dstOffset + (4 * i)] = r;
                                dst[dstOffset + (4 * i) + 1] = g;
                                dst[dstOffset + (4 * i) + 2] = b;
                                dst[dstOffset + (4 * i) + 3] = s;
                            }
                        }
                    }
                }
            }
        }
    }
}
