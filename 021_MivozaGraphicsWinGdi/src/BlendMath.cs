/*
 * Integer colour arithmetic for compositing, with channels in 0..255 where 255 stands for 1.
 * Multiply256, Lerp and the Interpolate methods weight values by factors on a 0..256 scale, which
 * ExpandAlpha produces from a byte alpha. Multiply divides by 255 with rounding and underlies
 * Screen, HardLight and SoftLight. The non-separable modes work on whole RGB triples: BlendColor
 * and BlendHue route through SetLuminosity and SetSaturation. Those two shift or scale the
 * channels around a luminosity weighted 77/151/28 (weights summing to 256), and rescale in 16.16
 * fixed point when a channel leaves 0..255.
 */
using System;

namespace Mivoza.Graphics.Win.Gdi
{
    /// <summary>
    /// Integer helpers for the separable and non-separable blend modes.
    /// </summary>
    class BlendMath
    {
        /// <summary>
        /// Maps 0..255 onto 0..256 so that a full alpha becomes an exact factor: 255 gives 256, 128
        /// gives 129 and 127 stays 127.
        /// </summary>
        public static int ExpandAlpha(int alpha)
        {
            return alpha + (alpha >> 7);
        }

        /// <summary>
        /// Scales by factor/256 with truncation, so a factor of 256 returns the value unchanged;
        /// 200 with 128 gives 100.
        /// </summary>
        public static int Multiply256(int value, int factor)
        {
            return value * factor >> 8;
        }

        public static int MultiplyAdd(int value1, int factor1, int value2, int factor2)
        {
            return Multiply256(value1, factor1) + Multiply256(value2, factor2);
        }

        /// <summary>
        /// Mixes two packed colours channel by channel. The byte casts keep only the low 8 bits of
        /// each channel sum, so when factor1 + factor2 exceeds 256 a channel can wrap.
        /// </summary>
        public static int InterpolateArgb(int color1, int factor1, int color2, int factor2)
        {
            byte alpha = (byte)(Multiply256((color1 >> 24) & 0xff, factor1) + Multiply256((color2 >> 24) & 0xff, factor2));
            byte red = (byte)(Multiply256((color1 >> 16) & 0xff, factor1) + Multiply256((color2 >> 16) & 0xff, factor2));
            byte green = (byte)(Multiply256((color1 >> 8) & 0xff, factor1) + Multiply256((color2 >> 8) & 0xff, factor2));
            byte blue = (byte)(Multiply256((color1 >> 0) & 0xff, factor1) + Multiply256((color2 >> 0) & 0xff, factor2));

            return (alpha << 24) + (red << 16) + (green << 8) + (blue << 0);
        }

        /// <summary>
        /// Same arithmetic as InterpolateArgb, but the four bytes are read and written in blue,
        /// green, red, alpha order from the top byte down.
        /// </summary>
        public static int InterpolateBgra(int color1, int factor1, int color2, int factor2)
        {
            byte blue = (byte)(Multiply256((color1 >> 24) & 0xff, factor1) + Multiply256((color2 >> 24) & 0xff, factor2));
            byte green = (byte)(Multiply256((color1 >> 16) & 0xff, factor1) + Multiply256((color2 >> 16) & 0xff, factor2));
            byte red = (byte)(Multiply256((color1 >> 8) & 0xff, factor1) + Multiply256((color2 >> 8) & 0xff, factor2));
            byte alpha = (byte)(Multiply256((color1 >> 0) & 0xff, factor1) + Multiply256((color2 >> 0) & 0xff, factor2));

            return (blue << 24) + (green << 16) + (red << 8) + (alpha << 0);
        }

        /// <summary>
        /// Blends value1 over value2 with alpha on the 0..256 scale: 256 gives value1 and 0 gives
        /// value2. For example, 200 and 100 with alpha 128 gives (100*128 + 25600) &gt;&gt; 8 =
        /// 150.
        /// </summary>
        public static int Lerp(int value1, int value2, int alpha)
        {
            return ((value1 - value2) * alpha + (value2 << 8)) >> 8;
        }

        /// <summary>
        /// Approximates value1 * value2 / 255 with rounding, by adding half (0x80) and then
        /// applying the t + (t &gt;&gt; 8) correction. For example, 255*255 gives 255 and 128*128
        /// gives 64.
        /// </summary>
        public static int Multiply(int value1, int value2)
        {
            var t = value1 * value2 + 0x80;

            return (t + (t >> 8)) >> 8;
        }

        /// <summary>
        /// Computes b + s - b*s/255, so 128 with 128 gives 192, and a 0 on either side leaves the
        /// other input unchanged.
        /// </summary>
        public static int Screen(int backdrop, int source)
        {
            return backdrop + source - Multiply(backdrop, source);
        }

        /// <summary>
        /// Doubles the source. Up to 127 it multiplies the backdrop by the doubled value; above 127
        /// it screens with 2s - 255, so a source of 200 screens with 145.
        /// </summary>
        public static int HardLight(int backdrop, int source)
        {
            int y = source << 1;

            if (source <= 127)
            {
                return Multiply(backdrop, y);
            }

            return Screen(backdrop, y - 255);
        }

        /// <summary>
        /// Inverts the source, then returns backdrop*255/inverted, rounded. An inverted source of 0
        /// always returns through one of the first two branches, so the division never sees zero.
        /// For example, backdrop 50 with source 155 gives (25500 + 100) / 200 = 128.
        /// </summary>
        public static int ColorDodge(int backdrop, int source)
        {
            source = 255 - source;

            if (backdrop == 0)
            {
                return 0;
            }
            else if (backdrop >= source)
            {
                return 255;
            }
            return (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Works like ColorDodge on the inverted backdrop. Backdrop 255 gives 255, and an inverted
        /// backdrop at least as large as the source gives 0, which covers source 0. Otherwise the
        /// result is 255 - inverted*255/source, rounded; backdrop 205 with source 100 gives 255 -
        /// 128 = 127.
        /// </summary>
        public static int ColorBurn(int backdrop, int source)
        {
            backdrop = 255 - backdrop;

            if (backdrop == 0)
            {
                return 255;
            }
            else if (backdrop >= source)
            {
                return 0;
            }

            return 255 - (510 * backdrop + source) / (source << 1);
        }

        /// <summary>
        /// Soft light on the 0..255 scale. A source below 128 darkens by b*(255-2s)*(255-b)/255²; a
        /// lighter source moves b toward y. Here y is a cubic in b when b is below 64, and
        /// sqrt(255*b) otherwise.
        /// </summary>
        public static int SoftLight(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
            }

            int y;

            if (backdrop < 64)
            {
                // Evaluates the cubic ((16x - 12)x + 4)x for x = b/255, kept on the 0..255 scale
                // by using 3060 = 12*255 and 1020 = 4*255.
                y = Multiply(Multiply((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
            }
            else
            {
                y = (int)System.Math.Sqrt(255 * backdrop);
            }

            return backdrop + Multiply((source << 1) - 255, y - backdrop);
        }


        /// <summary>
        /// Keeps the source's colour but takes the backdrop's luminosity, by passing the backdrop
        /// to SetLuminosity as the luminosity reference.
        /// </summary>
        public static void BlendColor(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            SetLuminosity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Gives the source the backdrop's luminosity first, then rescales that result to the
        /// backdrop's channel spread with SetSaturation.
        /// </summary>
        public static void BlendHue(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int r, g, b;
            SetLuminosity(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out r, out g, out b);
            SetSaturation(r, g, b, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Shifts all three channels by the luminosity difference y; the weights sum to 256, so y
        /// is a plain 0..255 delta. If a channel then falls out of range, the channels are pulled
        /// toward the new luminosity x until the extreme one sits at 255 or 0.
        /// </summary>
        public static void SetLuminosity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int y = (((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 0x80) >> 8;
            int t;

            int r = red + y;
            int g = green + y;
            int b = blue + y;



            // Bit 256 is set for any value from 256 to 511 and, in two's complement, for -256 to
            // -1, so this catches a channel outside 0..255 within that span. For example,
            // (250,100,100) moved toward white gives y = 110 and (360,210,210); x is 255, so t = 0
            // and the result is (255,255,255).
            if (((r | g | b) & 256) != 0)
            {
                int x = (((lumRed) * 77) + ((lumGreen) * 151) + ((lumBlue) * 28) + 0x80) >> 8;
                if (y > 0)
                {
                    int max = System.Math.Max(r, System.Math.Max(g, b));
                    // A 16.16 factor that maps the largest channel onto 255 while x stays fixed.
                    t = ((255 - x) << 16) / (max - x);
                }
                else
                {
                    int min = System.Math.Min(r, System.Math.Min(g, b));
                    t = (x << 16) / (x - min);
                }

                r = x + (((r - x) * t + 0x8000) >> 16);
                g = x + (((g - x) * t + 0x8000) >> 16);
                b = x + (((b - x) * t + 0x8000) >> 16);

            }


            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }

        /// <summary>
        /// Scales the colour around its own luminosity so that its max-min spread matches the
        /// spread of the sat colour, then rescales once more if a channel leaves range. For
        /// example, (200,100,100) with a (255,0,0) reference gives t ≈ 2.55 and luminosity 130. The
        /// first pass yields (308,54,54), and a second factor of about 0.70 yields (255,77,77).
        /// </summary>
        public static void SetSaturation(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min = System.Math.Min(red, System.Math.Min(green, blue));
            int max = System.Math.Max(red, System.Math.Max(green, blue));

            if (min == max)
            {
                // Grey - t is irrelevant. Don't compute logs or risk div by 0.
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int l = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
            int g = System.Math.Max(satRed, System.Math.Max(satGreen, satBlue));
            int t = ((g - l) << 16) / (max - min);
            int y;
            y = (((red) * 77) + ((green) * 151) + ((blue) * 28) + 0x80) >> 8;


            int r = y + (((red - y) * t + 0x8000) >> 16);
            int ga = y + (((green - y) * t + 0x8000) >> 16);
            int b = y + (((blue - y) * t + 0x8000) >> 16);

            // Uses the smaller of two factors, one bringing the lowest channel to 0 and one
            // bringing the highest to 255, so a single rescale keeps both ends in range.
            if (((r | ga | b) & 256) != 0)
            {
                int lowest = System.Math.Min(r, System.Math.Min(ga, b));
                int highest = System.Math.Max(r, System.Math.Max(ga, b));
                int t1, t2;

                if (lowest < 0)
                {
                    t1 = (y << 16) / (y - lowest);
                }
                else
                {
                    t1 = 65536;
                }

                if (highest > 255)
                {
                    t2 = ((255 - y) << 16) / (highest - y);
                }
                else
                {
                    t2 = 65536;
                }

                t = System.Math.Min(t1, t2);

                r = y + (((r - y) * t + 0x8000) >> 16);
                ga = y + (((ga - y) * t + 0x8000) >> 16);
                b = y + (((b - y) * t + 0x8000) >> 16);
            }

            resultRed = r;
            resultGreen = ga;
            resultBlue = b;
        }

    }
}
