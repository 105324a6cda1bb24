using System;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Color.
    /// </summary>
    internal class ColorMath
    {
        /// <summary>
        /// Applies alpha.
        /// </summary>
        /// <returns>The alpha.</returns>
        /// <param name="color">Color.</param>
        internal static Int32 ApplyAlpha(Int32 color)
        {
            // Maps 0..255 onto 0..256 so that a later shift by 8 treats full alpha as exactly one:
            // 255 becomes 256 and 127 stays 127.
            return color + (color >> 7);
        }
        
        /// <summary>
        /// Multiply the specified a and b.
        /// </summary>
        /// <param name="a">The first value.</param>
        /// <param name="b">The second value.</param>
        internal static Int32 Multiply(Int32 a, Int32 b)
        {
            // Shifting by 8 divides by 256, so 255 * 255 gives 254, not 255; scale the alpha with
            // ApplyAlpha first to keep full values.
            return (a * b) >> 8;
        }

        /// <summary>
        /// Sums the products a * b and c * d.
        /// </summary>
        /// <returns>The sum.</returns>
        /// <param name="a">The first value.</param>
        /// <param name="b">The second value.</param>
        /// <param name="c">The third value.</param>
        /// <param name="d">The fourth value.</param>
        internal static Int32 MultiplyAdd(Int32 a, Int32 b, Int32 c, Int32 d)
        {
            return ((a * b) >> 8) + ((c * d) >> 8);
        }
            
        /// <summary>
        /// Adds the specified color1 and color2.
        /// </summary>
        /// <returns>The add.</returns>
        /// <param name="color1">Color1.</param>
        /// <param name="color2">Color2.</param>
        /// <param name="alpha1">Alpha1.</param>
        /// <param name="alpha2">Alpha2.</param>
        internal static Int32 Add(Int32 color1, Int32 color2, Int32 alpha1, Int32 alpha2)
        {
            // The cast to Byte keeps only the low 8 bits, so a channel sum above 255 wraps instead
            // of clamping, for example 200 + 100 becomes 44.
            Byte a = (Byte)(((((color1 >> 24) & 0xff) * alpha1) >> 8) + ((((color2 >> 24) & 0xff) * alpha2) >> 8));
            Byte r = (Byte)(((((color1 >> 16) & 0xff) * alpha1) >> 8) + ((((color2 >> 16) & 0xff) * alpha2) >> 8));
            Byte g = (Byte)(((((color1 >> 8) & 0xff) * alpha1) >> 8) + ((((color2 >> 8) & 0xff) * alpha2) >> 8));
            Byte b = (Byte)((((color1 & 0xff) * alpha1) >> 8) + (((color2 & 0xff) * alpha2) >> 8));
            // With alpha at 0x80 or more, a << 24 sets the sign bit, so the packed result is
            // negative.
            return (a << 24) + (r << 16) + (g << 8) + b;
        }
            
        /// <summary>
        /// Combines the specified color1 and color2 weighted by alpha1 and alpha2.
        /// </summary>
        /// <param name="color1">Color1.</param>
        /// <param name="color2">Color2.</param>
        /// <param name="alpha1">Alpha1.</param>
        /// <param name="alpha2">Alpha2.</param>
        internal static Int32 Combine(Int32 color1, Int32 color2, Int32 alpha1, Int32 alpha2)
        {
            Byte a = (Byte)(((((color1 >> 24) & 0xff) * alpha1) >> 8) + ((((color2 >> 24) & 0xff) * alpha2) >> 8));
            Byte r = (Byte)(((((color1 >> 16) & 0xff) * alpha1) >> 8) + ((((color2 >> 16) & 0xff) * alpha2) >> 8));
            Byte g = (Byte)(((((color1 >> 8) & 0xff) * alpha1) >> 8) + ((((color2 >> 8) & 0xff) * alpha2) >> 8));
            Byte b = (Byte)((((color1 & 0xff) * alpha1) >> 8) + (((color2 & 0xff) * alpha2) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }
            
        /// <summary>
        /// Interpolate the specified fg, bg and a.
        /// </summary>
        /// <param name="fg">Fg.</param>
        /// <param name="bg">Background.</param>
        /// <param name="a">The alpha component.</param>
        internal static Int32 Interpolate(Int32 fg, Int32 bg, Int32 a)
        {
            // The result is bg when a is 0 and fg when a is 256; fg - bg may be negative, and the
            // shift rounds toward minus infinity.
            return (((fg - bg) * a) + (bg << 8)) >> 8;
        }
            
        /// <summary>
        /// Multiplies a and b and divides the result by 255.
        /// </summary>
        /// <param name="a">The first value.</param>
        /// <param name="b">The second value.</param>
        internal static Int32 MultiplyDiv255(Int32 a, Int32 b)
        {
            // Adding 0x80 and then adding t >> 8 before the final shift gives a rounded division
            // by 255, for example 255 * 255 gives 255 and 128 * 255 gives 128.
            Int32 t = a * b + 0x80;

            return (((t >> 8) + t) >> 8);
        }

        /// <summary>
        /// Screen blend of the specified alpha and beta.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        /// <param name="beta">Beta.</param>
        internal static Int32 Screen(Int32 alpha, Int32 beta)
        {
            // The result stays within 0..255 when both inputs do, and it is never darker than
            // either input.
            return alpha + beta - MultiplyDiv255(alpha, beta);
        }

        /// <summary>
        /// Hard light blend of the specified a and b.
        /// </summary>
        /// <param name="a">The backdrop value.</param>
        /// <param name="b">The source value.</param>
        internal static Int32 HardLight(Int32 a, Int32 b)
        {
            // With b up to 0x7f, ca stays below 255 and multiplies; above that, ca runs from 256
            // to 510, so Screen receives ca - 255, which stays within a byte.
            Int32 ca = b + b;

            if (b <= 0x7f)
            {
                return MultiplyDiv255(a, ca);
            }
            else
            {
                return Screen(a, ca - 255);
            }
        }

        /// <summary>
        /// Color dodge blend of the specified a and b.
        /// </summary>
        /// <returns>The blended value.</returns>
        /// <param name="a">The backdrop value.</param>
        /// <param name="b">The source value.</param>
        internal static Int32 ColorDodge(Int32 a, Int32 b)
        {
            // After inversion, a >= b means the backdrop reaches or passes 255 - source, so the
            // result saturates at 255; this check also keeps b << 1 from being zero.
            b = 255 - b;

            if (a == 0) return 0;
            else if (a >= b) return 255;
            else return ((510 * a + b) / (b << 1));
        }

        /// <summary>
        /// Color burn blend of the specified a and b.
        /// </summary>
        /// <returns>The blended value.</returns>
        /// <param name="a">The backdrop value.</param>
        /// <param name="b">The source value.</param>
        internal static Int32 ColorBurn(Int32 a, Int32 b)
        {
            a = 255 - a;

            // Here a is the inverted backdrop; zero means a white backdrop, which stays 255.
            if (a == 0) return 255;
            else if (a >= b) return 0;
            else return (255 - (510 * a + b) / (b << 1));
        }
            
        /// <summary>
        /// Soft light blend of the specified a and b.
        /// </summary>
        /// <param name="a">The backdrop value.</param>
        /// <param name="b">The source value.</param>
        internal static Int32 SoftLight(Int32 a, Int32 b)
        {
            if (b < 0x80)
            {
                // For b below 0x80 this darkens: a - a(1 - 2b)(1 - a), all scaled to 255.
                return a - MultiplyDiv255(MultiplyDiv255(255 - (b << 1), a), 255 - a);
            }
            else
            {
                Int32 ca;

                // Below 0x40 an integer polynomial stands in for the square-root branch; at or
                // above it, ca is sqrt(255 * a), for example a = 64 gives 127.
                if (a < 0x40)
                {
                    ca = MultiplyDiv255(MultiplyDiv255((a << 4) - 12 * 255, a) + 4 * 255, a);
                }
                else
                {
                    ca = (Int32)Math.Sqrt(255.0 * a);
                }
                // (b << 1) - 255 runs from 1 to 255 here, pulling a toward ca.
                return a + MultiplyDiv255((b << 1) - 255, ca - a);
            }
        }

        /// <summary>
        /// Color blend: hue and saturation of the second color, luminosity of the first.
        /// </summary>
        /// <param name="r1">The red component of the first color.</param>
        /// <param name="g1">The green component of the first color.</param>
        /// <param name="b1">The blue component of the first color.</param>
        /// <param name="r2">The red component of the second color.</param>
        /// <param name="g2">The green component of the second color.</param>
        /// <param name="b2">The blue component of the second color.</param>
        /// <param name="r">The resulting red component.</param>
        /// <param name="g">The resulting green component.</param>
        /// <param name="b">The resulting blue component.</param>
        internal static void BlendColor(Int32 r1, Int32 g1, Int32 b1, Int32 r2, Int32 g2, Int32 b2, out Int32 r, out Int32 g, out Int32 b)
        {
            // The luminosity of the first color is applied to the second color, so hue and
            // saturation come from the second.
            SetLuminosity(r2, g2, b2, r1, g1, b1, out r, out g, out b);
        }

        /// <summary>
        /// Hue blend: hue of the second color, saturation and luminosity of the first.
        /// </summary>
        /// <param name="r1">The red component of the first color.</param>
        /// <param name="g1">The green component of the first color.</param>
        /// <param name="b1">The blue component of the first color.</param>
        /// <param name="r2">The red component of the second color.</param>
        /// <param name="g2">The green component of the second color.</param>
        /// <param name="b2">The blue component of the second color.</param>
        /// <param name="r">The resulting red component.</param>
        /// <param name="g">The resulting green component.</param>
        /// <param name="b">The resulting blue component.</param>
        internal static void BlendHue(Int32 r1, Int32 g1, Int32 b1, Int32 r2, Int32 g2, Int32 b2, out Int32 r, out Int32 g, out Int32 b)
        {
            Int32 h, s, t;

            // This order matters: the luminosity of the first color is set first, then its
            // saturation is applied to that result.
            SetLuminosity(r2, g2, b2, r1, g1, b1, out h, out s, out t);
            SetSaturation(h, s, t, r1, g1, b1, out r, out g, out b);
        }

        /// <summary>
        /// Gives the color the luminosity of a second color, clipping the result.
        /// </summary>
        /// <param name="r">The red component.</param>
        /// <param name="g">The green component.</param>
        /// <param name="b">The blue component.</param>
        /// <param name="lr">The red component of the luminosity color.</param>
        /// <param name="lg">The green component of the luminosity color.</param>
        /// <param name="lb">The blue component of the luminosity color.</param>
        /// <param name="outR">The resulting red component.</param>
        /// <param name="outG">The resulting green component.</param>
        /// <param name="outB">The resulting blue component.</param>
        internal static void SetLuminosity(Int32 r, Int32 g, Int32 b, Int32 lr, Int32 lg, Int32 lb, out Int32 outR, out Int32 outG, out Int32 outB)
        {
            // Luma weights 77, 151 and 28 sum to 256; v is the rounded luma difference, so a grey
            // 100 shifted to luma 150 gives v = 50.
            Int32 v = ((lr - r) * 77 + (lg - g) * 151 + (lb - b) * 28 + 128) >> 8;
            Int32 n = r + v, t = g + v, e = b + v;

            // Bit 256 is set for any channel at 256 to 511 and for any small negative value, which
            // flags a channel that left 0..255.
            if (((n | t | e) & 256) != 0)
            {
                Int32 d = (lr * 77 + lg * 151 + lb * 28 + 128) >> 8, s;

                if (v > 0)
                {
                    Int32 y = Math.Max(n, Math.Max(t, e));

                    // The scale s is in 16.16 fixed point, chosen so the largest channel lands on
                    // 255 while d is kept; y > d holds because that channel overflowed.
                    s = ((255 - d) << 16) / (y - d);
                }
                else
                {
                    Int32 y = Math.Min(n, Math.Min(t, e));

                    s = (d << 16) / (d - y);
                }
                // Adding 32768 before the shift rounds the 16.16 product to the nearest integer.
                n = d + (((n - d) * s + 32768) >> 16);
                t = d + (((t - d) * s + 32768) >> 16);
                e = d + (((e - d) * s + 32768) >> 16);
            }
            outR = n;
            outG = t;
            outB = e;
        }
            
        /// <summary>
        /// Gives the color the saturation of a second color, keeping its luminosity.
        /// </summary>
        /// <param name="r">The red component.</param>
        /// <param name="g">The green component.</param>
        /// <param name="b">The blue component.</param>
        /// <param name="sr">The red component of the saturation color.</param>
        /// <param name="sg">The green component of the saturation color.</param>
        /// <param name="sb">The blue component of the saturation color.</param>
        /// <param name="outR">The resulting red component.</param>
        /// <param name="outG">The resulting green component.</param>
        /// <param name="outB">The resulting blue component.</param>
        internal static void SetSaturation(Int32 r, Int32 g, Int32 b, Int32 sr, Int32 sg, Int32 sb, out Int32 outR, out Int32 outG, out Int32 outB)
        {
            Int32 n = Math.Min(r, Math.Min(g, b));
            Int32 c = Math.Max(r, Math.Max(g, b));

            // For a grey input, saturation cannot be rescaled, which also avoids dividing by zero
            // when c equals n.
            if (n == c)
            {
                outR = g;
                outG = g;
                outB = g;
                return;
            }
            // The result has a 16.16 ratio of the saturation color's range to this color's range,
            // for example a range of 100 against 50 gives 0x20000.
            Int32 m = Math.Min(sr, Math.Min(sg, sb)), s = ((Math.Max(sr, Math.Max(sg, sb)) - m) << 16) / (c - n);
            Int32 d = (r * 77 + g * 151 + b * 28 + 128) >> 8;
            Int32 t = d + (((r - d) * s + 32768) >> 16);
            Int32 e = d + (((g - d) * s + 32768) >> 16);
            Int32 v = d + (((b - d) * s + 32768) >> 16);

            if (((t | e | v) & 256) != 0)
            {
                Int32 m0, m1, f;

                // m0 limits the scale so the lowest channel is not pushed below 0, and m1 limits
                // it so the highest channel is not pushed above 255; the smaller of the two wins.
                f = Math.Min(t, Math.Min(e, v));

                if (f < 0)
                {
                    m0 = (d << 16) / (d - f);
                }
                else
                {
                    m0 = 0x10000;
                }
                Int32 phi = Math.Max(t, Math.Max(e, v));

                if (phi > 255)
                {
                    m1 = ((255 - d) << 16) / (phi - d);
                }
                else
                {
                    m1 = 0x10000;
                }
                s = Math.Min(m0, m1);
                t = d + (((t - d) * s + 32768) >> 16);
                e = d + (((e - d) * s + 32768) >> 16);
                v = d + (((v - d) * s + 32768) >> 16);
            }
            outR = t;
            outG = e;
            outB = v;
        }
    }
}
