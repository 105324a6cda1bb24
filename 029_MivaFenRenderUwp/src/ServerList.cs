/*
 * Static integer helpers for 8-bit color arithmetic: scaling by 256 or 255, weighted sums of
 * packed ARGB pixels, and per-channel blend formulas. The last four methods work on RGB triples
 * through out parameters. FreeIcon moves one color to another's luminance, using weights 77, 151
 * and 28 out of 256. SearchActivator rescales one color's channel range to another's, and
 * LoadContext and CopyRegistry chain these two.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ServerList
    {
        public ServerList()
        {
        }

        /// <summary>
        /// Maps 0..255 onto 0..256, so a full 255 scales by exactly 256 in ViewQueue: 255 becomes
        /// 256, 127 stays 127, 128 becomes 129.
        /// </summary>
        internal static int OpenTeltanex(int c)
        {
            return c + (c >> 7);
        }

        internal static int ViewQueue(int p, int q)
        {
            // Computes p * q / 256, truncated; with q from OpenTeltanex, q = 256 returns p
            // unchanged.
            return (p * q) >> 8;
        }

        /// <summary>
        /// Each product is divided by 256 and truncated on its own, so together the two can lose
        /// just under 2.
        /// </summary>
        internal static int DeleteSelection(int p, int q, int r, int t)
        {
            return ((p * q) >> 8) + ((r * t) >> 8);
        }

        /// <summary>
        /// Applies the same weighted sum to each of the four bytes of p and r and repacks them in
        /// place; a channel sum above 255 wraps when cast to byte.
        /// </summary>
        internal static int SaveBuilder(int p, int q, int r, int t)
        {
            byte a = (byte)(((((p >> 24) & 255) * q) >> 8) + ((((r >> 24) & 255) * t) >> 8));
            byte b = (byte)(((((p >> 16) & 255) * q) >> 8) + ((((r >> 16) & 255) * t) >> 8));
            byte g = (byte)(((((p >> 8) & 255) * q) >> 8) + ((((r >> 8) & 255) * t) >> 8));
            byte tt = (byte)((((p & 255) * q) >> 8) + (((r & 255) * t) >> 8));
            return (a << 24) + (b << 16) + (g << 8) + tt;
        }

        /// <summary>
        /// Computes exactly what SaveBuilder computes; only the local names differ.
        /// </summary>
        internal static int ChangeMenuItem(int p, int q, int r, int t)
        {
            byte b = (byte)(((((p >> 24) & 255) * q) >> 8) + ((((r >> 24) & 255) * t) >> 8));
            byte g = (byte)(((((p >> 16) & 255) * q) >> 8) + ((((r >> 16) & 255) * t) >> 8));
            byte r1 = (byte)(((((p >> 8) & 255) * q) >> 8) + ((((r >> 8) & 255) * t) >> 8));
            byte b1 = (byte)((((p & 255) * q) >> 8) + (((r & 255) * t) >> 8));
            return (b << 24) + (g << 16) + (r1 << 8) + b1;
        }

        /// <summary>
        /// Moves from fa toward f by p / 256: f 200, fa 100 and p 128 give (12800 + 25600) &gt;&gt;
        /// 8 = 150.
        /// </summary>
        internal static int NavigateAction(int f, int fa, int p)
        {
            return (((f - fa) * p) + (fa << 8)) >> 8;
        }

        /// <summary>
        /// Rounded c * a / 255 without a division: 255 * 255 + 128 is 65153, and (65153 + 254)
        /// &gt;&gt; 8 = 255; 128 and 255 give 128.
        /// </summary>
        internal static int FormatSolution(int c, int a)
        {
            int temp = c * a + 0x80;
            return ((temp + (temp >> 8)) >> 8);
        }

        /// <summary>
        /// Screen: s + d - s * d / 255, so 128 and 128 give 256 - 64 = 192.
        /// </summary>
        internal static int ClearConfig(int s, int d)
        {
            return s + d - FormatSolution(s, d);
        }

        /// <summary>
        /// When da is below 128 this multiplies sc by 2 * da; from 128 up it screens sc with 2 *
        /// da - 255.
        /// </summary>
        internal static int SplitDeployment(int sc, int da)
        {
            int srcover = da << 1;
            if (da <= 127)
            {
                return FormatSolution(sc, srcover);
            }
            else
            {
                return ClearConfig(sc, srcover - 255);
            }
        }

        /// <summary>
        /// Color dodge with da inverted first: d 0 stays 0, d at or above 255 - da gives 255, and
        /// otherwise the result is 255 * d / (255 - da) rounded; d 50 with da 155 gives 25600 / 200
        /// = 128.
        /// </summary>
        internal static int OrderConnection(int d, int da)
        {
            da = 255 - da;
            if (d == 0)
            {
                return 0;
            }

            if (d >= da)
            {
                return 255;
            }

            return (510 * d + da) / (da << 1);
        }

        /// <summary>
        /// Burn counterpart of OrderConnection: d 255 gives 255, and d 200 with da 110 inverts d to
        /// 55 and gives 255 - 28160 / 220 = 127.
        /// </summary>
        internal static int RegisterWindow(int d, int da)
        {
            d = 255 - d;
            if (d == 0)
            {
                return 255;
            }

            if (d >= da)
            {
                return 0;
            }

            return 255 - (510 * d + da) / (da << 1);
        }

        /// <summary>
        /// Below 128, da darkens d by about d * (255 - 2da) * (255 - d) / 255²; from 128 up, d
        /// moves toward temp by (2da - 255) / 255.
        /// </summary>
        internal static int DisposePage(int d, int da)
        {
            if (da < 0x80)
            {
                return d - FormatSolution(FormatSolution(255 - (da << 1), d), 255 - d);
            }

            int temp;
            // Under 64 the target is ((16d - 3060) * d / 255 + 1020) * d / 255; above that it is 255 *
            // sqrt(d / 255), written as sqrt(255 * d).
            if (d < 0x40)
            {
                temp = FormatSolution(FormatSolution(((d << 4) - 12 * 255), d) + 4 * 255, d);
            }
            else
            {
                temp = (int)Math.Sqrt(255d * (double)d);
            }

            return d + FormatSolution((da << 1) - 255, (temp - d));
        }

        /// <summary>
        /// Swaps the triples before calling FreeIcon, so r, g, b take the luminance of sc, dc, a.
        /// </summary>
        internal static void LoadContext(int sc, int dc, int a, int r, int g, int b, out int red, out int green, out int blue)
        {
            FreeIcon(r, g, b, sc, dc, a, out red, out green, out blue);
        }

        /// <summary>
        /// Gives r, g, b the luminance of sc, dc, a, then has SearchActivator stretch that result's
        /// channel range to the range of sc, dc, a.
        /// </summary>
        internal static void CopyRegistry(int sc, int dc, int a, int r, int g, int b, out int red, out int green, out int blue)
        {
            int red1;
            int green1;
            int blue1;
            FreeIcon(r, g, b, sc, dc, a, out red1, out green1, out blue1);
            SearchActivator(red1, green1, blue1, sc, dc, a, out red, out green, out blue);
        }

        internal static void FreeIcon(int sc, int dc, int a, int r, int g, int b, out int red, out int green, out int blue)
        {
            // Luminance of r, g, b minus that of sc, dc, a, rounded by adding 128 before the
            // shift; adding it to each channel moves the first triple to the new luminance.
            int dr = (r - sc) * 77 + (g - dc) * 151 + (b - a) * 28 + 128 >> 8;
            int red1;
            int green1;
            int blue1;

            int sat = sc + dr;
            int dat = dc + dr;
            int fat = a + dr;

            // Within the reachable range -255..510, bit 0x100 is set exactly when a sum fell below
            // 0 or rose above 255.
            if (((sat | dat | fat) & 0x100) != 0)
            {
                // The channels are then pulled toward the target luminance sc1 in 16.16 fixed
                // point, until the largest reaches 255 when dr is positive or the smallest reaches
                // 0 otherwise.
                int sc1 = r * 77 + g * 151 + b * 28 + 128 >> 8;
                int altsc1;
                if (dr > 0)
                {
                    int dt1 = Math.Max(sat, Math.Max(dat, fat));
                    altsc1 = ((255 - sc1) << 16) / (dt1 - sc1);
                }
                else
                {
                    int dt1 = Math.Min(sat, Math.Min(dat, fat));
                    altsc1 = (sc1 << 16) / (sc1 - dt1);
                }

                sat = sc1 + ((sat - sc1) * altsc1 + 0x8000 >> 16);
                dat = sc1 + ((dat - sc1) * altsc1 + 0x8000 >> 16);
                fat = sc1 + ((fat - sc1) * altsc1 + 0x8000 >> 16);
            }

            red1 = sat;
            green1 = dat;
            blue1 = fat;

            red = red1;
            green = green1;
            blue = blue1;
        }

        internal static void SearchActivator(int sc, int dc, int a, int r, int g, int b, out int red, out int green, out int blue)
        {
            int minR = Math.Min(sc, Math.Min(dc, a));
            int maxR = Math.Max(sc, Math.Max(dc, a));
            // A gray input has no range to scale, so all three outputs take dc.
            if (minR == maxR)
            {
                red = dc;
                green = dc;
                blue = dc;
                return;
            }

            int minD = Math.Min(r, Math.Min(g, b));
            int maxD = Math.Max(r, Math.Max(g, b));

            // Ratio of the second triple's max - min to the first's, in 16.16 fixed point; each
            // channel moves away from the luminance sc1 by this ratio.
            int factor = ((maxD - minD) << 16) / (maxR - minR);
            int sc1 = sc * 77 + dc * 151 + a * 28 + 128 >> 8;
            int red1 = sc1 + ((sc - sc1) * factor + 0x8000 >> 16);
            int green1 = sc1 + ((dc - sc1) * factor + 0x8000 >> 16);
            int blue1 = sc1 + ((a - sc1) * factor + 0x8000 >> 16);

            // If a channel left 0..255, the smaller of the factors that bring the low end to 0 and
            // the high end to 255 is applied again around sc1.
            if (((red1 | green1 | blue1) & 0x100) != 0)
            {
                int tr = Math.Min(red1, Math.Min(green1, blue1));
                int td = Math.Max(red1, Math.Max(green1, blue1));

                int factor1;
                if (tr < 0)
                {
                    factor1 = (sc1 << 16) / (sc1 - tr);
                }
                else
                {
                    factor1 = 65536;
                }

                int factor2;
                if (td > 255)
                {
                    factor2 = ((255 - sc1) << 16) / (td - sc1);
                }
                else
                {
                    factor2 = 65536;
                }

                factor = Math.Min(factor1, factor2);
                red1 = sc1 + ((red1 - sc1) * factor + 0x8000 >> 16);
                green1 = sc1 + ((green1 - sc1) * factor + 0x8000 >> 16);
                blue1 = sc1 + ((blue1 - sc1) * factor + 0x8000 >> 16);
            }

            red = red1;
            green = green1;
            blue = blue1;
        }
    }
}
