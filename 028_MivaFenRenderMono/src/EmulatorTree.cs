/*
 * Blends spans of pixels onto a destination buffer using straight (non-premultiplied) alpha and
 * double arithmetic, with one mask byte per pixel. The overloads come in pairs: one reads a source
 * span and the other repeats a single packed color. The pairs cover packed 32-bit ARGB ints, four
 * bytes per pixel (three channels then alpha), two bytes (value then alpha), one value byte, and
 * three channel bytes. Every path halves the source alpha as it weights it by the mask. Where the
 * destination stores alpha, that alpha grows by the union rule and the source weight is rescaled
 * to it.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Implements the AspectService span overrides and has no fields, so calls share no state.
    /// </summary>
    internal class EmulatorTree : AspectService
    {
        public EmulatorTree(){}

        /// <summary>
        /// Blends count packed ARGB source ints onto packed ARGB destination ints, with alpha in
        /// bits 24-31, then red, green and blue down to bits 0-7; pixel x uses source[sourceOffset
        /// + x], destination[destinationOffset + x] and mask[maskOffset + x].
        /// </summary>
        internal override void BatchBuildTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g, h;
                double i, j, k;

                for (int x = 0; x < count; x++)
                {
                    e = (byte)((source[sourceOffset + x] >> 24 & 0xff) * mask[maskOffset + x] + 255 >> 8);
                    e /= 2;
                    // A zero result, from a zero mask or a scaled alpha below 2, leaves the
                    // destination pixel exactly as it was.
                    if (e != 0)
                    {
                        if (e == 255)
                        {
                            destination[destinationOffset + x] = source[sourceOffset + x];
                        }
                        else
                        {
                            f = (byte)(source[sourceOffset + x] >> 16 & 0xff);
                            g = (byte)(source[sourceOffset + x] >> 8 & 0xff);
                            h = (byte)(source[sourceOffset + x] & 0xff);

                            a = (byte)(destination[destinationOffset + x] >> 24 & 0xff);
                            b = (byte)(destination[destinationOffset + x] >> 16 & 0xff);
                            c = (byte)(destination[destinationOffset + x] >> 8 & 0xff);
                            d = (byte)(destination[destinationOffset + x] & 0xff);

                            // i is the source weight in 0..1; against an opaque destination it is
                            // used as is, because the union of 1 with any alpha is 1 and the
                            // stored alpha stays 255.
                            i = (double)e / 255;
                            // For a translucent destination the new alpha is da + sa - da * sa,
                            // and the source weight is divided by it so the mixed channels stay
                            // straight; k cannot be zero because i is above zero. Example:
                            // destination alpha 128 and e 64 give k ≈ 0.627, a stored alpha of 159
                            // (the cast truncates 159.87), and a weight of about 0.400.
                            if (a != 255)
                            {
                                k = (double)a / 255;
                                k = k + i - k * i;
                                a = (byte)(k * 255);
                                i /= k;
                            }
                            // Each channel is a linear mix: destination 200 and source 100 at
                            // weight 0.4 give 200 * 0.6 + 100 * 0.4 = 160. A destination with
                            // alpha 0 ends with weight 1 and takes the source color exactly.
                            j = 1 - i;

                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);

                            // Addition equals OR here because the four shifted bytes never
                            // overlap; an alpha of 128 or more lands in the sign bit, so the
                            // packed int is negative.
                            destination[destinationOffset + x] = (a << 24) +
                                                              (b << 16) +
                                                              (c << 8) +
                                                              (d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the span overload, but every pixel takes one packed ARGB color, so its
        /// four channels are unpacked once before the loop and only the mask byte changes per
        /// pixel.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte a, b, c, d;
            var colorA = (byte)(color >> 24 & 0xff);
            byte colorR = (byte)(color >> 16 & 0xff);
            byte colorG = (byte)(color >> 8 & 0xff);
            byte colorB = (byte)(color & 0xff);

            {
                byte opacity;
                double i, j, k;

                for (int x = 0; x < count; x++)
                {
                    // Opacity is the color alpha times the mask over 255, rounded by the +255,
                    // then halved: an opaque color under mask 255 yields 127, and under mask 64
                    // yields (16320 + 255) >> 8 = 64, then 32.
                    opacity = (byte)(colorA * mask[maskOffset + x] + 255 >> 8);
                    opacity /= 2;
                    if (opacity != 0)
                    {
                        if (opacity == 255)
                        {
                            destination[destinationOffset + x] = color;
                        }
                        else
                        {
                            a = (byte)(destination[destinationOffset + x] >> 24 & 0xff);
                            b = (byte)(destination[destinationOffset + x] >> 16 & 0xff);
                            c = (byte)(destination[destinationOffset + x] >> 8 & 0xff);
                            d = (byte)(destination[destinationOffset + x] & 0xff);

                            i = (double)opacity / 255;
                            // The union alpha and rescaled weight work as in the span overload; an
                            // opaque destination keeps alpha 255 and takes the plain weight.
                            if (a != 255)
                            {
                                k = (double)a / 255;
                                k = k + i - k * i;
                                a = (byte)(k * 255);
                                i /= k;
                            }
                            j = 1 - i;

                            d = (byte)(d * j + colorB * i);
                            c = (byte)(c * j + colorG * i);
                            b = (byte)(b * j + colorR * i);

                            destination[destinationOffset + x] = (a << 24) +
                                                              (b << 16) +
                                                              (c << 8) +
                                                              (d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both spans hold four bytes per pixel, three channels at offsets 0..2 and alpha at offset
        /// 3, so pixel x starts at byte 4 * x, while the mask still has one byte per pixel.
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
                byte a, b, c, d, e, f, g, h;
                double i, j, k;
                for (int x = 0; x < count; x++)
                {
                    // A zero mask skips the pixel before any source byte is read.
                    if (mask[maskOffset + x] != 0)
                    {
                        e = source[sourceOffset + 4 * x + 3];
                        e /= 2;
                        if (e != 0)
                        {
                            f = source[sourceOffset + (4 * x)];
                            g = source[sourceOffset + (4 * x) + 1];
                            h = source[sourceOffset + (4 * x) + 2];
                            b = destination[destinationOffset + 4 * x];
                            c = destination[destinationOffset + 4 * x + 1];
                            d = destination[destinationOffset + 4 * x + 2];
                            a = destination[destinationOffset + 4 * x + 3];

                            // Mask and halved alpha are combined in double without integer
                            // rounding: mask 128 and alpha 200 (halved to 100) give 12800 / 65025
                            // ≈ 0.197. Unlike the int overloads, this path has no early copy for
                            // full opacity.
                            i = (double)mask[maskOffset + x] * e / 255 / 255;
                            if (a != 255)
                            {
                                k = (double)a / 255;
                                k = k + i - k * i;
                                a = (byte)(k * 255);
                                i /= k;
                            }
                            j = 1 - i;
                            d = (byte)(d * j + h * i);
                            c = (byte)(c * j + g * i);
                            b = (byte)(b * j + f * i);

                            // Each channel returns to the byte offset it was read from, and the
                            // possibly raised alpha goes to offset 3.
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
        /// Blends one packed ARGB color into a four-byte-per-pixel span, writing red, green and
        /// blue to offsets 0, 1 and 2 and alpha to offset 3.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] destination,
            int destinationOffset,
            int count,
            int color,
            byte[] mask,
            int maskOffset)
        {
            byte a, b, c, d, e;
            byte _colorR = (byte)(color >> 16 & 0xff);
            byte _colorG = (byte)(color >> 8 & 0xff);
            byte _colorB = (byte)(color & 0xff);
            {
                double i, j, k;
                for (var x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // Here the alpha is halved before the mask scales it, the reverse of the
                        // int overloads: color alpha 255 gives 127, and mask 128 then gives (16256
                        // + 255) >> 8 = 64.
                        e = (byte)(color >> 24 & 0xff);
                        e /= 2;
                        if (e != 0)
                        {
                            e = (byte)(e * mask[maskOffset + x] + 255 >> 8);
                            if (e == 255)
                            {
                                destination[destinationOffset + 4 * x] = _colorR;
                                destination[destinationOffset + 4 * x + 1] = _colorG;
                                destination[destinationOffset + 4 * x + 2] = _colorB;
                                destination[destinationOffset + 4 * x + 3] = e;
                            }
                            else
                            {
                                b = destination[destinationOffset + 4 * x];
                                c = destination[destinationOffset + 4 * x + 1];
                                d = destination[destinationOffset + 4 * x + 2];
                                a = destination[destinationOffset + 4 * x + 3];

                                // The weight is the scaled opacity over 255; the union alpha and
                                // rescaling follow the same steps as the other four-byte overload.
                                i = (double)e / 255;
                                if (a != 255)
                                {
                                    k = (double)a / 255;
                                    k = k + i - k * i;
                                    a = (byte)(k * 255);
                                    i /= k;
                                }
                                j = 1 - i;
                                d = (byte)(d * j + _colorB * i);
                                c = (byte)(c * j + _colorG * i);
                                b = (byte)(b * j + _colorR * i);

                                destination[destinationOffset + 4 * x] = b;
                                destination[destinationOffset + 4 * x + 1] = c;
                                destination[destinationOffset + 4 * x + 2] = d;
                                destination[destinationOffset + 4 * x + 3] = a;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a source of two bytes per pixel, value at offset 2 * x and alpha after it, into a
        /// destination of one value byte per pixel with no alpha, so only the value is mixed.
        /// </summary>
        internal override void CloneDirectory(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              byte[] source,
                                              int sourceOffset,
                                              byte[] mask,
                                              int maskOffset)
        {
            {
                byte a, b, c;
                double d, e;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        b = source[sourceOffset + 2 * x + 1];
                        b /= 2;
                        if (b != 0)
                        {
                            c = source[sourceOffset + x * 2];
                            a = destination[destinationOffset + x];

                            // The weight is mask times halved alpha over 255 squared. Mask 255
                            // with alpha 255 gives 127 * 255 / 65025 ≈ 0.498, so even full
                            // coverage moves a destination 0 only to about 127 under a source
                            // value of 255.
                            d = mask[maskOffset + x] * b / 255d / 255d;
                            e = 1 - d;
                            a = (byte)(a * e + c * d);

                            destination[destinationOffset + x] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For these single-byte layouts the packed color holds the value in bits 0-7 and the alpha
        /// in bits 8-15; higher bits are not read.
        /// </summary>
        internal override void CloneDirectory(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              int color,
                                              byte[] mask,
                                              int maskOffset)
        {
            byte a, b;
            byte _colorA = (byte)(color >> 8 & 0xff);
            byte _colorG = (byte)(color & 0xff);
            {
                double c, d;
                for (var x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // The halved alpha depends only on the color, so either every masked pixel
                        // is blended or none is.
                        b = (byte)(_colorA / 2);
                        if (b != 0)
                        {
                            a = destination[destinationOffset + x];

                            // The weight is computed the same way as in the span overload, with
                            // the color's halved alpha in place of a per-pixel source alpha.
                            c = (double)mask[maskOffset + x] * b / 255 / 255;
                            d = 1 - c;
                            a = (byte)(a * d + _colorG * c);

                            destination[destinationOffset + x] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Source and destination both hold two bytes per pixel, value then alpha; the destination
        /// alpha grows by the union rule, as in the four-byte overloads, but with a single channel.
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
                byte a, b, c, d;
                double e, f, g;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        c = source[sourceOffset + 2 * x + 1];
                        c /= 2;
                        if (c != 0)
                        {
                            d = source[sourceOffset + x * 2];
                            b = destination[destinationOffset + 2 * x];
                            a = destination[destinationOffset + 2 * x + 1];

                            e = mask[maskOffset + x] * c / 255d / 255d;
                            // An opaque destination keeps alpha 255 and the plain weight.
                            // Otherwise the alpha becomes the union and the value weight is
                            // divided by it, so a destination with alpha 0 takes the source value
                            // outright.
                            if (a != 255)
                            {
                                g = (double)a / 255;
                                g = g + e - g * e;
                                a = (byte)(g * 255);
                                e /= g;
                            }
                            f = 1 - e;
                            b = (byte)(b * f + d * e);

                            destination[destinationOffset + 2 * x] = b;
                            destination[destinationOffset + 2 * x + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the value from bits 0-7 and the alpha from bits 8-15 of color, as the single-byte
        /// color overload does, and blends into value/alpha byte pairs.
        /// </summary>
        internal override void Register(byte[] destination,
                                        int destinationOffset,
                                        int count,
                                        int color,
                                        byte[] mask,
                                        int maskOffset)
        {
            byte a, b, alpha;
            byte _colorA = (byte)(color >> 8 & 0xff);
            byte _colorG = (byte)(color & 0xff);
            {
                double c, d, e;
                for (var x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        alpha = (byte)(_colorA / 2);
                        if (alpha != 0)
                        {
                            b = destination[destinationOffset + 2 * x];
                            a = destination[destinationOffset + 2 * x + 1];

                            // The weight is mask times halved alpha over 255 squared, and it is
                            // then rescaled by the destination's union alpha when that alpha is
                            // below 255.
                            c = (double)mask[maskOffset + x] * alpha / 255 / 255;
                            if (a != 255)
                            {
                                e = (double)a / 255;
                                e = e + c - e * c;
                                a = (byte)(e * 255);
                                c /= e;
                            }
                            d = 1 - c;
                            b = (byte)(b * d + _colorG * c);

                            destination[destinationOffset + 2 * x] = b;
                            destination[destinationOffset + 2 * x + 1] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes a four-byte source (channels at offsets 0..2, alpha at 3) into a destination of
        /// three channel bytes per pixel at 3 * x; source alpha only weights the mix, and nothing
        /// is written as alpha.
        /// </summary>
        internal override void DeployDatabase(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              byte[] source,
                                              int sourceOffset,
                                              byte[] mask,
                                              int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g;
                double h, i;
                for (int x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        d = source[sourceOffset + 4 * x + 3];
                        d /= 2;
                        if (d != 0)
                        {
                            e = source[sourceOffset + x * 4];
                            f = source[sourceOffset + x * 4 + 1];
                            g = source[sourceOffset + x * 4 + 2];
                            a = destination[destinationOffset + 3 * x];
                            b = destination[destinationOffset + 3 * x + 1];
                            c = destination[destinationOffset + 3 * x + 2];

                            // With no destination alpha the weight is used directly: mask 255 and
                            // source alpha 255 give about 0.498, so each channel ends near the
                            // midpoint of the old and new values.
                            h = (double)mask[maskOffset + x] * d / 255d / 255d;
                            i = 1 - h;
                            c = (byte)(c * i + g * h);
                            b = (byte)(b * i + f * h);
                            a = (byte)(a * i + e * h);

                            destination[destinationOffset + 3 * x] = a;
                            destination[destinationOffset + 3 * x + 1] = b;
                            destination[destinationOffset + 3 * x + 2] = c;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads red, green and blue from bits 16-23, 8-15 and 0-7 and writes them to destination
        /// offsets 0, 1 and 2 of each three-byte pixel.
        /// </summary>
        internal override void DeployDatabase(byte[] destination,
                                              int destinationOffset,
                                              int count,
                                              int color,
                                              byte[] mask,
                                              int maskOffset)
        {
            byte a, b, c;
            byte _colorR = (byte)(color >> 16 & 0xff);
            byte _colorG = (byte)(color >> 8 & 0xff);
            byte _colorB = (byte)(color & 0xff);
            {
                double d, e;
                for (var x = 0; x < count; x++)
                {
                    if (mask[maskOffset + x] != 0)
                    {
                        // The alpha comes from bits 24-31 and is halved inside the loop, so a
                        // color alpha of 0 or 1 leaves every pixel unchanged.
                        var _colorA = (byte)(color >> 24 & 0xff);
                        _colorA /= 2;
                        if (_colorA != 0)
                        {
                            a = destination[destinationOffset + 3 * x];
                            b = destination[destinationOffset + 3 * x + 1];
                            c = destination[destinationOffset + 3 * x + 2];

                            d = (double)mask[maskOffset + x] * _colorA / 255 / 255;
                            e = 1 - d;
                            c = (byte)(c * e + _colorB * d);
                            b = (byte)(b * e + _colorG * d);
                            a = (byte)(a * e + _colorR * d);

                            destination[destinationOffset + 3 * x] = a;
                            destination[destinationOffset + 3 * x + 1] = b;
                            destination[destinationOffset + 3 * x + 2] = c;
                        }
                    }
                }
            }
        }
    }
}
