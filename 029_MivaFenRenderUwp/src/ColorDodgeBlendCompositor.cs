/*
 * Composites source pixels onto a destination buffer in place with a colour-dodge formula, with
 * one override per pixel layout: packed 32-bit ints, four-byte pixels with alpha last, three-byte
 * pixels with no alpha, and two-channel gray. Each override walks count pixels and pairs pixel i
 * of destination and source with mask byte i. The colour comes either from a per-pixel source
 * buffer or from one packed colour shared by every pixel. The mask scales the source alpha, and
 * any pixel whose mask or scaled alpha is zero is left untouched. Each colour channel then either
 * saturates or divides the destination by the inverted source-to-alpha ratio, and then adds the
 * shares of source and destination left uncovered by the other's alpha.
 */
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Declares no fields of its own; each call reads its arguments and writes only into dst.
    /// </summary>
    internal class ColorDodgeBlendCompositor : BlendCompositor
    {
        public ColorDodgeBlendCompositor()
        {
        }



        /// <summary>
        /// Packed 32-bit layout: alpha in bits 24-31, then the three colour channels. Source and
        /// mask are per pixel, read from their own offsets. Every array must hold at least
        /// count entries past its offset.
        /// </summary>
        internal override void BlendRgba(int[] dst, int dstOffset, int count, int[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                // a, b, c and d hold the destination's alpha and channels, and ia, r, g and
                // bnumber hold the source's. b, c, d and a are then overwritten in turn with the
                // blended results.
                byte a, b, c, d, ia, r, g, bnumber;

                for (int index = 0; index < count; ++index)
                {
                    // A zero mask byte skips the pixel entirely, so the destination keeps its old
                    // value.
                    if (mask[maskOffset + index] != 0)
                    {
                        // The source unpacks with alpha in the top byte, followed by the three
                        // channels from high to low bits.
                        ia = (byte)((src[srcOffset + index] >> 24) & 0xff);
                        r = (byte)((src[srcOffset + index] >> 16) & 0xff);
                        g = (byte)((src[srcOffset + index] >> 8) & 0xff);
                        bnumber = (byte)(src[srcOffset + index] & 0xff);

                        // (ia*m+255)>>8 approximates ia*m/255 and rounds up. For example, ia 255
                        // with mask 128 gives (32640+255)>>8 = 128. Any nonzero alpha under a
                        // nonzero mask stays at least 1, so ia only reaches 0 when the source
                        // alpha itself is 0.
                        if (mask[maskOffset + index] < 255)
                        {
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        // A zero effective alpha contributes nothing, so the pixel is skipped;
                        // this also keeps ia nonzero for the division by ia below.
                        if (ia != 0)
                        {
                            // The destination uses the same bit layout, so b, c and d pair with r,
                            // g and bnumber in that order.
                            a = (byte)((dst[dstOffset + index] >> 24) & 0xff);
                            b = (byte)((dst[dstOffset + index] >> 16) & 0xff);
                            c = (byte)((dst[dstOffset + index] >> 8) & 0xff);
                            d = (byte)(dst[dstOffset + index] & 0xff);

                            // srca is 255 minus the destination alpha and srcai is 255 minus the
                            // effective source alpha. They weight how much source shows where the
                            // destination is transparent and how much destination shows through
                            // the source.
                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            // These products share a 0..65025 scale: destination channel times
                            // source alpha, source channel times destination alpha, and the alpha
                            // product ta. This lets the test below compare them without dividing.
                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            // If source times destination alpha plus destination times source
                            // alpha reaches ta, the channel saturates to ta. Otherwise the
                            // destination is divided by 255 minus the source-to-alpha ratio scaled
                            // by 256. The divisor is never zero, because this branch needs a above
                            // 0 and r below ia, so (r<<8)/ia is at most 254. With a at 0, tb and
                            // ta are 0 and the first branch wins; ia 255 and r 128 then give
                            // (32640+255)>>8 = 128.
                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

                            // The alphas combine as ia + a minus their product over 255, rounded
                            // up: ia 128 over a 128 gives 128 + 128 - (16639 >> 8) = 192.
                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            // Repacks the alpha and the three channels into the same bit positions
                            // they were read from.
                            dst[dstOffset + index] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Same arithmetic as the per-pixel overload, but every pixel draws from one packed colour
        /// with alpha in bits 24-31; only the mask varies across the span.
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
                        // The colour is unpacked again for each covered pixel because the mask
                        // scaling below overwrites ia.
                        ia = (byte)((color >> 24) & 0xff);
                        r = (byte)((color >> 16) & 0xff);
                        g = (byte)((color >> 8) & 0xff);
                        bnumber = (byte)(color & 0xff);

                        if (mask[maskOffset + index] < 255)
                        {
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

                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            // The dodge test and both branches match the per-pixel overload
                            // exactly; only the origin of r, g and bnumber differs.
                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

                            a = (byte)(ia + a - ((ia * a + 255) >> 8));

                            dst[dstOffset + index] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Byte-array form where both buffers hold four bytes per pixel, so src and dst need
        /// 4*count bytes past their offsets while mask needs only count.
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
                        // Source pixels are four bytes apart with alpha in byte 3. Bytes 0, 1 and
                        // 2 pair with the same destination bytes, while the mask index advances
                        // one byte per pixel.
                        r = src[srcOffset + 4 * index + 0];
                        g = src[srcOffset + 4 * index + 1];
                        bnumber = src[srcOffset + 4 * index + 2];
                        ia = src[srcOffset + 4 * index + 3];

                        if (mask[maskOffset + index] < 255)
                        {
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            // The destination uses the same four-byte order with alpha last, and
                            // the results are written back in that order.
                            b = dst[dstOffset + 4 * index + 0];
                            c = dst[dstOffset + 4 * index + 1];
                            d = dst[dstOffset + 4 * index + 2];
                            a = dst[dstOffset + 4 * index + 3];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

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
        /// Blends a packed colour onto four-byte pixels. Bits 16-23, 8-15 and 0-7 of color blend
        /// into bytes 0, 1 and 2, and bits 24-31 supply the source alpha merged into byte 3.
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
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            // The destination is read per covered pixel; pixels with a zero mask
                            // or zero alpha are never read or written.
                            b = dst[dstOffset + 4 * index + 0];
                            c = dst[dstOffset + 4 * index + 1];
                            d = dst[dstOffset + 4 * index + 2];
                            a = dst[dstOffset + 4 * index + 3];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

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
        /// Four-byte source with alpha last onto a three-byte destination that carries no alpha, so
        /// dst needs 3*count bytes and src 4*count.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, byte[] src, int srcOffset,
                        byte[] mask, int maskOffset)
        {
            unsafe
            {
                // a stays 255 for every pixel, treating the destination as opaque. srca is then 0,
                // so the source-over-transparency term drops out, and ta becomes ia*255.
                byte a = 255, b, c, d, ia, r, g, bnumber;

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
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            // Destination pixels are three bytes apart, while source pixels are
                            // four apart.
                            b = dst[dstOffset + 3 * index + 0];
                            c = dst[dstOffset + 3 * index + 1];
                            d = dst[dstOffset + 3 * index + 2];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            // Example with a 255, ia 255, r 128 and b 100: tb + sb = 32640 + 25500
                            // = 58140, below ta 65025, so the divide branch runs. (128<<8)/255 =
                            // 128 gives a divisor of 127, 25500/127 = 200, and the trailing term
                            // is (0+0+255)>>8 = 0, so the result is 200.
                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

                            // Only the three colour bytes change; no alpha is stored.
                            dst[dstOffset + 3 * index + 0] = b;
                            dst[dstOffset + 3 * index + 1] = c;
                            dst[dstOffset + 3 * index + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Packed colour onto three-byte pixels: bits 24-31 act as the alpha and the three lower
        /// bytes feed destination bytes 0, 1 and 2.
        /// </summary>
        internal override void BlendRgb(byte[] dst, int dstOffset, int count, int color, byte[] mask,
                        int maskOffset)
        {
            unsafe
            {
                byte a = 255, b, c, d, ia, r, g, bnumber;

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
                            ia = (byte)(((ia * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (ia != 0)
                        {
                            b = dst[dstOffset + 3 * index + 0];
                            c = dst[dstOffset + 3 * index + 1];
                            d = dst[dstOffset + 3 * index + 2];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - ia);

                            int sb = b * ia;
                            int sc = c * ia;
                            int sd = d * ia;
                            int tb = r * a;
                            int tc = g * a;
                            int td = bnumber * a;
                            int ta = ia * a;

                            // A bright source saturates: with a and ia at 255, r 200 and b 100, tb
                            // + sb = 76500 reaches ta 65025, giving (65025+255)>>8 = 255.
                            b = tb + sb >= ta ?
                                    (byte)((ta + r * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((r << 8) / ia)) + (((r * srca + b * srcai + 255)) >> 8));
                            c = tc + sc >= ta ?
                                    (byte)((ta + g * srca + c * srcai + 255) >> 8) : (byte)(sc / (255 - ((g << 8) / ia)) + (((g * srca + c * srcai + 255)) >> 8));
                            d = td + sd >= ta ?
                                    (byte)((ta + bnumber * srca + d * srcai + 255) >> 8) : (byte)(sd / (255 - ((bnumber << 8) / ia)) + (((bnumber * srca + d * srcai + 255)) >> 8));

                            dst[dstOffset + 3 * index + 0] = b;
                            dst[dstOffset + 3 * index + 1] = c;
                            dst[dstOffset + 3 * index + 2] = d;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Two-byte gray source onto a one-byte gray destination, so src needs 2*count bytes while
        /// dst and mask need count each.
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
                        // Byte 0 of each source pair is the gray value and byte 1 is the alpha
                        // that the mask scales; here g carries that alpha.
                        d = src[srcOffset + 2 * index + 0];
                        g = src[srcOffset + 2 * index + 1];

                        if (mask[maskOffset + index] < 255)
                        {
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                        }

                        // A zero alpha leaves the gray byte untouched and keeps g nonzero for the
                        // division below.
                        if (g != 0)
                        {
                            b = dst[dstOffset + index];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - g);

                            int sb = b * g;
                            int td = d * a;
                            int ta = g * a;

                            // Example with a black source (d 0) at alpha 255 over 80: the divide
                            // branch runs with divisor 255 - 0, and 20400/255 = 80, so the pixel
                            // stays unchanged.
                            b = td + sb >= ta ?
                                    (byte)((ta + d * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((d << 8) / g)) + (((d * srca + b * srcai + 255)) >> 8));

                            dst[dstOffset + index] = b;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Packed gray colour: bits 8-15 are the alpha and bits 0-7 the gray value; higher bits are
        /// not read.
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
                            // The same rounding-up mask scaling as the other overloads, applied to
                            // the colour's alpha byte.
                            g = (byte)(((g * mask[maskOffset + index]) + 255) >> 8);
                        }

                        if (g != 0)
                        {
                            b = dst[dstOffset + index];

                            byte srca = (byte)(255 - a);
                            byte srcai = (byte)(255 - g);

                            int sb = b * g;
                            int td = bnumber * a;
                            int ta = g * a;

                            // Same single-channel dodge as the two-byte overload, with bnumber as
                            // the gray value. A value of 255 at full alpha saturates, because td
                            // alone equals ta at 65025, giving (65025+255)>>8 = 255.
                            b = td + sb >= ta ?
                                    (byte)((ta + bnumber * srca + b * srcai + 255) >> 8) : (byte)(sb / (255 - ((bnumber << 8) / g)) + (((bnumber * srca + b * srcai + 255)) >> 8));

                            dst[dstOffset + index] = b;
                        }
                    }
                }
            }
        }

    }
}
