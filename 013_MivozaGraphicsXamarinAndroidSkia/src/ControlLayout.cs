/*
 * Integer arithmetic on 8-bit colour channels. It covers scaling by 0..256 factors, scaled sums of
 * packed ARGB integers, linear interpolation, and formulas named after the PDF blend modes.
 * Products are divided by 255 or 256 with shifts rather than division. The luminosity and
 * saturation helpers use 16.16 fixed-point factors, rounding with +0x80 or +0x8000 before
 * shifting.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;

    internal class ControlLayout
    {

        /// <summary>
        /// Maps 0..255 onto 0..256 so that a later &gt;&gt; 8 keeps both ends exact: 255 gives 256
        /// and 0 stays 0. Values below 128 are unchanged, and 128 gives 129.
        /// </summary>
        internal static int ToScale256(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Multiplies by a 0..256 factor and divides by 256, truncating; 200 at scale 128 gives
        /// 100.
        /// </summary>
        internal static int Scale(int value, int scale)
        {
            return (value * scale) >> 8;
        }

        internal static int ScaleSum(int value1, int scale1, int value2, int scale2)
        {
            return Scale(value1, scale1) + Scale(value2, scale2);
        }

        /// <summary>
        /// Scales each of the four bytes of both packed colours and adds them channel by channel.
        /// The byte cast wraps any channel sum above 255, so scale1 + scale2 should stay at most
        /// 256. Two opaque alphas at scales 128 and 128 give 127 + 127 = 254.
        /// </summary>
        internal static int CombineArgb(int color1, int scale1, int color2, int scale2)
        {
            byte minA = (byte)(((((color1 >> 24) & 0xff) * scale1) >> 8) + (((color2 >> 24) & 0xff) * scale2 >> 8));
            byte minR = (byte)(((((color1 >> 16) & 0xff) * scale1) >> 8) + (((color2 >> 16) & 0xff) * scale2 >> 8));
            byte minG = (byte)(((((color1 >> 8) & 0xff) * scale1) >> 8) + (((color2 >> 8) & 0xff) * scale2 >> 8));
            byte minB = (byte)((((color1 & 0xff) * scale1) >> 8) + ((color2 & 0xff) * scale2 >> 8));

            return (minA << 24) + (minR << 16) + (minG << 8) + minB;
        }

        /// <summary>
        /// Computes exactly the same per-channel scaled sum as CombineArgb.
        /// </summary>
        internal static int MixArgb(int color1, int scale1, int color2, int scale2)
        {
            byte minA = (byte)(((((color1 >> 24) & 0xff) * scale1) >> 8) + (((color2 >> 24) & 0xff) * scale2 >> 8));
            byte minR = (byte)(((((color1 >> 16) & 0xff) * scale1) >> 8) + (((color2 >> 16) & 0xff) * scale2 >> 8));
            byte minG = (byte)(((((color1 >> 8) & 0xff) * scale1) >> 8) + (((color2 >> 8) & 0xff) * scale2 >> 8));
            byte minB = (byte)((((color1 & 0xff) * scale1) >> 8) + ((color2 & 0xff) * scale2 >> 8));

            return (minA << 24) + (minR << 16) + (minG << 8) + minB;
        }

        /// <summary>
        /// The weight is on a 0..256 scale: 256 returns value1 and 0 returns value2. Values 200 and
        /// 100 at weight 128 give (100 * 128 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int Lerp(int value1, int value2, int weight)
        {
            return (((value1 - value2) * weight) + (value2 << 8)) >> 8;
        }

        /// <summary>
        /// Computes the rounded value of backdrop * source / 255 without dividing. Adding t
        /// &gt;&gt; 8 to t before the last shift turns the division by 256 into one by about 255,
        /// so 255 * 255 gives 255 and 128 * 128 gives 64.
        /// </summary>
        internal static int Multiply(int backdrop, int source)
        {
            int t = ((backdrop * source) + 0x80);

            return (((t >> 8) + t) >> 8);
        }

        internal static int Screen(int backdrop, int source)
        {
            return backdrop + source - Multiply(backdrop, source);
        }

        /// <summary>
        /// Works on the doubled source. Up to 127 it multiplies by 2 * source; above 127 it screens
        /// with 2 * source - 255, so source 200 screens with 145.
        /// </summary>
        internal static int HardLight(int backdrop, int source)
        {
            int d = source << 1;

            if (source <= 127)
                return Multiply(backdrop, d);
            else
                return Screen(backdrop, d - 255);
        }

        /// <summary>
        /// Divides the backdrop by the inverted source s' with rounding, (510b + s') / (2s'), which
        /// is about 255b / s'. A zero backdrop returns 0, and a backdrop reaching s' returns 255;
        /// that check also covers source 255, so the divisor is never zero. Backdrop 50 with source
        /// 155 gives 25600 / 200 = 128.
        /// </summary>
        internal static int ColorDodge(int backdrop, int source)
        {
            source = 255 - source;
            if (backdrop == 0) return 0;
            if (backdrop >= source) return 255;
            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Mirrors ColorDodge on the inverted backdrop. Backdrop 255 gives 255, and an inverted
        /// backdrop not below the source gives 0; that covers source 0, so the divisor is never
        /// zero. Otherwise the result is 255 minus the rounded quotient, so backdrop 205 with
        /// source 100 gives 127.
        /// </summary>
        internal static int ColorBurn(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            if (backdrop == 0) return 255;
            if (backdrop >= source) return 0;
            return 255 - (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Below 128 the source darkens by (255 - 2s) * b * (255 - b), scaled down by 255 twice.
        /// From 128 up it lightens toward h, which is a cubic for backdrops under 64 and sqrt(255 *
        /// b) otherwise. Backdrop 100 with source 200 gives h = 159 and a result of 100 +
        /// Multiply(145, 59) = 134.
        /// </summary>
        internal static int SoftLight(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
            }
            else
            {
                int h;

                if (backdrop < 64)
                {
                    h = Multiply(Multiply(((backdrop << 4) - (12 * 255)), backdrop) + (4 * 255), backdrop);
                }
                else
                {
                    h = (int)(Math.Sqrt(255.0 * backdrop));
                }

                return backdrop + Multiply((source << 1) - 255, h - backdrop);
            }
        }

        /// <summary>
        /// Keeps the hue and saturation of the second colour and gives it the luminosity of the
        /// first.
        /// </summary>
        internal static void ApplyLuminosity(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            SetLuminosity(red2, green2, blue2, red1, green1, blue1, out red, out green, out blue);
        }

        /// <summary>
        /// First gives the second colour the first colour's luminosity. It then rescales that
        /// result's max-minus-min spread to match the first colour's spread.
        /// </summary>
        internal static void ApplySaturationAndLuminosity(int red1, int green1, int blue1, int red2, int green2, int blue2, out int red, out int green, out int blue)
        {
            int l, n, o;
            SetLuminosity(red2, green2, blue2, red1, green1, blue1, out l, out n, out o);
            SetSaturation(l, n, o, red1, green1, blue1, out red, out green, out blue);
        }

        internal static void SetLuminosity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // lum is the rounded difference in luminosity, with weights 77, 151 and 28 summing to
            // 256; it is added to every channel.
            int lum = ((((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28)) + 0x80) >> 8;

            int f, i, j, k;

            i = red + lum;
            j = green + lum;
            k = blue + lum;

            int t = i | j | k;
            // With inputs in 0..255 the results lie between -255 and 510. Every value in that
            // range that falls outside 0..255 has bit 0x100 set, so one test on the OR of the
            // three channels finds any channel out of range.
            if ((t & 0x100) != 0)
            {
                int l = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 0x80) >> 8;
                if (lum > 0)
                {
                    int max = Math.Max(i, Math.Max(j, k));
                    // Pulls the channels toward the target luminosity l with a 16.16 factor, so
                    // the largest lands on 255 here, or the smallest on 0 in the other branch. In
                    // (255 - l << 16) the minus binds first. Example: a channel of 305 with l =
                    // 200 gives f = 55 * 65536 / 105, and the channel ends at 255.
                    f = ((255 - l << 16) / (max - l));
                }
                else
                {
                    int min = Math.Min(i, Math.Min(j, k));
                    f = ((l << 16) / (l - min));
                }

                i = l + ((((i - l) * f) + 0x8000) >> 16);
                j = l + ((((j - l) * f) + 0x8000) >> 16);
                k = l + ((((k - l) * f) + 0x8000) >> 16);
            }

            resultRed = i;
            resultGreen = j;
            resultBlue = k;

        }

        /// <summary>
        /// Scales the first colour's channels around its own luminosity f so its max-minus-min
        /// spread matches that of the sat colour, using a 16.16 factor. A gray first colour has no
        /// spread to scale and comes back unchanged.
        /// </summary>
        internal static void SetSaturation(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int r_red_min = Math.Min(red, Math.Min(green, blue));
            int r_red_max = Math.Max(red, Math.Max(green, blue));

            if (r_red_min == r_red_max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
            }
            else
            {
                int g_min = Math.Min(satRed, Math.Min(satGreen, satBlue));
                int f;
                int x = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - g_min) << 16) / (r_red_max - r_red_min);
                f = ((red * 77) + (green * 151) + (blue * 28) + 0x80) >> 8;

                int r = f + ((((red - f) * x) + 0x8000) >> 16);
                int g = f + ((((green - f) * x) + 0x8000) >> 16);
                int b = f + ((((blue - f) * x) + 0x8000) >> 16);

                {
                    int t = r | g | b;
                    // If scaling pushed a channel outside 0..255 (the same bit test as in
                    // SetLuminosity), it applies the smaller of two factors around f. One factor
                    // brings the minimum to 0 and the other brings the maximum to 255, and it is
                    // applied to the already-scaled values.
                    if ((t & 0x100) != 0)
                    {
                        int scaleMin;
                        int scaleMax;
                        {
                            int minl = Math.Min(r, Math.Min(g, b));
                            int maxl = Math.Max(r, Math.Max(g, b));
                            if (minl < 0)
                                scaleMin = (f << 16) / (f - minl);
                            else
                                scaleMin = (1 << 16);
                            if (maxl > 255)
                                scaleMax = ((255 - f << 16) / (maxl - f));
                            else
                                scaleMax = (1 << 16);
                        }
                        x = Math.Min(scaleMin, scaleMax);
                        r = f + ((((r - f) * x) + 0x8000) >> 16);
                        g = f + ((((g - f) * x) + 0x8000) >> 16);
                        b = f + ((((b - f) * x) + 0x8000) >> 16);
                    }
                }

                resultRed = r;
                resultGreen = g;
                resultBlue = b;
            }
        }
    }
}
