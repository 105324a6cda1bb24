/*
 * Composites runs of pixels into a destination buffer, taking either a source run or one packed
 * color, plus a per-pixel coverage mask. Each method repeats the same per-pixel steps. It skips
 * the pixel if coverage is 0, scales the source channels and alpha by coverage when it is below
 * 255, and skips again if the scaled alpha is 0. Otherwise it premultiplies source and destination
 * channels by their alphas and combines each pair as s + d − s·d/255. The overloads differ only in
 * buffer layout: packed 32-bit ints, four bytes per pixel with alpha last, three bytes with no
 * alpha, or one byte with a two-byte value-plus-alpha source.
 */
namespace SeldaZo
{
    /// <summary>
    /// Every 8-bit product here is computed as (x * y + 0xff) &gt;&gt; 8, which keeps 0 at 0 and
    /// 255·255 at 255. For example, 200 with coverage 128 gives (25600 + 255) &gt;&gt; 8 = 100.
    /// </summary>
    internal class EditorSite : BookmarkHelper
    {
        public EditorSite()
        {
        }

        /// <summary>
        /// Source and destination are packed ints with alpha in the top byte and three channels
        /// below it. count is the number of pixels, and mask is indexed per pixel from maskOffset.
        /// Pixels with zero coverage or zero scaled alpha keep their destination value.
        /// </summary>
        internal override void AllocatePlugin(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        // The & 0xFF after each shift drops sign bits, because a pixel with alpha
                        // 128 or more is a negative int and >> on int is arithmetic.
                        h = (byte)((source[sourceOffset + o] >> 24) & 0xFF);
                        i = (byte)((source[sourceOffset + o] >> 16) & 0xFF);
                        j = (byte)((source[sourceOffset + o] >> 8) & 0xFF);
                        k = (byte)((source[sourceOffset + o] & 0xFF));
                        // Coverage 255 skips the scaling. Coverage 1..254 scales all four source
                        // bytes, alpha included, so an opaque source at coverage 128 ends with
                        // alpha (32640 + 255) >> 8 = 128.
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        // With zero alpha the pixel is left as it is. Running the combine anyway
                        // would still rewrite the destination channels as their premultiplied
                        // values.
                        if (h != 0)
                        {
                            // l, m and n are the source channels premultiplied by source alpha. e,
                            // f and g below are the destination channels premultiplied by
                            // destination alpha.
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            a = (byte)((destination[destinationOffset + o] >> 24) & 0xFF);
                            b = (byte)((destination[destinationOffset + o] >> 16) & 0xFF);
                            c = (byte)((destination[destinationOffset + o] >> 8) & 0xFF);
                            d = (byte)((destination[destinationOffset + o] & 0xFF));
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            // Each channel and the alpha combine as s + d − s·d. For example, l =
                            // 128 and e = 64 give 192 − ((8192 + 255) >> 8) = 192 − 32 = 160,
                            // never below the larger input. The channels are stored as these
                            // premultiplied results.
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            a = (byte)(h + a - ((h * a + 0xff) >> 8));
                            // Repacking gives a negative int when alpha is 128 or more, with the
                            // same bit pattern the unpacking reads back.
                            destination[destinationOffset + o] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as the overload above, with one packed color used for every pixel.
        /// </summary>
        internal override void AllocatePlugin(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        // The color is unpacked again for every pixel because coverage scaling
                        // overwrites h, i, j and k in place.
                        h = (byte)((color >> 24) & 0xFF);
                        i = (byte)((color >> 16) & 0xFF);
                        j = (byte)((color >> 8) & 0xFF);
                        k = (byte)((color & 0xFF));
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            a = (byte)((destination[destinationOffset + o] >> 24) & 0xFF);
                            b = (byte)((destination[destinationOffset + o] >> 16) & 0xFF);
                            c = (byte)((destination[destinationOffset + o] >> 8) & 0xFF);
                            d = (byte)((destination[destinationOffset + o] & 0xFF));
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            a = (byte)(h + a - ((h * a + 0xff) >> 8));
                            destination[destinationOffset + o] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form of the first overload. Each pixel is four bytes at 4·o past its offset,
        /// three channels then alpha, in both source and destination. sourceOffset and
        /// destinationOffset count bytes, while maskOffset counts pixels.
        /// </summary>
        internal override void AllocatePlugin(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        i = source[sourceOffset + 4 * o];
                        j = source[sourceOffset + 4 * o + 1];
                        k = source[sourceOffset + 4 * o + 2];
                        h = source[sourceOffset + 4 * o + 3];
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            b = destination[destinationOffset + 4 * o];
                            c = destination[destinationOffset + 4 * o + 1];
                            d = destination[destinationOffset + 4 * o + 2];
                            // Alpha is the fourth byte. It is read into a so the channel math
                            // stays identical to the packed form.
                            a = destination[destinationOffset + 4 * o + 3];
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            a = (byte)(h + a - ((h * a + 0xff) >> 8));
                            destination[destinationOffset + 4 * o] = b;
                            destination[destinationOffset + 4 * o + 1] = c;
                            destination[destinationOffset + 4 * o + 2] = d;
                            destination[destinationOffset + 4 * o + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed color into a four-byte-per-pixel destination. The color holds alpha in its top
        /// byte, while the destination holds alpha in its last byte.
        /// </summary>
        internal override void AllocatePlugin(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        // Reset from color on each pixel because coverage scaling overwrites these
                        // values.
                        h = (byte)((color >> 24) & 0xFF);
                        i = (byte)((color >> 16) & 0xFF);
                        j = (byte)((color >> 8) & 0xFF);
                        k = (byte)((color & 0xFF));
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            b = destination[destinationOffset + 4 * o];
                            c = destination[destinationOffset + 4 * o + 1];
                            d = destination[destinationOffset + 4 * o + 2];
                            a = destination[destinationOffset + 4 * o + 3];
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            a = (byte)(h + a - ((h * a + 0xff) >> 8));
                            destination[destinationOffset + 4 * o] = b;
                            destination[destinationOffset + 4 * o + 1] = c;
                            destination[destinationOffset + 4 * o + 2] = d;
                            destination[destinationOffset + 4 * o + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The source is four bytes per pixel, but the destination is three bytes per pixel with no
        /// alpha. The destination is therefore treated as opaque, and no alpha is written.
        /// </summary>
        internal override void DisposeMemory(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // With a fixed at 255, (b·255 + 255) >> 8 equals b for every byte b, so e, f and g are
            // just the destination channels. For example, b = 100 gives (25500 + 255) >> 8 = 100.
            byte a = 0xff;
            {
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        i = source[sourceOffset + 4 * o];
                        j = source[sourceOffset + 4 * o + 1];
                        k = source[sourceOffset + 4 * o + 2];
                        h = source[sourceOffset + 4 * o + 3];
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            // The destination index advances by 3·o while the source advances by
                            // 4·o, so the two runs move at different byte rates for the same pixel
                            // count.
                            b = destination[destinationOffset + 3 * o];
                            c = destination[destinationOffset + 3 * o + 1];
                            d = destination[destinationOffset + 3 * o + 2];
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            destination[destinationOffset + 3 * o] = b;
                            destination[destinationOffset + 3 * o + 1] = c;
                            destination[destinationOffset + 3 * o + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed color into the three-byte destination, combined as in the previous method with
        /// the destination taken as opaque.
        /// </summary>
        internal override void DisposeMemory(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a = 0xff;
            {
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;
                for (int o = 0; o < count; o++)
                {
                    if (mask[maskOffset + o] != 0)
                    {
                        // Reset from color on each pixel because coverage scaling overwrites h, i,
                        // j and k.
                        h = (byte)((color >> 24) & 0xFF);
                        i = (byte)((color >> 16) & 0xFF);
                        j = (byte)((color >> 8) & 0xFF);
                        k = (byte)((color & 0xFF));
                        if (mask[maskOffset + o] < 0xff)
                        {
                            i = (byte)((i * mask[maskOffset + o] + 0xff) >> 8);
                            j = (byte)((j * mask[maskOffset + o] + 0xff) >> 8);
                            k = (byte)((k * mask[maskOffset + o] + 0xff) >> 8);
                            h = (byte)((h * mask[maskOffset + o] + 0xff) >> 8);
                        }
                        if (h != 0)
                        {
                            l = (byte)((i * h + 0xff) >> 8);
                            m = (byte)((j * h + 0xff) >> 8);
                            n = (byte)((k * h + 0xff) >> 8);
                            b = destination[destinationOffset + 3 * o];
                            c = destination[destinationOffset + 3 * o + 1];
                            d = destination[destinationOffset + 3 * o + 2];
                            e = (byte)((b * a + 0xff) >> 8);
                            f = (byte)((c * a + 0xff) >> 8);
                            g = (byte)((d * a + 0xff) >> 8);
                            b = (byte)(l + e - ((l * e + 0xff) >> 8));
                            c = (byte)(m + f - ((m * f + 0xff) >> 8));
                            d = (byte)(n + g - ((n * g + 0xff) >> 8));
                            destination[destinationOffset + 3 * o] = b;
                            destination[destinationOffset + 3 * o + 1] = c;
                            destination[destinationOffset + 3 * o + 2] = d;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-channel form: the destination is one byte per pixel, and the source is two bytes per
        /// pixel, a value followed by its alpha. The value is premultiplied by its alpha and
        /// combined with the destination byte, taken as opaque, by s + d − s·d.
        /// </summary>
        internal override void RegisterTemplate(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            byte a = 0xff;
            {
                byte b;
                byte c;
                byte e;
                byte d;
                byte f;
                for (int g = 0; g < count; g++)
                {
                    if (mask[maskOffset + g] != 0)
                    {
                        e = source[sourceOffset + 2 * g];
                        d = source[sourceOffset + 2 * g + 1];
                        if (mask[maskOffset + g] < 0xff)
                        {
                            // Value and alpha are both scaled by coverage, as the four-channel
                            // forms do.
                            e = (byte)((e * mask[maskOffset + g] + 0xff) >> 8);
                            d = (byte)((d * mask[maskOffset + g] + 0xff) >> 8);
                        }
                        // Zero alpha after coverage scaling leaves the destination byte as it is.
                        if (d != 0)
                        {
                            f = (byte)((e * d + 0xff) >> 8);
                            b = destination[destinationOffset + g];
                            c = (byte)((b * a + 0xff) >> 8);
                            b = (byte)(f + c - ((f * c + 0xff) >> 8));
                            destination[destinationOffset + g] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packed color form of the one-channel blend. Bits 8..15 are the alpha and the low byte is
        /// the value; the upper two bytes are not read.
        /// </summary>
        internal override void RegisterTemplate(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a = 0xff;
            {
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                for (int g = 0; g < count; g++)
                {
                    if (mask[maskOffset + g] != 0)
                    {
                        // Reset from color on each pixel because coverage scaling overwrites d and
                        // e.
                        d = (byte)((color >> 8) & 0xFF);
                        e = (byte)((color & 0xFF));
                        if (mask[maskOffset + g] < 0xff)
                        {
                            e = (byte)((e * mask[maskOffset + g] + 0xff) >> 8);
                            d = (byte)((d * mask[maskOffset + g] + 0xff) >> 8);
                        }
                        if (d != 0)
                        {
                            // The value is premultiplied by alpha, then combined by the same s + d
                            // − s·d rule. c equals b because a is 255.
                            f = (byte)((e * d + 0xff) >> 8);
                            b = destination[destinationOffset + g];
                            c = (byte)((b * a + 0xff) >> 8);
                            b = (byte)(f + c - ((f * c + 0xff) >> 8));
                            destination[destinationOffset + g] = b;
                        }
                    }
                }
            }
        }
    }
}
