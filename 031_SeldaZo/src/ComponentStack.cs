/*
 * Blends either source pixels or one solid color into a destination buffer with a soft-light
 * formula, weighting each pixel by an 8-bit mask. The four InsertAssistant overloads cover packed
 * 32-bit int pixels and 4-byte-per-pixel byte buffers, each taking either a per-pixel source or a
 * single packed color. EnableControl writes into a 3-byte-per-pixel destination that has no alpha.
 * Every method walks count pixels from the given offsets, skips any pixel whose mask byte or
 * mask-weighted source alpha is zero, and rewrites the rest in place. Channels become 0..1
 * doubles, are blended one at a time and rounded back to bytes, and a stored alpha is merged with
 * an integer union.
 */
using System;

namespace SeldaZo
{
    /// <summary>
    /// Has no fields, so every override works only on the arrays passed to it.
    /// </summary>
    class ComponentStack : TemplateInvoker
    {
        /// <summary>
        /// Nothing to initialise, since the class holds no state.
        /// </summary>
        public ComponentStack()
        {
        }

        /// <summary>
        /// Per-pixel blend of packed int source pixels into packed int destination pixels. Both
        /// arrays keep alpha in bits 24-31 and the color channels in bits 16-23, 8-15 and 0-7. The
        /// mask holds one coverage byte per pixel, so destination, source and mask each need count
        /// entries past their offsets.
        /// </summary>
        override internal void InsertAssistant(int[] destination, int destinationOffset, int count, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                // a-d hold destination alpha and channels after unpacking, e-g hold source alpha
                // and the two lower source channels, and j below holds the top source channel.
                byte a, b, c, d, e, f, g;
                int i = 0;
                // A count of zero or less skips the loop and leaves the destination unchanged.
                for (; i < count; i++)
                {
                    // A zero mask byte leaves this destination pixel exactly as it was.
                    if (mask[maskOffset + i] > 0)
                    {
                        // The & 255 keeps each value in byte range for the cast, because >> on a
                        // negative int (alpha 128 or more) sign-extends into the upper bits.
                        e = (byte)((source[sourceOffset + i] >> 24) & 255);
                        byte j = (byte)((source[sourceOffset + i] >> 16) & 255);
                        f = (byte)((source[sourceOffset + i] >> 8) & 255);
                        g = (byte)((source[sourceOffset + i] >> 0) & 255);

                        double k, l, m, n;

                        // Each term is channel/255 times mask/255, folded into a single divide by
                        // 65025 (255·255). For example, channel 200 with mask 128 gives
                        // 25600/65025 ≈ 0.394. k, l and m are the mask-weighted source channels
                        // and n is the mask-weighted source alpha used in the blend.
                        k = (j * mask[maskOffset + i]) / 65025.0;
                        l = (f * mask[maskOffset + i]) / 65025.0;
                        m = (g * mask[maskOffset + i]) / 65025.0;
                        n = (e * mask[maskOffset + i]) / 65025.0;

                        // A source that is fully transparent after masking would change nothing,
                        // so the pixel is skipped.
                        if (n > 0)
                        {
                            a = (byte)((destination[destinationOffset + i] >> 24) & 255);
                            b = (byte)((destination[destinationOffset + i] >> 16) & 255);
                            c = (byte)((destination[destinationOffset + i] >> 8) & 255);
                            d = (byte)((destination[destinationOffset + i] >> 0) & 255);

                            double r, s, t, u;

                            // Destination channels go to 0..1 unchanged, and the formulas divide
                            // them by the destination alpha u, so r/u serves as the destination
                            // color with its alpha scaling removed.
                            r = b / 255.0;
                            s = c / 255.0;
                            t = d / 255.0;

                            int alpha;

                            // A zero destination alpha is raised to 1 so that the divisions by u
                            // below never divide by zero. u then becomes 1/255 ≈ 0.0039 instead of
                            // 0.
                            if (a == 0)
                            {
                                alpha = 1;
                            }
                            else
                            {
                                alpha = a;
                            }

                            u = alpha / 255.0;

                            // Scales the stored source alpha by the mask with integer rounding,
                            // and leaves it exact at mask 255. For example, e = 255 with mask =
                            // 128 gives (32640 + 255) >> 8 = 128. n was already computed, so the
                            // double blend is unaffected, and e is reloaded from source on the
                            // next pixel.
                            if (mask[maskOffset + i] < 255)
                            {
                                e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
                            }

                            // Case for a dark source channel, where 2k is below the source alpha
                            // n. Here (2k - n) is negative, so the term (1 - r/u)·(2k - n) pulls
                            // the destination down. The last two terms add the source where the
                            // destination is uncovered and keep the destination where the source
                            // is uncovered.
                            if ((2 * k) < n)
                            {
                                r = (r * (n + (1.0 - r / u) * (2 * k - n))) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else if ((8 * r) <= u)
                            {
                                // Case for a light source over a dark destination, where 8r is at
                                // most u (unscaled color up to 1/8). The cubic factor (3 - 8r/u)
                                // shapes the lift, so r/u = 0.1 gives 3 - 0.8 = 2.2.
                                r = r * (n + (1.0 - r / u) * (2 * k - n) * (3 - 8 * r / u)) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else
                            {
                                // Case for a light source over a lighter destination, where the
                                // lift uses the square root of the unscaled destination color. For
                                // example, r/u = 0.25 gives a root of 0.5, so the middle term
                                // becomes (0.5u - r)·(2k - n).
                                r = r * n + (Math.Sqrt(r / u) * u - r) * (2 * k - n) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }

                            // The same three-way choice repeats for the second channel with l and
                            // s, and then for the third channel with m and t. Only the variables
                            // differ.
                            if ((2 * l) < n)
                            {
                                s = (s * (n + (1 - s / u) * (2 * l - n))) + (l * (1 - u)) + (s * (1 - n));
                            }
                            else if ((8 * s) <= u)
                            {
                                s = s * (n + (1.0 - s / u) * (2 * l - n) * (3 - 8 * s / u)) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }
                            else
                            {
                                s = s * n + (Math.Sqrt(s / u) * u - s) * (2 * l - n) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }

                            if ((2 * m) < n)
                            {
                                t = (t * (n + (1.0 - t / u) * (2 * m - n))) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else if ((8 * t) <= u)
                            {
                                t = t * (n + (1.0 - t / u) * (2 * m - n) * (3.0 - 8 * t / u)) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else
                            {
                                t = t * n + (Math.Sqrt(t / u) * u - t) * (2.0 * m - n) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }

                            // Converts back to bytes and rounds to nearest, because 0.5 is added
                            // before the cast truncates. For example, 0.5 gives 127.5 + 0.5 = 128.
                            b = (byte)(r * 255.0 + 0.5);
                            c = (byte)(s * 255.0 + 0.5);
                            d = (byte)(t * 255.0 + 0.5);

                            // Alpha union e + a - e·a/255 in integer form, with +255 before >> 8
                            // standing in for the divide. For example, e = 128 and a = 128 give
                            // 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            // Repacks the pixel in the same bit layout. For alpha 128 or more, a
                            // << 24 sets the sign bit, but the fields do not overlap, so the sum
                            // still gives the right bit pattern.
                            destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-color variant of the int overload. color uses the same packed layout and is
        /// unpacked once before the loop, and each masked destination pixel is blended with it.
        /// Only destination and mask are indexed per pixel.
        /// </summary>
        override internal void InsertAssistant(int[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d;
            byte e, f, g, h;

            e = (byte)((color >> 24) & 255);
            f = (byte)((color >> 16) & 255);
            g = (byte)((color >> 8) & 255);
            h = (byte)((color >> 0) & 255);

            for (int i = 0; i < count; i++)
            {
                // Zero coverage leaves the pixel untouched, as in the per-pixel overload.
                if (mask[maskOffset + i] > 0)
                {
                    double j, k, l, m;

                    // Same mask weighting as before: j, k and l are the color channels times the
                    // coverage, and m is the color alpha times the coverage, all in 0..1.
                    j = (f * mask[maskOffset + i]) / 65025.0;
                    k = (g * mask[maskOffset + i]) / 65025.0;
                    l = (h * mask[maskOffset + i]) / 65025.0;
                    m = (e * mask[maskOffset + i]) / 65025.0;

                    // A color with zero alpha never changes any pixel, because m stays 0 for every
                    // mask value.
                    if (m > 0)
                    {
                        a = (byte)((destination[destinationOffset + i] >> 24) & 255);
                        b = (byte)((destination[destinationOffset + i] >> 16) & 255);
                        c = (byte)((destination[destinationOffset + i] >> 8) & 255);
                        d = (byte)((destination[destinationOffset + i] >> 0) & 255);

                        double o, p, q, r;

                        o = b / 255.0;
                        p = c / 255.0;
                        q = d / 255.0;

                        int alpha;

                        // Forcing alpha 1 here likewise keeps the divisions by r finite for a
                        // fully transparent destination.
                        if (a == 0)
                        {
                            alpha = 1;
                        }
                        else
                        {
                            alpha = a;
                        }

                        r = alpha / 255.0;

                        // The mask-scaled alpha goes into a copy because e is read again for every
                        // pixel. Scaling e itself would compound across the loop: with e = 255 and
                        // mask 128 on two pixels it would become 128 and then (16384 + 255) >> 8 =
                        // 64.
                        byte sourceAlpha = e;
                        if (mask[maskOffset + i] < 255)
                        {
                            sourceAlpha = (byte)((e * mask[maskOffset + i] + 255) >> 8);
                        }

                        // Same three soft-light cases as in the per-pixel overload. j, k and l are
                        // the weighted color channels, m is the weighted color alpha and r is the
                        // destination alpha.
                        if ((2 * j) < m)
                        {
                            o = (o * (m + (1 - o / r) * (2 * j - m))) + (j * (1 - r)) + (o * (1 - m));
                        }
                        else if ((8 * o) <= r)
                        {
                            o = o * (m + (1.0 - o / r) * (2 * j - m) * (3 - 8 * o / r)) + (j * (1.0 - r)) + (o * (1.0 - m));
                        }
                        else
                        {
                            o = o * m + (Math.Sqrt(o / r) * r - o) * (2 * j - m) + (j * (1.0 - r)) + (o * (1.0 - m));
                        }

                        if ((2 * k) < m)
                        {
                            p = (p * (m + (1 - p / r) * (2 * k - m))) + (k * (1 - r)) + (p * (1 - m));
                        }
                        else if ((8 * p) <= r)
                        {
                            p = p * (m + (1.0 - p / r) * (2 * k - m) * (3 - 8 * p / r)) + (k * (1.0 - r)) + (p * (1.0 - m));
                        }
                        else
                        {
                            p = p * m + (Math.Sqrt(p / r) * r - p) * (2 * k - m) + (k * (1.0 - r)) + (p * (1.0 - m));
                        }

                        if ((2 * l) < m)
                        {
                            q = (q * (m + (1.0 - q / r) * (2 * l - m))) + (l * (1.0 - r)) + (q * (1.0 - m));
                        }
                        else if ((8 * q) <= r)
                        {
                            q = q * (m + (1.0 - q / r) * (2 * l - m) * (3.0 - 8 * q / r)) + (l * (1.0 - r)) + (q * (1.0 - m));
                        }
                        else
                        {
                            q = q * m + (Math.Sqrt(q / r) * r - q) * (2 * l - m) + (l * (1.0 - r)) + (q * (1.0 - m));
                        }

                        // Rounded back to bytes the same way as before.
                        b = (byte)(o * 255.0 + 0.5);
                        c = (byte)(p * 255.0 + 0.5);
                        d = (byte)(q * 255.0 + 0.5);

                        // Same integer alpha union, using the per-pixel copy instead of e.
                        a = (byte)(sourceAlpha + a - ((sourceAlpha * a + 255) >> 8));

                        destination[destinationOffset + i] = (a << 24) + (b << 16) + (c << 8) + (d << 0);
                    }
                }
            }
        }
        /// <summary>
        /// Per-pixel blend over byte buffers with 4 bytes per pixel, where bytes 0-2 are the color
        /// channels and byte 3 is alpha. Pixel i starts at offset + 4·i in source and destination,
        /// but at maskOffset + i in the mask, so each array must reach that far.
        /// </summary>
        override internal void InsertAssistant(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g;
                int i = 0;
                for (; i < count; i++)
                {
                    if (mask[maskOffset + i] > 0)
                    {
                        // Byte 0 takes the role of the int overloads' bits 16-23 channel, and byte
                        // 3 is alpha, so the arithmetic matches those overloads channel for
                        // channel.
                        byte j = source[sourceOffset + 4 * i];
                        f = source[sourceOffset + 4 * i + 1];
                        g = source[sourceOffset + 4 * i + 2];
                        e = source[sourceOffset + 4 * i + 3];

                        double k, l, m, n;

                        k = (j * mask[maskOffset + i]) / 65025.0;
                        l = (f * mask[maskOffset + i]) / 65025.0;
                        m = (g * mask[maskOffset + i]) / 65025.0;
                        n = (e * mask[maskOffset + i]) / 65025.0;

                        if (n > 0)
                        {
                            // The destination is read with the same byte order as the source, with
                            // alpha taken from the fourth byte.
                            b = destination[destinationOffset + 4 * i];
                            c = destination[destinationOffset + 4 * i + 1];
                            d = destination[destinationOffset + 4 * i + 2];
                            a = destination[destinationOffset + 4 * i + 3];

                            double r, s, t, u;

                            r = b / 255.0;
                            s = c / 255.0;
                            t = d / 255.0;

                            int alpha;

                            // A zero destination alpha is again raised to 1 to keep the divisions
                            // by u finite.
                            if (a == 0)
                            {
                                alpha = 1;
                            }
                            else
                            {
                                alpha = a;
                            }

                            u = alpha / 255.0;

                            // Stored alpha is mask-scaled with the same rounding; e is reloaded
                            // from source on each pixel, so overwriting it is harmless here.
                            if (mask[maskOffset + i] < 255)
                            {
                                e = (byte)((e * mask[maskOffset + i] + 255) >> 8);
                            }

                            // Same three-case blend for each channel as in the int overloads.
                            if ((2 * k) < n)
                            {
                                r = (r * (n + (1.0 - r / u) * (2 * k - n))) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else if ((8 * r) <= u)
                            {
                                r = r * (n + (1.0 - r / u) * (2 * k - n) * (3 - 8 * r / u)) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else
                            {
                                r = r * n + (Math.Sqrt(r / u) * u - r) * (2 * k - n) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }

                            if ((2 * l) < n)
                            {
                                s = (s * (n + (1 - s / u) * (2 * l - n))) + (l * (1 - u)) + (s * (1 - n));
                            }
                            else if ((8 * s) <= u)
                            {
                                s = s * (n + (1.0 - s / u) * (2 * l - n) * (3 - 8 * s / u)) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }
                            else
                            {
                                s = s * n + (Math.Sqrt(s / u) * u - s) * (2 * l - n) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }

                            if ((2 * m) < n)
                            {
                                t = (t * (n + (1.0 - t / u) * (2 * m - n))) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else if ((8 * t) <= u)
                            {
                                t = t * (n + (1.0 - t / u) * (2 * m - n) * (3.0 - 8 * t / u)) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else
                            {
                                t = t * n + (Math.Sqrt(t / u) * u - t) * (2.0 * m - n) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }

                            // Rounding and the alpha union below follow the int overload exactly.
                            b = (byte)(r * 255.0 + 0.5);
                            c = (byte)(s * 255.0 + 0.5);
                            d = (byte)(t * 255.0 + 0.5);

                            a = (byte)(e + a - ((e * a + 255) >> 8));

                            // Written back byte by byte, in the same order the bytes were read.
                            destination[destinationOffset + 4 * i] = b;
                            destination[destinationOffset + 4 * i + 1] = c;
                            destination[destinationOffset + 4 * i + 2] = d;
                            destination[destinationOffset + 4 * i + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-color variant over 4-byte pixels. color keeps the packed int layout, so its bits
        /// 16-23 channel lands in byte 0 and its alpha lands in byte 3 of each destination pixel.
        /// </summary>
        override internal void InsertAssistant(byte[] destination, int destinationOffset, int count, int color, byte[] mask, int maskOffset)
        {
            byte a, b, c, d;
            byte e, f, g, h;

            e = (byte)((color >> 24) & 255);
            f = (byte)((color >> 16) & 255);
            g = (byte)((color >> 8) & 255);
            h = (byte)((color >> 0) & 255);

            for (int i = 0; i < count; i++)
            {
                if (mask[maskOffset + i] > 0)
                {
                    double j, k, l, m;

                    j = (f * mask[maskOffset + i]) / 65025.0;
                    k = (g * mask[maskOffset + i]) / 65025.0;
                    l = (h * mask[maskOffset + i]) / 65025.0;
                    m = (e * mask[maskOffset + i]) / 65025.0;

                    // Skipped for every pixel when the color alpha is zero.
                    if (m > 0)
                    {
                        b = destination[destinationOffset + 4 * i];
                        c = destination[destinationOffset + 4 * i + 1];
                        d = destination[destinationOffset + 4 * i + 2];
                        a = destination[destinationOffset + 4 * i + 3];

                        double n, o, p, q;

                        n = b / 255.0;
                        o = c / 255.0;
                        p = d / 255.0;

                        int alpha;

                        if (a == 0)
                        {
                            alpha = 1;
                        }
                        else
                        {
                            alpha = a;
                        }

                        q = alpha / 255.0;

                        // A copy again, so that the constant color alpha e is not compounded from
                        // pixel to pixel.
                        byte sourceAlpha = e;
                        if (mask[maskOffset + i] < 255)
                        {
                            sourceAlpha = (byte)((e * mask[maskOffset + i] + 255) >> 8);
                        }

                        // Same soft-light cases, with n, o and p as destination channels and q as
                        // destination alpha.
                        if ((2 * j) < m)
                        {
                            n = (n * (m + (1 - n / q) * (2 * j - m))) + (j * (1 - q)) + (n * (1 - m));
                        }
                        else if ((8 * n) <= q)
                        {
                            n = n * (m + (1.0 - n / q) * (2 * j - m) * (3 - 8 * n / q)) + (j * (1.0 - q)) + (n * (1.0 - m));
                        }
                        else
                        {
                            n = n * m + (Math.Sqrt(n / q) * q - n) * (2 * j - m) + (j * (1.0 - q)) + (n * (1.0 - m));
                        }

                        if ((2 * k) < m)
                        {
                            o = (o * (m + (1 - o / q) * (2 * k - m))) + (k * (1 - q)) + (o * (1 - m));
                        }
                        else if ((8 * o) <= q)
                        {
                            o = o * (m + (1.0 - o / q) * (2 * k - m) * (3 - 8 * o / q)) + (k * (1.0 - q)) + (o * (1.0 - m));
                        }
                        else
                        {
                            o = o * m + (Math.Sqrt(o / q) * q - o) * (2 * k - m) + (k * (1.0 - q)) + (o * (1.0 - m));
                        }

                        if ((2 * l) < m)
                        {
                            p = (p * (m + (1.0 - p / q) * (2 * l - m))) + (l * (1.0 - q)) + (p * (1.0 - m));
                        }
                        else if ((8 * p) <= q)
                        {
                            p = p * (m + (1.0 - p / q) * (2 * l - m) * (3.0 - 8 * p / q)) + (l * (1.0 - q)) + (p * (1.0 - m));
                        }
                        else
                        {
                            p = p * m + (Math.Sqrt(p / q) * q - p) * (2 * l - m) + (l * (1.0 - q)) + (p * (1.0 - m));
                        }

                        b = (byte)(n * 255.0 + 0.5);
                        c = (byte)(o * 255.0 + 0.5);
                        d = (byte)(p * 255.0 + 0.5);

                        // Integer alpha union of the mask-scaled color alpha and the destination
                        // alpha.
                        a = (byte)(sourceAlpha + a - ((sourceAlpha * a + 255) >> 8));

                        destination[destinationOffset + 4 * i] = b;
                        destination[destinationOffset + 4 * i + 1] = c;
                        destination[destinationOffset + 4 * i + 2] = d;
                        destination[destinationOffset + 4 * i + 3] = a;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 4-byte source pixels into a destination with 3 bytes per pixel and no alpha.
        /// Source pixel h starts at sourceOffset + 4·h, destination pixel h at destinationOffset +
        /// 3·h, and mask byte h at maskOffset + h. The destination is treated as fully opaque.
        /// </summary>
        override internal void EnableControl(byte[] destination, int destinationOffset, int count, byte[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            {
                byte a, b, c, d, e, f, g;
                int h = 0;
                for (; h < count; h++)
                {
                    if (mask[maskOffset + h] > 0)
                    {
                        e = source[sourceOffset + 4 * h + 3];
                        byte j = source[sourceOffset + 4 * h];
                        f = source[sourceOffset + 4 * h + 1];
                        g = source[sourceOffset + 4 * h + 2];

                        double k, l, m, n;

                        k = (j * mask[maskOffset + h]) / 65025.0;
                        l = (f * mask[maskOffset + h]) / 65025.0;
                        m = (g * mask[maskOffset + h]) / 65025.0;
                        n = (e * mask[maskOffset + h]) / 65025.0;

                        if (n > 0)
                        {
                            // Only three color bytes exist per destination pixel, so no alpha is
                            // read.
                            b = destination[destinationOffset + 3 * h];
                            c = destination[destinationOffset + 3 * h + 1];
                            d = destination[destinationOffset + 3 * h + 2];
                            // With no stored alpha the destination counts as opaque. u is
                            // therefore 1, the a == 0 branch below never applies, and the k·(1 -
                            // u) terms drop out.
                            a = 255;

                            double r, s, t, u;

                            r = b / 255.0;
                            s = c / 255.0;
                            t = d / 255.0;

                            int alpha;

                            if (a == 0)
                            {
                                alpha = 1;
                            }
                            else
                            {
                                alpha = a;
                            }

                            u = alpha / 255.0;

                            if (mask[maskOffset + h] < 255)
                            {
                                e = (byte)((e * mask[maskOffset + h] + 255) >> 8);
                            }

                            // With u = 1 this case reduces to r·(1 + (1 - r)·(2k - n)). For
                            // example, r = 0.5, k = 0.1 and n = 1 give 0.5·(1 + 0.5·(-0.8)) = 0.3.
                            if ((2 * k) < n)
                            {
                                r = (r * (n + (1.0 - r / u) * (2 * k - n))) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else if ((8 * r) <= u)
                            {
                                r = r * (n + (1.0 - r / u) * (2 * k - n) * (3 - 8 * r / u)) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }
                            else
                            {
                                r = r * n + (Math.Sqrt(r / u) * u - r) * (2 * k - n) + (k * (1.0 - u)) + (r * (1.0 - n));
                            }

                            if ((2 * l) < n)
                            {
                                s = (s * (n + (1 - s / u) * (2 * l - n))) + (l * (1 - u)) + (s * (1 - n));
                            }
                            else if ((8 * s) <= u)
                            {
                                s = s * (n + (1.0 - s / u) * (2 * l - n) * (3 - 8 * s / u)) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }
                            else
                            {
                                s = s * n + (Math.Sqrt(s / u) * u - s) * (2 * l - n) + (l * (1.0 - u)) + (s * (1.0 - n));
                            }

                            if ((2 * m) < n)
                            {
                                t = (t * (n + (1.0 - t / u) * (2 * m - n))) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else if ((8 * t) <= u)
                            {
                                t = t * (n + (1.0 - t / u) * (2 * m - n) * (3.0 - 8 * t / u)) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }
                            else
                            {
                                t = t * n + (Math.Sqrt(t / u) * u - t) * (2.0 * m - n) + (m * (1.0 - u)) + (t * (1.0 - n));
                            }

                            // Rounded to nearest as in the other overloads.
                            b = (byte)(r * 255.0 + 0.5);
                            c = (byte)(s * 255.0 + 0.5);
                            d = (byte)(t * 255.0 + 0.5);

                            // Only the three color bytes are written, since the destination stores
                            // no alpha to update.
                            destination[destinationOffset + 3 * h] = b;
                            destination[destinationOffset + 3 * h + 1] = c;
                            destination[destinationOffset + 3 * h + 2] = d;
                        }
                    }
                }
            }
        }
    }
}
