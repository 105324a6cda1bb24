/*
 * Composites spans of pixels in integer arithmetic. Each result channel takes the larger of the
 * two layers' cross-weighted products, so where source and destination both cover a pixel, the
 * lighter channel wins. The overloads come in pairs, a source span or one packed color, for packed
 * ARGB ints, four-byte channels plus alpha, three-byte channels, two-byte value plus alpha, and
 * one value byte. The mask scales the source alpha, and both layers are premultiplied before the
 * comparison. Destinations that store alpha grow it by the union rule; layouts without destination
 * alpha use a fixed alpha of 255.
 */
using System;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields; each override writes only the destination pixels whose mask and mask-scaled
    /// alpha are both nonzero.
    /// </summary>
    internal class ProcessResolver : AspectService
    {
        public ProcessResolver(){}

        /// <summary>
        /// Blends packed ARGB source ints onto packed ARGB destination ints, with alpha in bits
        /// 24-31 and red, green and blue below it, one mask byte per pixel at the matching offset.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
                for(int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        h = (byte)(source[sourceOffset + x] >> 24 & 0xff);
                        i = (byte)(source[sourceOffset + x] >> 16 & 0xff);
                        j = (byte)(source[sourceOffset + x] >> 8 & 0xff);
                        k = (byte)(source[sourceOffset + x] & 0xff);

                        // A mask of 255 leaves the alpha as read; smaller masks scale it by mask /
                        // 255 through (x + 255) >> 8, so alpha 200 under mask 128 becomes 100.
                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }

                        // A scaled alpha of zero leaves the destination pixel untouched.
                        if (h != 0)
                        {
                            // Source channel 200 at alpha 128 becomes (25600 + 255) >> 8 = 100;
                            // the same rounding is used for every product over 255 in this class.
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            a = (byte)(destination[destinationOffset + x] >> 24 & 0xff);
                            b = (byte)(destination[destinationOffset + x] >> 16 & 0xff);
                            c = (byte)(destination[destinationOffset + x] >> 8 & 0xff);
                            d = (byte)(destination[destinationOffset + x] & 0xff);

                            // The destination channels are premultiplied by the destination alpha
                            // so that both layers enter the comparison in the same form.
                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            // aTrans and hTrans are the uncovered parts, on a 0..255 scale, of the
                            // destination and the source.
                            byte aTrans = (byte)(255 - a);                           
                            byte hTrans = (byte)(255 - h);

                            // With an opaque destination (a = 255, so e equals b and the l *
                            // aTrans term is zero), this reduces to max(l * 255, e * h) + e * (255
                            // - h) over 255. Destination 220 under source 100 at alpha 128 stays
                            // 220, and destination 50 under source 200 at alpha 128 becomes 125.
                            b = (byte)(Math.Max(l * a, e * h) + l * aTrans + e * hTrans + 255 >> 8); //premultiplied in initial calculation of l,m,n
                            c = (byte)(Math.Max(m * a, f * h) + m * aTrans + f * hTrans + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * aTrans + g * hTrans + 255 >> 8);
                            // The new alpha is the union h + a - h * a / 255: 128 over 128 gives
                            // 256 - 64 = 192, and source alpha 255 always yields 255.
                            a = (byte)(h + a - (h * a + 255 >> 8));

                            // Alpha goes to bits 24-31; adding the shifted bytes equals OR because
                            // they do not overlap.
                            destination[destinationOffset + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same integer blend with one packed ARGB color for every pixel; the color channels are
        /// unpacked once, and the alpha is reread per pixel because the mask rescales it.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset )
        {
            byte a, b, c, d, e, f, g, h;
            byte _colorR = (byte)(color >> 16 & 0xff);
            byte _colorG = (byte)(color >> 8 & 0xff);
            byte _colorB = (byte)(color & 0xff);

            {
                byte l, m, n;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // Starts from the color's own alpha each pixel, so one pixel's mask
                        // scaling never carries over to the next.
                        h = (byte)(color >> 24 & 0xff);
                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            // The color is premultiplied inside the loop because the scaled alpha
                            // can differ with each mask byte.
                            l = (byte)(_colorR * h + 255 >> 8);
                            m = (byte)(_colorG * h + 255 >> 8);
                            n = (byte)(_colorB * h + 255 >> 8);
                            a = (byte)(destination[destinationOffset + x] >> 24 & 0xff);
                            b = (byte)(destination[destinationOffset + x] >> 16 & 0xff);
                            c = (byte)(destination[destinationOffset + x] >> 8 & 0xff);
                            d = (byte)(destination[destinationOffset + x] & 0xff);

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte aTrans = (byte)(255 - a);
                            byte hTrans = (byte)(255 - h);

                            b = (byte)(Math.Max(l * a, e * h) + l * aTrans + e * hTrans + 255 >> 8); //premultiplied in initial calculation of l,m,n
                            c = (byte)(Math.Max(m * a, f * h) + m * aTrans + f * hTrans + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * aTrans + g * hTrans + 255 >> 8);
                            a = (byte)(h + a - (h * a + 255 >> 8));

                            destination[destinationOffset + x] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination both hold four bytes per pixel, three channels at offsets 0..2
        /// and alpha at 3, with pixel x starting at byte 4 * x.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] destination,
            int destinationOffset,
            int count,
            byte[] source,
            int sourceOffset,
            byte[] mask,
            int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g, h, i, j, k, l, m, n;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // Channels and alpha are read by byte offset instead of by shifting an
                        // int; otherwise the math matches the packed-int overload.
                        i = source[sourceOffset + 4 * x];
                        j = source[sourceOffset + 4 * x + 1];
                        k = source[sourceOffset + 4 * x + 2];
                        h = source[sourceOffset + 4 * x + 3];
                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            b = destination[destinationOffset + 4 * x];
                            c = destination[destinationOffset + 4 * x + 1];
                            d = destination[destinationOffset + 4 * x + 2];
                            a = destination[destinationOffset + 4 * x + 3];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte aTrans = (byte)(255 - a);
                            byte hTrans = (byte)(255 - h);

                            // Each result byte is written back to the offset its channel came
                            // from, and the union alpha goes to offset 3.
                            b = (byte)(Math.Max(l * a, e * h) + l * aTrans + e * hTrans + 255 >> 8); //premultiplied in initial calculation of l,m,n
                            c = (byte)(Math.Max(m * a, f * h) + m * aTrans + f * hTrans + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * aTrans + g * hTrans + 255 >> 8);
                            a = (byte)(h + a - (h * a + 255 >> 8));

                            destination[destinationOffset + 4 * x] = b;
                            destination[destinationOffset + 4 * x + 1] = c;
                            destination[destinationOffset + 4 * x + 2] = d;
                            destination[destinationOffset + 4 * x + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into a four-byte-per-pixel span, sending red, green and
        /// blue to offsets 0, 1 and 2 and the union alpha to offset 3.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] destination,
                                                 int destinationOffset,
                                                 int count,
                                                 int color,
                                                 byte[] mask,
                                                 int maskOffset)
        {
            byte a, b, c, d, e, f, g, h;
            byte _colorR = (byte)(color >> 16 & 0xff);
            byte _colorG = (byte)(color >> 8 & 0xff);
            byte _colorB = (byte)(color & 0xff);

            {
                byte l, m, n;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // The per-pixel alpha starts from bits 24-31 of color and is scaled only
                        // when the mask is below 255.
                        h = (byte)(color >> 24 & 0xff);
                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(_colorR * h + 255 >> 8);
                            m = (byte)(_colorG * h + 255 >> 8);
                            n = (byte)(_colorB * h + 255 >> 8);
                            b = destination[destinationOffset + 4 * x];
                            c = destination[destinationOffset + 4 * x + 1];
                            d = destination[destinationOffset + 4 * x + 2];
                            a = destination[destinationOffset + 4 * x + 3];

                            e = (byte)(b * a + 255 >> 8);
                            f = (byte)(c * a + 255 >> 8);
                            g = (byte)(d * a + 255 >> 8);
                            byte aTrans = (byte)(255 - a);
                            byte hTrans = (byte)(255 - h);

                            b = (byte)(Math.Max(l * a, e * h) + l * aTrans + e * hTrans + 255 >> 8); //premultiplied in initial calculation of l,m,n
                            c = (byte)(Math.Max(m * a, f * h) + m * aTrans + f * hTrans + 255 >> 8);
                            d = (byte)(Math.Max(n * a, g * h) + n * aTrans + g * hTrans + 255 >> 8);
                            a = (byte)(h + a - (h * a + 255 >> 8));

                            destination[destinationOffset + 4 * x] = b;
                            destination[destinationOffset + 4 * x + 1] = c;
                            destination[destinationOffset + 4 * x + 2] = d;
                            destination[destinationOffset + 4 * x + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a four-byte source into a three-byte destination that stores no alpha; the fixed
        /// alpha of 255 makes aTrans zero and d, e and f equal to the destination channels, and no
        /// alpha byte is written.
        /// </summary>
        internal override void DeployDatabase(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              byte[] source,
                                              int sourceOffset,
                                              byte[] mask,
                                              int maskOffset)
        {
            // The destination alpha is fixed at 255 because this layout stores none, so every
            // destination pixel counts as opaque.
            byte alpha = 255;

            {
                byte a, b, c, d, e, f, h, i, j, k, l, m, n;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        i = source[sourceOffset + 4 * x];
                        j = source[sourceOffset + 4 * x + 1];
                        k = source[sourceOffset + 4 * x + 2];
                        h = source[sourceOffset + 4 * x + 3];

                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (h != 0)
                        {
                            l = (byte)(i * h + 255 >> 8);
                            m = (byte)(j * h + 255 >> 8);
                            n = (byte)(k * h + 255 >> 8);
                            a = destination[destinationOffset + 3 * x];
                            b = destination[destinationOffset + 3 * x + 1];
                            c = destination[destinationOffset + 3 * x + 2];

                            // Multiplying by 255 with the +255 rounding returns the channel
                            // unchanged: (50 * 255 + 255) >> 8 = 50.
                            d = (byte)(a * alpha + 255 >> 8);
                            e = (byte)(b * alpha + 255 >> 8);
                            f = (byte)(c * alpha + 255 >> 8);
                            byte aTrans = (byte)(255 - alpha);
                            byte hTrans = (byte)(255 - h);

                            // The source channel premultiplied by h competes with the destination
                            // channel times h, and the destination shows through for the rest.
                            // Destination 50 under source 200 at alpha 128 gives (25500 + 6350 +
                            // 255) >> 8 = 125.
                            a = (byte)(Math.Max(l * alpha, d * h) + l * aTrans + d * hTrans + 255 >> 8);
                            b = (byte)(Math.Max(m * alpha, e * h) + m * aTrans + e * hTrans + 255 >> 8);
                            c = (byte)(Math.Max(n * alpha, f * h) + n * aTrans + f * hTrans + 255 >> 8);

                            destination[destinationOffset + 3 * x] = a;
                            destination[destinationOffset + 3 * x + 1] = b;
                            destination[destinationOffset + 3 * x + 2] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into three-byte pixels, with red, green and blue at offsets
        /// 0, 1 and 2; bits 24-31 give the alpha that the mask scales.
        /// </summary>
        internal override void DeployDatabase(byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            // A fixed opaque destination alpha, as in the span overload for this layout.
            byte alpha = 255;
            byte a, b, c, d, e, f, h;
            byte _colorR = (byte)(color >> 16 & 0xff);
            byte _colorG = (byte)(color >> 8 & 0xff);
            byte _colorB = (byte)(color & 0xff);

            {
                byte l, m, n;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        h = (byte)(color >> 24 & 0xff);
                        if (mask[maskOffset + x] < 255)
                        {
                            h = (byte)(h * mask[maskOffset + x] + 255 >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)(_colorR * h + 255 >> 8);
                            m = (byte)(_colorG * h + 255 >> 8);
                            n = (byte)(_colorB * h + 255 >> 8);
                            a = destination[destinationOffset + 3 * x];
                            b = destination[destinationOffset + 3 * x + 1];
                            c = destination[destinationOffset + 3 * x + 2];

                            d = (byte)(a * alpha + 255 >> 8);
                            e = (byte)(b * alpha + 255 >> 8);
                            f = (byte)(c * alpha + 255 >> 8);
                            byte aTrans = (byte)(255 - alpha);
                            byte hTrans = (byte)(255 - h);

                            a = (byte)(Math.Max(l * alpha, d * h) + l * aTrans + d * hTrans + 255 >> 8);
                            b = (byte)(Math.Max(m * alpha, e * h) + m * aTrans + e * hTrans + 255 >> 8);
                            c = (byte)(Math.Max(n * alpha, f * h) + n * aTrans + f * hTrans + 255 >> 8);

                            destination[destinationOffset + 3 * x] = a;
                            destination[destinationOffset + 3 * x + 1] = b;
                            destination[destinationOffset + 3 * x + 2] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a two-byte source (value, then alpha) into a one-byte destination with no alpha,
        /// applying the three-byte formula to a single channel.
        /// </summary>
        internal override void CloneDirectory(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              byte[] source,
                                              int sourceOffset,
                                              byte[] mask,
                                              int maskOffset)
        {
            // The destination alpha is fixed at 255, since single value bytes carry no alpha.
            byte alpha = 255;

            {
                byte b, c, d, e, f;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // e is the source value and d its alpha; d is scaled by the mask just
                        // below when the mask is under 255.
                        e = source[sourceOffset + 2 * x];
                        d = source[sourceOffset + 2 * x + 1];
                        if (mask[maskOffset + x] < 255)
                        {
                            d = (byte)(d * mask[maskOffset + x] + 255 >> 8);
                        }
                        
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);
                            b = destination[destinationOffset + x];
                            
                            c = (byte)(b * alpha + 255 >> 8);
                            byte aTrans = (byte)(255 - alpha);
                            byte hTrans = (byte)(255 - d);

                            // An opaque lighter source replaces the destination: value 200 over 50
                            // at alpha 255 gives (51000 + 255) >> 8 = 200. An opaque darker source
                            // leaves it: 100 over 220 gives 220.
                            b = (byte)(Math.Max(f * alpha, c * d) + f * aTrans + c * hTrans + 255 >> 8); //premultiplied in initial calculation
                            
                            destination[destinationOffset + x] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the value from bits 0-7 and the alpha from bits 8-15 of color; higher bits are not
        /// read.
        /// </summary>
        internal override void CloneDirectory(byte[] destination,
                       int destinationOffset,
                       int count,
                       int color,
                       byte[] mask,
                       int maskOffset)
        {
            byte alpha = 255;
            byte b, c;
            byte _colorG = (byte)(color & 0xff);
            
            {
                byte e, f;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // The alpha is reread from color for each pixel before the mask scales it.
                        f = (byte)(color >> 8 & 0xff);
                        if (mask[maskOffset + x] < 255)
                        {
                            f = (byte)(f * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (f != 0)
                        {
                            e = (byte)(_colorG * f + 255 >> 8);
                            b = destination[destinationOffset + x];
                            
                            c = (byte)(b * alpha + 255 >> 8);
                            byte aTrans = (byte)(255 - alpha);
                            byte hTrans = (byte)(255 - f);

                            b = (byte)(Math.Max(e * alpha, c * f) + e * aTrans + c * hTrans + 255 >> 8); //premultiplied in initial calculation
                            
                            destination[destinationOffset + x] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination both hold two bytes per pixel, value then alpha; the destination
        /// value is premultiplied by its own alpha, and that alpha grows by the union rule.
        /// </summary>
        internal override void Register(byte[] destination,
                                        int destinationOffset,
                                        int count,
                                        byte[] source,
                                        int sourceOffset,
                                        byte[] mask,
                                        int maskOffset)
        {
            {
                byte a, b, c, d, e, f;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        e = source[sourceOffset + 2 * x];
                        d = source[sourceOffset + 2 * x + 1];
                        if (mask[maskOffset + x] < 255)
                        {
                            d = (byte)(d * mask[maskOffset + x] + 255 >> 8);
                        }
                        if (d != 0)
                        {
                            f = (byte)(e * d + 255 >> 8);
                            b = destination[destinationOffset + 2 * x];
                            a = destination[destinationOffset + 2 * x + 1];
                            
                            // A destination with alpha 0 premultiplies to 0, so the result is just
                            // the premultiplied source value f.
                            c = (byte)(b * a + 255 >> 8);
                            byte aTrans = (byte)(255 - a);
                            byte hTrans = (byte)(255 - d);

                            b = (byte)(Math.Max(f * a, c * d) + f * aTrans + c * hTrans + 255 >> 8); //premultiplied in initial calculation
                            // The union alpha is unchanged by a zero destination alpha, and it
                            // reaches 255 whenever either alpha is 255.
                            a = (byte)(d + a - (d * a + 255 >> 8));
                            
                            destination[destinationOffset + 2 * x] = b;
                            destination[destinationOffset + 2 * x + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one color, value in bits 0-7 and alpha in bits 8-15, into value/alpha byte pairs
        /// with the same per-pixel steps as the span overload.
        /// </summary>
        internal override void Register(byte[] destination,
                                        int destinationOffset,
                                        int count,
                                        int color,
                                        byte[] mask,
                                        int maskOffset)
        {
            byte a, b;
            byte _colorG = (byte)(color & 0xff);
            
            {
                byte c, d, f;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // The mask scales a fresh copy of the color's alpha for each pixel.
                        d = (byte)(color >> 8 & 0xff);
                        if (mask[maskOffset + x] < 255)
                        {
                            d = (byte)(d * mask[maskOffset + x] + 255 >> 8);
                        }

                        if (d != 0)
                        {
                            f = (byte)(_colorG * d + 255 >> 8);
                            b = destination[destinationOffset + 2 * x];
                            a = destination[destinationOffset + 2 * x + 1];
                            
                            c = (byte)(b * a + 255 >> 8);
                            byte aTrans = (byte)(255 - a);
                            byte hTrans = (byte)(255 - d);

                            // With destination alpha 255 this becomes max(f * 255, c * d) + c *
                            // (255 - d) over 255, the same lighter-wins mix as the single-byte
                            // overloads.
                            b = (byte)(Math.Max(f * a, c * d) + f * aTrans + c * hTrans + 255 >> 8); //premultiplied in initial calculation
                            a = (byte)(d + a - (d * a + 255 >> 8));
                            
                            destination[destinationOffset + 2 * x] = b;
                            destination[destinationOffset + 2 * x + 1] = a;
                        }
                    }
                }
            }
        }
    }
}
