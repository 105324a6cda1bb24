/*
 * Blends a run of count pixels from a source buffer or from one packed color into a destination
 * buffer, weighting each pixel by one mask byte. It handles five pixel layouts: packed 32-bit ints
 * with alpha in the top byte, four bytes with alpha last, two bytes of value then alpha, one value
 * byte, and three bytes with no alpha. Every overload skips pixels whose combined opacity is zero
 * and mixes each channel linearly as old × (1 − t) + new × t in double precision, truncating back
 * to a byte. Where the destination keeps its own alpha, that alpha is merged with the incoming
 * opacity and t is rescaled first. The class overrides all ten virtual methods of ViewTable, so
 * each blend can be called through a ViewTable reference.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FileDictionary : ViewTable
    {
        #region Constructors and Destructors

        public FileDictionary()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Packed ARGB source over packed ARGB destination: the top byte is alpha, and bytes 16-23,
        /// 8-15 and 0-7 blend with the source's bytes at the same positions. There is no separate
        /// mask test here; a zero mask byte makes the scaled opacity zero, and that pixel is
        /// skipped.
        /// </summary>
        internal override void PrintTeltanex(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, alpha, r, g, b2;
                double t, f2, o;
                // Pixel i is at destinationOffset + i and sourceOffset + i, and its mask byte is
                // at maskOffset + i; a count of 0 writes nothing.
                for (int i = 0; i < count; ++i)
                {
                    // opacity
                    alpha = (byte) ((((source[sourceOffset + i] >> 24) & 0xFF) * mask[maskOffset + i] + 255) >> 8);

                    // The opacity above multiplies source alpha by the mask byte, adds 255 and
                    // shifts right by 8. So 255 × 255 gives (65025 + 255) >> 8 = 255, any zero
                    // factor gives 0, and alpha 128 with mask 255 gives 32895 >> 8 = 128. Zero
                    // leaves the destination word untouched.
                    if (alpha == 0)
                    {
                        continue;
                    }

                    // Full opacity replaces the destination word with the source word, alpha
                    // included, and skips the floating-point blend.
                    if (alpha == 255)
                    {
                        destination[destinationOffset + i] = source[sourceOffset + i];
                    }
                    else
                    {
                        r = (byte) ((source[sourceOffset + i] >> 16) & 0xFF);
                        g = (byte) ((source[sourceOffset + i] >> 8) & 0xFF);
                        b2 = (byte) ((source[sourceOffset + i]) & 0xFF);

                        a = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
                        b = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
                        c = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
                        d = (byte) ((destination[destinationOffset + i]) & 0xFF);

                        // t is the weight of the incoming colour, from 0 to 1.
                        t = alpha / 255D;

                        // An opaque destination stays opaque and t is used as is. Otherwise the
                        // alpha becomes the union o + t − o·t and t is divided by it. Since o is
                        // at least t and t is above zero here, that division is always defined.
                        // Example: a = 0 makes o equal t, so t becomes 1 and the colour comes
                        // wholly from the source. With a = 128 and t = 128/255, o ≈ 0.752, the
                        // stored alpha is 191 after truncation, and t ≈ 0.668.
                        if (a != 0xFF)
                        {
                            o = a / 255D;
                            o = o + t - o * t;
                            a = (byte) (o * 255D);
                            t = t / o;
                        }

                        // f2 weights the existing colour; t stays within 0 to 1, so each mix stays
                        // within 0 to 255 and the byte casts truncate rather than wrap.
                        f2 = 1D - t;

                        d = (byte) (d *f2 + b2 *t);
                        c = (byte) (c *f2 + g *t);
                        b = (byte) (b *f2 + r *t);

                        // The colour is repacked with the merged alpha in the top byte; an alpha
                        // of 128 or more sets the int's sign bit, as the packed format implies.
                        destination[destinationOffset + i] = (a << 24) | (b << 16) | (c << 8) | (d);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the packed-source overload, but one packed ARGB colour is used for every
        /// pixel. Its channels are unpacked once before the loop, only the mask varies per pixel,
        /// and full opacity writes the colour word itself.
        /// </summary>
        internal override void PrintTeltanex(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, opacity;
            byte alpha = (byte) ((color >> 24) & 0xFF);
            byte r = (byte) ((color >> 16) & 0xFF);
            byte g = (byte) ((color >> 8) & 0xFF);
            byte b2 = (byte) ((color) & 0xFF);
            {
                double t, f2, o;
                for (int i = 0; i < count; ++i)
                {
                    // opacity
                    opacity = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);

                    if (opacity == 0)
                    {
                        continue;
                    }

                    if (opacity == 255)
                    {
                        destination[destinationOffset + i] = color;
                    }
                    else
                    {
                        a = (byte) ((destination[destinationOffset + i] >> 24) & 0xFF);
                        b = (byte) ((destination[destinationOffset + i] >> 16) & 0xFF);
                        c = (byte) ((destination[destinationOffset + i] >> 8) & 0xFF);
                        d = (byte) ((destination[destinationOffset + i]) & 0xFF);

                        t = opacity / 255D;

                        // Same alpha merge as in the packed-source overload: destination alpha and
                        // opacity combine as a union, and t is rescaled by it.
                        if (a != 0xFF)
                        {
                            o = a / 255D;
                            o = o + t - o * t;
                            a = (byte) (o * 255D);
                            t = t / o;
                        }

                        f2 = 1D - t;

                        d = (byte) (d *f2 + b2 *t);
                        c = (byte) (c *f2 + g *t);
                        b = (byte) (b *f2 + r *t);

                        destination[destinationOffset + i] = (a << 24) | (b << 16) | (c << 8) | (d);
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel on both sides, with alpha at byte 3; bytes 0-2 are mixed position
        /// by position. A zero mask or zero source alpha skips the pixel. There is no opaque
        /// shortcut, so even full opacity goes through the floating-point mix.
        /// </summary>
        internal override void PrintTeltanex(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, alpha, r, g, b2;
                double t, f2, o;
                for (int i = 0; i < count; ++i)
                {
                    // A zero mask skips the pixel before any source byte is read.
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    alpha = source[sourceOffset + 4 * i + 3];
                    if (alpha == 0)
                    {
                        continue;
                    }

                    r = source[sourceOffset + 4 * i];
                    g = source[sourceOffset + 4 * i + 1];
                    b2 = source[sourceOffset + 4 * i + 2];

                    b = destination[destinationOffset + 4 * i];
                    c = destination[destinationOffset + 4 * i + 1];
                    d = destination[destinationOffset + 4 * i + 2];
                    a = destination[destinationOffset + 4 * i + 3];

                    // Opacity is computed in double as mask × alpha / 65025 with no integer
                    // rounding, so mask 255 and alpha 51 give exactly t = 0.2. The int overloads
                    // instead use (x + 255) >> 8.
                    t = mask[maskOffset + i] * alpha / 255D / 255D;

                    if (a != 0xFF)
                    {
                        o = a / 255D;
                        o = o + t - o * t;
                        a = (byte) (o * 255D);
                        t = t / o;
                    }

                    f2 = 1D - t;

                    d = (byte) (d *f2 + b2 *t);
                    c = (byte) (c *f2 + g *t);
                    b = (byte) (b *f2 + r *t);

                    // Channels go back to the byte positions they were read from, with the merged
                    // alpha at byte 3.
                    destination[destinationOffset + 4 * i] = b;
                    destination[destinationOffset + 4 * i + 1] = c;
                    destination[destinationOffset + 4 * i + 2] = d;
                    destination[destinationOffset + 4 * i + 3] = a;
                }
            }
        }

        /// <summary>
        /// Solid-colour form of the four-byte blend: the colour's bits 16-23, 8-15 and 0-7 go to
        /// bytes 0, 1 and 2 of each pixel, and its top byte is the alpha.
        /// </summary>
        internal override void PrintTeltanex(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d, alpha;
            byte r = (byte) ((color >> 16) & 0xFF);
            byte g = (byte) ((color >> 8) & 0xFF);
            byte b2 = (byte) ((color) & 0xFF);
            {
                double t, f2, o;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // The colour's alpha is re-read for every pixel because the mask scaling below
                    // overwrites alpha.
                    alpha = (byte) ((color >> 24) & 0xFF);
                    if (alpha == 0)
                    {
                        continue;
                    }

                    // Integer scaling as in the int overloads, (alpha × mask + 255) >> 8; it
                    // reaches exactly 255 only when both factors are 255.
                    alpha = (byte) ((alpha * mask[maskOffset + i] + 255) >> 8);

                    // Full opacity writes the colour channels and an alpha of 255 directly,
                    // without reading the destination.
                    if (alpha == 255)
                    {
                        destination[destinationOffset + 4 * i] = r;
                        destination[destinationOffset + 4 * i + 1] = g;
                        destination[destinationOffset + 4 * i + 2] = b2;
                        destination[destinationOffset + 4 * i + 3] = alpha;
                    }
                    else
                    {
                        b = destination[destinationOffset + 4 * i];
                        c = destination[destinationOffset + 4 * i + 1];
                        d = destination[destinationOffset + 4 * i + 2];
                        a = destination[destinationOffset + 4 * i + 3];

                        t = alpha / 255D;

                        if (a != 0xFF)
                        {
                            o = a / 255D;
                            o = o + t - o * t;
                            a = (byte) (o *255D);
                            t = t / o;
                        }

                        f2 = 1D - t;

                        d = (byte) (d *f2 + b2 *t);
                        c = (byte) (c *f2 + g *t);
                        b = (byte) (b *f2 + r *t);

                        destination[destinationOffset + 4 * i] = b;
                        destination[destinationOffset + 4 * i + 1] = c;
                        destination[destinationOffset + 4 * i + 2] = d;
                        destination[destinationOffset + 4 * i + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination with no alpha, fed from a two-byte source of value then alpha. Each
        /// value is a plain linear mix weighted by mask × alpha / 65025; there is no destination
        /// alpha to merge, so t is never rescaled.
        /// </summary>
        internal override void SplitClient(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c;
                double o, f2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    c = source[sourceOffset + 2 * i + 1];
                    if (c == 0)
                    {
                        continue;
                    }

                    a = source[sourceOffset + 2 * i];

                    // The destination advances one byte per pixel while the source advances two.
                    b = destination[destinationOffset + i];

                    o = mask[maskOffset + i] * c / 255D / 255D;

                    f2 = 1D - o;

                    // Example: mask 255 and alpha 51 give o = 0.2, so 100 under 200 becomes 80 +
                    // 40 = 120.
                    b = (byte) (b *f2 + a *o);

                    destination[destinationOffset + i] = b;
                }
            }
        }

        /// <summary>
        /// Solid form of the one-byte blend: bits 8-15 of color are the alpha and bits 0-7 the
        /// value. A zero colour alpha skips every pixel, leaving the destination unchanged.
        /// </summary>
        internal override void SplitClient(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a;
            byte alpha = (byte) ((color >> 8) & 0xFF);
            byte b = (byte) ((color) & 0xFF);
            {
                double o, f2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }
                    if (alpha == 0)
                    {
                        continue;
                    }

                    a = destination[destinationOffset + i];

                    o = mask[maskOffset + i] * alpha / 255D / 255D;

                    f2 = 1D - o;

                    a = (byte) (a *f2 + b *o);

                    destination[destinationOffset + i] = a;
                }
            }
        }

        /// <summary>
        /// Two bytes per pixel on both sides, value then alpha. The value is mixed and the
        /// destination alpha merged exactly as in the four-byte overload, but with a single
        /// channel.
        /// </summary>
        internal override void UncheckTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, alpha, g;
                double t, f2, o;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    alpha = source[sourceOffset + 2 * i + 1];
                    if (alpha == 0)
                    {
                        continue;
                    }

                    g = source[sourceOffset + 2 * i];

                    b = destination[destinationOffset + 2 * i];
                    a = destination[destinationOffset + 2 * i + 1];

                    // For example, mask 128 and alpha 255 give t ≈ 0.502.
                    t = mask[maskOffset + i] * alpha / 255D / 255D;

                    if (a != 0xFF)
                    {
                        o = a / 255D;
                        o = o + t - o * t;
                        a = (byte) (o * 255D);
                        t = t / o;
                    }

                    f2 = 1D - t;

                    b = (byte) (b *f2 + g *t);

                    destination[destinationOffset + 2 * i] = b;
                    destination[destinationOffset + 2 * i + 1] = a;
                }
            }
        }

        /// <summary>
        /// Solid form of the two-byte blend, taking alpha from bits 8-15 of color and the value
        /// from bits 0-7.
        /// </summary>
        internal override void UncheckTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b;
            byte alpha = (byte) ((color >> 8) & 0xFF);
            byte g = (byte) ((color) & 0xFF);
            {
                double t, f2, o;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }
                    if (alpha == 0)
                    {
                        continue;
                    }

                    b = destination[destinationOffset + 2 * i];
                    a = destination[destinationOffset + 2 * i + 1];

                    t = mask[maskOffset + i] * alpha / 255D / 255D;

                    if (a != 0xFF)
                    {
                        o = a / 255D;
                        o = o + t - o * t;
                        a = (byte) (o * 255D);
                        t = t / o;
                    }

                    f2 = 1D - t;

                    b = (byte) (b *f2 + g *t);

                    destination[destinationOffset + 2 * i] = b;
                    destination[destinationOffset + 2 * i + 1] = a;
                }
            }
        }

        /// <summary>
        /// Four-byte source, with alpha at byte 3, onto a three-byte destination with no alpha.
        /// Source bytes 0-2 map to destination bytes 0-2, and each is a plain linear mix weighted
        /// by mask × alpha / 65025.
        /// </summary>
        internal override void AttachServer(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte r, g, b, alpha, cr, cg, cb;
                double o, f2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }

                    // opacity
                    alpha = source[sourceOffset + 4 * i + 3];
                    if (alpha == 0)
                    {
                        continue;
                    }

                    cr = source[sourceOffset + 4 * i];
                    cg = source[sourceOffset + 4 * i + 1];
                    cb = source[sourceOffset + 4 * i + 2];

                    r = destination[destinationOffset + 3 * i];
                    g = destination[destinationOffset + 3 * i + 1];
                    b = destination[destinationOffset + 3 * i + 2];

                    // With a full mask and alpha 255, o is 1 and the destination takes the source
                    // colour exactly.
                    o = mask[maskOffset + i] * alpha / 255D / 255D;

                    f2 = 1D - o;

                    b = (byte) (b *f2 + cb *o);
                    g = (byte) (g *f2 + cg *o);
                    r = (byte) (r *f2 + cr *o);

                    destination[destinationOffset + 3 * i] = r;
                    destination[destinationOffset + 3 * i + 1] = g;
                    destination[destinationOffset + 3 * i + 2] = b;
                }
            }
        }

        /// <summary>
        /// Solid form of the three-byte blend: color's top byte is the alpha, and bits 16-23, 8-15
        /// and 0-7 go to destination bytes 0, 1 and 2.
        /// </summary>
        internal override void AttachServer(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte r, g, b;
            byte alpha = (byte) ((color >> 24) & 0xFF);
            byte cr = (byte) ((color >> 16) & 0xFF);
            byte cg = (byte) ((color >> 8) & 0xFF);
            byte cb = (byte) ((color) & 0xFF);
            {
                double o, f2;
                for (int i = 0; i < count; ++i)
                {
                    if (mask[maskOffset + i] == 0)
                    {
                        continue;
                    }
                    if (alpha == 0)
                    {
                        continue;
                    }

                    r = destination[destinationOffset + 3 * i];
                    g = destination[destinationOffset + 3 * i + 1];
                    b = destination[destinationOffset + 3 * i + 2];

                    o = mask[maskOffset + i] * alpha / 255D / 255D;

                    f2 = 1D - o;

                    b = (byte) (b *f2 + cb *o);
                    g = (byte) (g *f2 + cg *o);
                    r = (byte) (r *f2 + cr *o);

                    destination[destinationOffset + 3 * i] = r;
                    destination[destinationOffset + 3 * i + 1] = g;
                    destination[destinationOffset + 3 * i + 2] = b;
                }
            }
        }

        #endregion
    }
}
