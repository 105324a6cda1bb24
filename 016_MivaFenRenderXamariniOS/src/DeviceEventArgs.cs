/*
 * Provides stateless integer colour arithmetic on 8-bit channels, using a shift by 8 as division
 * by 256 and the weights 77, 151 and 28 (summing to 256) for luminance. Simple helpers scale or
 * mix single values or whole packed ARGB ints. The ToyUnfixCopySh family and inverse_div_table2
 * combine two channels through piecewise formulas built on inverse_div_table, a rounded
 * multiply-then-divide-by-255. Closure moves one colour onto another's luminance, ToyPresentTest5
 * rescales a colour's spread to match another's, and ToyPresentTest2 chains the two.
 */
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceEventArgs
    {
        #region Constructors

        public DeviceEventArgs()
        {
        }

        #endregion

        #region Internal *static* methods

        /// <summary>
        /// Stretches 0..255 to 0..256 so that 255 becomes a full factor of 256: 255 gives 255 + 1 =
        /// 256 and 128 gives 129, while 0..127 are unchanged. With a factor of 256, the shift-by-8
        /// helpers return the other value exactly.
        /// </summary>
        internal static int ToyConnect(int x)
        {
            return x + (x >> 7);
        }

        internal static int ToyTerminal(int base10, int base256)
        {
            // Scales a value by a factor in 256ths, truncating: (200 * 128) >> 8 = 100.
            return (base10 * base256) >> 8;
        }

        internal static int ToyComponentMix(int base10, int facc, int base256, int faca)
        {
            // Each product is shifted separately, so the result can be up to 1 below the exact
            // weighted sum: (100 * 192 >> 8) + (200 * 64 >> 8) = 75 + 50 = 125.
            return ((base10 * facc) >> 8) + ((base256 * faca) >> 8);
        }

        internal static int ToyBubble(int base10, int facc, int base256, int faca)
        {
            // Each byte of the two packed ARGB ints gets the same weighted sum as ToyComponentMix.
            // The byte casts keep only the low 8 bits, so a channel stays in range only when facc
            // + faca is at most 256.
            byte alpha = (byte)(((((base10 >> 24) & 0xFF) * facc) >> 8) + (((((base256 >> 24) & 0xFF) * faca) >> 8)));

            byte red = (byte)(((((base10 >> 16) & 0xFF) * facc) >> 8) + ((((base256 >> 16) & 0xFF) * faca) >> 8));

            byte green = (byte)(((((base10 >> 8) & 0xFF) * facc) >> 8) + ((((base256 >> 8) & 0xFF) * faca) >> 8));

            byte blue = (byte)((((base10 & 0xFF) * facc) >> 8) + (((base256 & 0xFF) * faca) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Same per-channel arithmetic as ToyBubble.
        /// </summary>
        internal static int ToyNote(int base10, int facc, int base256, int faca)
        {
            byte alpha = (byte)(((((base10 >> 24) & 0xFF) * facc) >> 8) + (((((base256 >> 24) & 0xFF) * faca) >> 8)));

            byte red = (byte)(((((base10 >> 16) & 0xFF) * facc) >> 8) + ((((base256 >> 16) & 0xFF) * faca) >> 8));

            byte green = (byte)(((((base10 >> 8) & 0xFF) * facc) >> 8) + ((((base256 >> 8) & 0xFF) * faca) >> 8));

            byte blue = (byte)((((base10 & 0xFF) * facc) >> 8) + (((base256 & 0xFF) * faca) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int ToyUnfixCopy(int base10, int facc, int base256)
        {
            // Linear interpolation from base256 toward base10 by facc/256: for 200, 128, 100 it
            // gives (100 * 128 + 25600) >> 8 = 150.
            return ((((((base10 - base256) * facc) + (base256 << 8)) >> 8)));
        }

        internal static int ToyUnfixCopySh(int x, int s)
        {
            // Computes x + s - x*s/255, so s = 0 leaves x unchanged and s = 255 gives 255: x = s =
            // 128 gives 256 - 64 = 192.
            return x + s - inverse_div_table(x, s);
        }

        internal static int ToyUnfixCopySh2(int x, int s)
        {
            // For s up to 127, x is multiplied by 2s/255. Above 127 the result is ToyUnfixCopySh
            // with 2s - 255; for example s = 200 uses 145.
            int s2 = s << 1;

            if (s <= 127)
            {
                return inverse_div_table(x, s2);
            }

            return ToyUnfixCopySh(x, s2 - 255);
        }

        internal static int ToyUnfixCopySh3(int x, int s)
        {
            // Once s becomes 255 - s, the result is round(255x / s) clamped to 255. Input s = 55
            // makes s = 200, and x = 100 then gives 51200 / 400 = 128. An s of 0 never reaches the
            // division, because x is then either 0 or at least s.
            s = 255 - s;

            if (x == 0)
            {
                return 0;
            }

            if (x >= s)
            {
                return 255;
            }

            return ((510 * x + s)) / (s << 1);
        }

        internal static int ToyUnfixCopySh4(int x, int s)
        {
            // Mirrors ToyUnfixCopySh3 on the inverted x, giving 255 - round(255 * (255 - x) / s).
            // An inverted x of 0 gives 255, and any inverted x of at least s gives 0, which also
            // keeps s = 0 out of the division.
            x = 255 - x;

            if (x == 0)
            {
                return 255;
            }

            if (x >= s)
            {
                return 0;
            }

            return 255 - ((510 * x + s)) / (s << 1);
        }

        internal static int inverse_div_table(int x, int N)
        {
            // Addition binds tighter than >>, so this is (t + (t >> 8)) >> 8 with t = x * N + 128,
            // which rounds x * N / 255. For example 255, 255 gives (65153 + 254) >> 8 = 255, and
            // 128, 128 gives 64.
            return (x * N + 128) + (((x * N + 128)) >> 8) >> 8;
        }

        internal static int inverse_div_table2(int x, int s)
        {
            // Below 128, x is lowered by (255 - 2s) * x * (255 - x), divided by 255 twice. For s =
            // 0 and x = 128 the term is 128 * 127 / 255 = 64, giving 64.
            if (s < 128)
            {
                return x - inverse_div_table(inverse_div_table(255 - (s << 1), x), 255 - x);
            }

            int d;

            // From 128 up, x moves toward d by (2s - 255)/255. Below 64, d is a polynomial in x
            // built from nested inverse_div_table calls; otherwise d is the truncated square root
            // of 255x, so x = 100 gives d = 159.
            if (x < 64)
            {
                d = inverse_div_table(inverse_div_table((x << 4) - 12 * 255, x) + 4 * 255, x);
            }
            else
            {
                d = (int)Math.Sqrt(255d * x);
            }

            return x + inverse_div_table((s << 1) - 255, d - x);
        }

        internal static void ToyPresentTest(int b, int g, int r, int s, int N, int S, out int pb, out int pg, out int pr)
        {
            // The arguments are reordered: s, N and S form the colour passed to Closure, while b,
            // g and r, in that order, supply the luminance it takes on.
            Closure(s, N, S, b, g, r, out pb, out pg, out pr);
        }

        internal static void ToyPresentTest2(int b, int g, int r, int s, int N, int S, out int pb, out int pg, out int pr)
        {
            int lb, lg, lr;
            Closure(s, N, S, b, g, r, out lb, out lg, out lr);

            // The luminance-adjusted colour is then respread, using the original b, g and r as the
            // saturation source.
            ToyPresentTest5(lb, lg, lr, b, g, r, out pb, out pg, out pr);
        }

        #endregion

        #region Internal *static* helper methods

        internal static void Closure(int r, int g, int b, int lumR, int lumG, int lumB, out int res_r, out int res_g, out int res_b)
        {
            // l is the rounded luminance of the lum colour minus that of the input, so adding it
            // to each channel shifts the input onto the target luminance.
            int l = ((lumR - r) * 77 + (lumG - g) * 151 + (lumB - b) * 28 + 128) >> 8;

            int l_prim = r + l;
            int l_prim1 = g + l;
            int l_prim2 = b + l;

            // For inputs in 0..255, each shifted channel lies in -255..510, where bit 8 is set
            // exactly when the value is below 0 or above 255.
            int cflag = (l_prim | l_prim1 | l_prim2) & 0x100;
            if (cflag != 0)
            {
                // Out-of-range channels are pulled toward the target luminance ls by a 16.16
                // factor chosen so that the largest channel reaches 255 (l positive) or the
                // smallest reaches 0; the divisor is positive in both cases. Example: (200, 100,
                // 50) onto white gives l = 130, channels 330, 230, 180, ls = 255 and a factor of
                // 0, so all three become 255.
                int ls = (lumR * 77 + lumG * 151 + lumB * 28 + 128) >> 8;

                int num;

                if (l > 0)
                {
                    int max = Math.Max(l_prim, Math.Max(l_prim1, l_prim2));

                    num = ((255 - ls) << 16) / (max - ls);
                }
                else
                {
                    int min = Math.Min(l_prim, Math.Min(l_prim1, l_prim2));
                    num = (ls << 16) / (ls - min);
                }

                l_prim = ls + (((l_prim - ls) * num + (1 << 15)) >> 16);
                l_prim1 = ls + (((l_prim1 - ls) * num + (1 << 15)) >> 16);
                l_prim2 = ls + (((l_prim2 - ls) * num + (1 << 15)) >> 16);
            }

            res_r = l_prim;
            res_g = l_prim1;
            res_b = l_prim2;
        }

        internal static void ToyPresentTest5(int r, int g, int b, int satR, int satG, int satB, out int res_r, out int res_g, out int res_b)
        {
            int l_min = Math.Min(r, Math.Min(g, b));
            int l_max = Math.Max(r, Math.Max(g, b));

            // if all components are equal there is no saturation to scale
            if (l_min == l_max)
            {
                res_r = g;
                res_g = g;
                res_b = g;

                return;
            }

            int min = Math.Min(satR, Math.Min(satG, satB));
            int max = Math.Max(satR, Math.Max(satG, satB));

            // The saturation source's channel range divided by this colour's range, as a 16.16
            // value; the equal-range return above keeps the divisor non-zero.
            int num = ((max - min) << 16) / (l_max - l_min);

            // ls is this colour's own luminance, so the channels are respread around it rather
            // than around their minimum.
            int ls = 77 * r;
            ls += 151 * g;
            ls += 28 * b;
            ls += 128;
            ls = ls >> 8;

            // scale the distance from the ls term
            var l_prim = ls + ((((r - ls) * num) + (1 << 15)) >> 16);
            var l_prim1 = ls + ((((g - ls) * num) + (1 << 15)) >> 16);
            var l_prim2 = ls + ((((b - ls) * num) + (1 << 15)) >> 16);

            // then check for min/max thresholds
            int cflag = (l_prim | l_prim1 | l_prim2) & 0x100;

            if (cflag != 0)
            {
                int l_num;
                int max_num;
                int l_min_2 = Math.Min(l_prim, Math.Min(l_prim1, l_prim2));
                int l_max_2 = Math.Max(l_prim, Math.Max(l_prim1, l_prim2));

                // One 16.16 factor brings the lowest channel back to 0, the other brings the
                // highest down to 255, and the smaller one is applied so both ends fit. An end
                // already in range contributes 1.0 (1 << 16).
                if (l_min_2 < 0)
                {
                    l_num = (ls << 16) / (ls - l_min_2);
                }
                else
                {
                    l_num = 1 << 16;
                }

                if (255 < l_max_2)
                {
                    max_num = ((255 - ls) << 16) / (l_max_2 - ls);
                }
                else
                {
                    max_num = 1 << 16;
                }

                num = Math.Min(l_num, max_num);

                l_prim = ls + ((((l_prim - ls) * num) + (1 << 15)) >> 16);
                l_prim1 = ls + ((((l_prim1 - ls) * num) + (1 << 15)) >> 16);
                l_prim2 = ls + ((((l_prim2 - ls) * num) + (1 << 15)) >> 16);
            }

            res_r = l_prim;
            res_g = l_prim1;
            res_b = l_prim2;
        }
        #endregion
    }
}
