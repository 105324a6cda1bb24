/*
 * Integer arithmetic for blending 8-bit color channels, mostly on values 0 to 255, with factors
 * scaled so that 256 means one. OrderStore returns a rounded product divided by 255, and the
 * per-channel blend formulas are built on it. SplitActivity moves a color onto another color's
 * weighted luminance, and GenerateSelection rescales a color's channel spread to match another
 * color's spread. ConnectActivity and ResolveBitmap chain these two on source and backdrop
 * triples. Every method is static and keeps no state.
 */
namespace MivaFen.Render.Uwp
{
    using System;

    internal class ConfigEditor
    {
        public ConfigEditor()
        {
        }

        /// <summary>
        /// Maps 0..255 onto 0..256 by adding value/128, so 255 becomes 256 and 128 becomes 129. A
        /// full value used as a factor in QuoteNode then leaves its input unchanged.
        /// </summary>
        internal static int ExitDatabase(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales by factor/256 and truncates, so (200 * 128) &gt;&gt; 8 = 100.
        /// </summary>
        internal static int QuoteNode(int value, int factor)
        {
            return (value * factor) >> 8;
        }

        internal static int ExtractAddin(int value1, int factor1, int value2, int factor2)
        {
            return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
        }

        /// <summary>
        /// Weights each 8-bit channel of two packed colors by its own factor and adds the two
        /// results. The byte cast keeps only the low eight bits of a sum above 255. Channels 200
        /// and 100 with both factors 128 give 100 + 50 = 150.
        /// </summary>
        internal static int FormatProject(int color1, int factor1, int color2, int factor2)
        {
            byte a = (byte)(((((color1 >> 24) & 255) * factor1) >> 8) + ((((color2 >> 24) & 255) * factor2) >> 8));
            byte r = (byte)(((((color1 >> 16) & 255) * factor1) >> 8) + ((((color2 >> 16) & 255) * factor2) >> 8));
            byte g = (byte)(((((color1 >> 8) & 255) * factor1) >> 8) + ((((color2 >> 8) & 255) * factor2) >> 8));
            byte b = (byte)((((color1 & 255) * factor1) >> 8) + (((color2 & 255) * factor2) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + (b);
        }

        internal static int ShowPage(int color1, int factor1, int color2, int factor2)
        {
            byte a = (byte)(((((color1 >> 24) & 255) * factor1) >> 8) + ((((color2 >> 24) & 255) * factor2) >> 8));
            byte r = (byte)(((((color1 >> 16) & 255) * factor1) >> 8) + ((((color2 >> 16) & 255) * factor2) >> 8));
            byte g = (byte)(((((color1 >> 8) & 255) * factor1) >> 8) + ((((color2 >> 8) & 255) * factor2) >> 8));
            byte b = (byte)((((color1 & 255) * factor1) >> 8) + (((color2 & 255) * factor2) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + (b);
        }

        /// <summary>
        /// Moves backdrop toward source by alpha/256: source 200, backdrop 100 and alpha 128 give
        /// 38400 &gt;&gt; 8 = 150.
        /// </summary>
        internal static int ConnectProject(int source, int backdrop, int alpha)
        {
            return (((source - backdrop) * alpha + (backdrop << 8)) >> 8);
        }

        /// <summary>
        /// Gives first * second / 255, rounded, without a division. For 128 and 128, tmp is 16512
        /// and (16512 + 64) &gt;&gt; 8 = 64; 255 and 255 give 255.
        /// </summary>
        internal static int OrderStore(int first, int second)
        {
            int tmp = (first * second + 128);
            return (tmp + (tmp >> 8)) >> 8;
        }

        internal static int ClosePage(int backdrop, int source)
        {
            return backdrop + source - OrderStore(backdrop, source);
        }

        /// <summary>
        /// Uses twice the source. Up to 127 it multiplies the backdrop through OrderStore; above
        /// that it passes 2 * source - 255 to ClosePage. Backdrop 100 with source 200 gives
        /// ClosePage(100, 145) = 245 - 57 = 188.
        /// </summary>
        internal static int CloseServer(int backdrop, int source)
        {
            int value = source << 1;
            if (127 >= source)
            {
                return OrderStore(backdrop, value);
            }

            return ClosePage(backdrop, value - 255);
        }

        internal static int ReplaceTreeNode(int backdrop, int source)
        {
            source = 255 - source;
            // Works on the inverted source. Backdrop 0 stays 0, and a backdrop at or above the
            // inverted source gives 255. That test also catches an inverted source of 0, so with
            // non-negative inputs the division never sees zero; for example backdrop 100 and
            // source 55 give 51200 / 400 = 128.
            if (0 == backdrop)
            {
                return 0;
            }
            else if (backdrop >= source)
            {
                return 255;
            }

            return (510 * backdrop + source) / (source << 1);
        }

        internal static int DisconnectStream(int backdrop, int source)
        {
            // Uses the same scheme on the inverted backdrop. A source of 0 falls into the second
            // test, so the divisor stays nonzero for non-negative inputs.
            backdrop = 255 - backdrop;
            if (0 == backdrop)
            {
                return 255;
            }
            else if (backdrop >= source)
            {
                return 0;
            }

            return 255 - ((510 * backdrop + source) / (source << 1));
        }

        internal static int DisconnectDatabase(int backdrop, int source)
        {
            if (128 > source)
            {
                return backdrop - OrderStore(OrderStore(255 - (source << 1), backdrop), 255 - backdrop);
            }

            int b;
            // b is 255 * ((16x - 12)x + 4)x, with x = backdrop / 255, below 64, and 255 * sqrt(x)
            // from 64 up.
            if (64 > backdrop)
            {
                b = OrderStore(OrderStore((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else
            {
                b = (int)System.Math.Sqrt(255d * backdrop);
            }

            // For backdrop 100 and source 255, b is 159 and the result is 100 + OrderStore(255,
            // 59) = 159.
            return backdrop + OrderStore((source << 1) - 255, b - backdrop);
        }

        internal static void ConnectActivity(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
        {
            SplitActivity(
                sourceRed,
                sourceGreen,
                sourceBlue,
                backdropRed,
                backdropGreen,
                backdropBlue,
                out red,
                out green,
                out blue);
        }

        /// <summary>
        /// Gives the source the backdrop's luminance as ConnectActivity does, then gives it the
        /// backdrop's channel spread through GenerateSelection.
        /// </summary>
        internal static void ResolveBitmap(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int red, out int green, out int blue)
        {
            int r, g, b;
            SplitActivity(
                sourceRed,
                sourceGreen,
                sourceBlue,
                backdropRed,
                backdropGreen,
                backdropBlue,
                out r,
                out g,
                out b);

            GenerateSelection(r, g, b, backdropRed, backdropGreen, backdropBlue, out red, out green, out blue);
        }

        internal static void SplitActivity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // 77 + 151 + 28 = 256, so the shift gives a weighted average. luminance is the rounded
            // gap between the reference's value and the color's value, and it is added to each
            // channel.
            int luminance = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;

            int r;
            int g;
            int b;
            int alpha;

            r = red + luminance;
            g = green + luminance;
            b = blue + luminance;
            // For channels in 0..255 the shifted values lie in -255..510, and each of them outside
            // 0..255 has bit 0x100 set.
            if (((r | g | b) & 0x100) != 0)
            {
                int l = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;

                // A positive shift can overflow only above 255, so the channels are pulled toward
                // l until the largest is 255; otherwise the smallest is raised to 0. alpha is a
                // 16.16 ratio whose divisor is positive in both cases.
                if (luminance > 0)
                {
                    int max = Math.Max(r, Math.Max(g, b));
                    alpha = (((255 - l) << 16) / (max - l));
                }
                else
                {
                    int min = Math.Min(r, Math.Min(g, b));
                    alpha = ((l << 16) / (l - min));
                }

                r = l + (((r - l) * alpha + 0x8000) >> 16);
                g = l + (((g - l) * alpha + 0x8000) >> 16);
                b = l + (((b - l) * alpha + 0x8000) >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }

        internal static void GenerateSelection(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int minimum = Math.Min(red, Math.Min(green, blue));
            int maximum = Math.Max(red, Math.Max(green, blue));
            if (minimum == maximum)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int r, g, b;
            int minLum = Math.Min(satRed, Math.Min(satGreen, satBlue));
            // denom is the reference spread over this color's spread, in 16.16 fixed point, and
            // the channels are scaled about their own weighted luminance l. For example, 200, 100,
            // 100 (l = 130) against a spread of 50 gives denom 32768 and the result 165, 115, 115.
            int denom = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - minLum) << 16) / (maximum - minimum);

            int l = ((red * 77) + (green * 151) + (blue * 28) + 128) >> 8;
            r = l + (((red - l) * denom + 0x8000) >> 16);
            g = l + (((green - l) * denom + 0x8000) >> 16);
            b = l + (((blue - l) * denom + 0x8000) >> 16);

            // Out-of-range results are pulled toward l by the smaller of two ratios: the one that
            // lifts the minimum to 0 and the one that caps the maximum at 255. A side already in
            // range uses 1 << 16.
            if (((r | g | b) & 0x100) != 0)
            {
                int min = Math.Min(r, Math.Min(g, b));
                int max = Math.Max(r, Math.Max(g, b));

                int a;
                if (min < 0)
                {
                    a = (l << 16) / (l - min);
                }
                else
                {
                    a = 1 << 16;
                }

                int d;
                if (max > 255)
                {
                    d = (((255 - l) << 16) / (max - l));
                }
                else
                {
                    d = 1 << 16;
                }

                denom = Math.Min(a, d);

                r = l + (((r - l) * denom + 0x8000) >> 16);
                g = l + (((g - l) * denom + 0x8000) >> 16);
                b = l + (((b - l) * denom + 0x8000) >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }
    }
}
