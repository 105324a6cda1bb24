using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Darken blend into the destination buffer. For each channel the smaller of the two
    /// alpha-weighted values is kept, plus the parts each layer leaves uncovered. A zero mask
    /// leaves the pixel untouched.
    /// </summary>
    internal class DarkenBlendCompositor : BlendCompositor
    {
        public DarkenBlendCompositor()
        {
        }


        /// <summary>
        /// Packed 32-bit layout with alpha in the high byte. Unlike the brighten blend, the mask
        /// here scales all three colour channels as well as alpha, so the source is premultiplied
        /// by the coverage.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        ia = (byte)((src[srcOffset + index] >> 24) & 0xff);
                        r = (byte)((src[srcOffset + index] >> 16) & 0xff);
                        g = (byte)((src[srcOffset + index] >> 8) & 0xff);
                        bnumber = (byte)(src[srcOffset + index] & 0xff);

                        // Each channel is scaled with the same rounding, x*m+255 >> 8. For
                        // example, 255 with mask 128 gives 128.
                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        // When the masked alpha is zero, the pixel is left unchanged.
                        if (ia != 0)
                        {
                            a = (byte)((dst[dstOffset + index] >> 24) & 0xff);
                            b = (byte)((dst[dstOffset + index] >> 16) & 0xff);
                            c = (byte)((dst[dstOffset + index] >> 8) & 0xff);
                            d = (byte)(dst[dstOffset + index] & 0xff);

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            // The minimum of source*destAlpha and dest*srcAlpha picks the darker
                            // colour once both are on the same alpha scale. For example, r=200,
                            // b=100, both alphas 255 give (min(51000, 25500) + 255)>>8 = 100.
                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            // Alpha is combined as a + b - ab, matching the other blend.
                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            dst[dstOffset + index] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// One packed colour is used for all pixels. The mask scales its colour and alpha for each
        /// pixel.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int color,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        ia = (byte)((color >> 24) & 0xff);
                        r = (byte)((color >> 16) & 0xff);
                        g = (byte)((color >> 8) & 0xff);
                        bnumber = (byte)(color & 0xff);

                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            a = (byte)((dst[dstOffset + index] >> 24) & 0xff);
                            b = (byte)((dst[dstOffset + index] >> 16) & 0xff);
                            c = (byte)((dst[dstOffset + index] >> 8) & 0xff);
                            d = (byte)(dst[dstOffset + index] & 0xff);

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            dst[dstOffset + index] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Four bytes per pixel: colour in bytes 0-2 and alpha in byte 3. The index steps by 4
        /// bytes per pixel.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        r = src[srcOffset + 4 * index + 0];
                        g = src[srcOffset + 4 * index + 1];
                        bnumber = src[srcOffset + 4 * index + 2];
                        ia = src[srcOffset + 4 * index + 3];

                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            b = dst[dstOffset + 4 * index + 0];
                            c = dst[dstOffset + 4 * index + 1];
                            d = dst[dstOffset + 4 * index + 2];
                            a = dst[dstOffset + 4 * index + 3];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            dst[dstOffset + 4 * index + 0] = b;
                            dst[dstOffset + 4 * index + 1] = c;
                            dst[dstOffset + 4 * index + 2] = d;
                            dst[dstOffset + 4 * index + 3] = a;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// A single packed colour is applied to a four-byte destination with alpha.
        /// </summary>
        internal override void BlendRgba(byte[] dst, int dstOffset, int count, int color, byte[] mask,
                        int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        ia = (byte)((color >> 24) & 0xff);
                        r = (byte)((color >> 16) & 0xff);
                        g = (byte)((color >> 8) & 0xff);
                        bnumber = (byte)(color & 0xff);

                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            b = dst[dstOffset + 4 * index + 0];
                            c = dst[dstOffset + 4 * index + 1];
                            d = dst[dstOffset + 4 * index + 2];
                            a = dst[dstOffset + 4 * index + 3];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            dst[dstOffset + 4 * index + 0] = b;
                            dst[dstOffset + 4 * index + 1] = c;
                            dst[dstOffset + 4 * index + 2] = d;
                            dst[dstOffset + 4 * index + 3] = a;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The destination has three bytes per pixel and no alpha. Inside the blend a is forced to
        /// 255, so the min compares the source at full weight against the destination scaled by
        /// source alpha.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        r = src[srcOffset + 4 * index + 0];
                        g = src[srcOffset + 4 * index + 1];
                        bnumber = src[srcOffset + 4 * index + 2];
                        ia = src[srcOffset + 4 * index + 3];

                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            b = dst[dstOffset + 3 * index + 0];
                            c = dst[dstOffset + 3 * index + 1];
                            d = dst[dstOffset + 3 * index + 2];
                            // With an opaque destination, srca is zero and the source's uncovered
                            // term vanishes.
                            a = 255;

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            dst[dstOffset + 3 * index + 0] = b;
                            dst[dstOffset + 3 * index + 1] = c;
                            dst[dstOffset + 3 * index + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// One packed colour is applied to a three-byte destination that has no alpha.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask,
                        int maskOffset)
        {
            unsafe
            {
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        ia = (byte)((color >> 24) & 0xff);
                        r = (byte)((color >> 16) & 0xff);
                        g = (byte)((color >> 8) & 0xff);
                        bnumber = (byte)(color & 0xff);

                        if (mask[maskOffset + index] < 255)
                        {
                            r = (byte)(((r * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            b = dst[dstOffset + 3 * index + 0];
                            c = dst[dstOffset + 3 * index + 1];
                            d = dst[dstOffset + 3 * index + 2];
                            a = 255;

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            b = (byte)((Math.Min((r * a), (b * ia)) + r * srca + b * srcai + 255) >> 8);
                            c = (byte)((Math.Min((g * a), (c * ia)) + g * srca + c * srcai + 255) >> 8);
                            d = (byte)((Math.Min((bnumber * a), (d * ia)) + bnumber * srca + d * srcai + 255) >> 8);

                            dst[dstOffset + 3 * index + 0] = b;
                            dst[dstOffset + 3 * index + 1] = c;
                            dst[dstOffset + 3 * index + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The source is grey-with-alpha, two bytes per pixel, and the destination is one opaque
        /// grey byte per pixel. The grey value and alpha are both mask-scaled here.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                byte a = 255, b, d;
                byte g;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        d = src[srcOffset + 2 * index + 0];
                        g = src[srcOffset + 2 * index + 1];

                        if (mask[maskOffset + index] < 255)
                        {
                            d = (byte)(((d * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (g != 0)
                        {
                            b = dst[dstOffset + index];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - g);

                            // This is the darken rule on the single grey channel, with the
                            // destination alpha fixed at 255.
                            b = (byte)((Math.Min((d * a), (b * g)) + d * srca + b * srcai + 255) >> 8);

                            dst[dstOffset + index] = b;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The packed source supplies grey from byte 0 and alpha from byte 1. Its upper bytes are
        /// ignored.
        /// </summary>
        internal override void BlendGray(byte[] dst, int dstOffset, int count, int color, byte[] mask,
                        int maskOffset)
        {
            unsafe
            {
                byte a = 255, b;
                byte g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    if (mask[maskOffset + index] != 0)
                    {
                        g = (byte)((color >> 8) & 0xff);
                        bnumber = (byte)(color & 0xff);

                        if (mask[maskOffset + index] < 255)
                        {
                            bnumber = (byte)(((bnumber * mask[maskOffset + index]) + 255) >> 8);
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (g != 0)
                        {
                            b = dst[dstOffset + index];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - g);

                            b = (byte)((Math.Min((bnumber * a), (b * g)) + bnumber * srca + b * srcai + 255) >> 8);

                            dst[dstOffset + index] = b;
                        }
                    }
                }
            }
        }

    }
}
