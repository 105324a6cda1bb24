/*
 * Integer fixed-point helpers for compositing 0–255 channel values. They provide weighted sums
 * scaled by 1/256 and a rounded multiply that approximates x × y / 255. The hard light, dodge,
 * burn and soft light formulas are built on these, along with helpers that move one color's
 * luminosity or saturation onto another. Factors and weights are on a 0–256 scale, and the
 * luminosity weights 77, 151 and 28 sum to 256.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ConnectionDictionary
    {
        public ConnectionDictionary()
        {
        }

        /// <summary>
        /// Stretches 0–255 to 0–256 so that a full value becomes the factor 256: 255 + (255
        /// &gt;&gt; 7) = 256, while 100 stays 100.
        /// </summary>
        internal static int AllocateProcess(int value)
        {
            return value + (value >> 7);
        }

        /// <summary>
        /// Scales by factor / 256; for example, 200 × 128 &gt;&gt; 8 = 100.
        /// </summary>
        internal static int ListDevice(int value, int factor)
        {
            return value * factor >> 8;
        }

        /// <summary>
        /// Each product is shifted on its own, so the two round-downs can leave the sum one below
        /// the result of a single combined shift.
        /// </summary>
        internal static int LoadCommand(int value1, int factor1, int value2, int factor2)
        {
            return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
        }

        /// <summary>
        /// Blends two packed ARGB colors channel by channel as color1 × factor1 / 256 + color2 ×
        /// factor2 / 256. Factors that sum to 256 keep each channel within a byte; otherwise the
        /// byte cast wraps the sum.
        /// </summary>
        internal static int RebuildConfig(int color1, int factor1, int color2, int factor2)
        {
            byte alpha = (byte)((((color1 >> 24) & 0xff) * (factor1) >> 8) + (((color2 >> 24) & 0xff) * (factor2) >> 8));
            byte red = (byte)((((color1 >> 16) & 0xff) * (factor1) >> 8) + (((color2 >> 16) & 0xff) * (factor2) >> 8));
            byte green = (byte)((((color1 >> 8) & 0xff) * (factor1) >> 8) + (((color2 >> 8) & 0xff) * (factor2) >> 8));
            byte blue = (byte)(((color1 & 0xff) * (factor1) >> 8) + ((color2 & 0xff) * (factor2) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Uses the same per-channel formula as RebuildConfig.
        /// </summary>
        internal static int EditToolbox(int color1, int factor1, int color2, int factor2)
        {
            byte alpha = (byte)((((color1 >> 24) & 0xff) * (factor1) >> 8) + (((color2 >> 24) & 0xff) * (factor2) >> 8));
            byte red = (byte)((((color1 >> 16) & 0xff) * (factor1) >> 8) + (((color2 >> 16) & 0xff) * (factor2) >> 8));
            byte green = (byte)((((color1 >> 8) & 0xff) * (factor1) >> 8) + (((color2 >> 8) & 0xff) * (factor2) >> 8));
            byte blue = (byte)(((color1 & 0xff) * (factor1) >> 8) + ((color2 & 0xff) * (factor2) >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Linear interpolation from value2 toward value1 by weight / 256: value1 200, value2 100
        /// and weight 128 give (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int DeleteOptions(int value1, int value2, int weight)
        {
            return ((value1 - value2) * weight + (value2 << 8)) >> 8;
        }

        /// <summary>
        /// Rounded x × y / 255 without division. For 255 and 255 the steps give 65153, then 65407,
        /// then 255. For 128 and 128 they give 16512, 16576, then 64.
        /// </summary>
        internal static int DisableBitmap(int x, int y)
        {
            var result = x * y + 128;
            result += result >> 8;

            return result >> 8;
        }

        /// <summary>
        /// Screen: x + y less their product, so 128 and 128 give 256 − 64 = 192.
        /// </summary>
        internal static int AllocateTemplate(int x, int y)
        {
            return (int)(x + y - DisableBitmap(x, y));
        }

        internal static int RemoveAssistant(int backdrop, int source)
        {
            // Hard light: a source of 127 or less multiplies the backdrop by twice the source, and
            // a higher one screens with twice the source less 255.
            var half = (int)(source << 1);

            if (source <= 127)
            {
                return DisableBitmap(backdrop, half);
            }

            // For example, a source of 200 gives 400 − 255 = 145, which is screened with the
            // backdrop.
            return AllocateTemplate(backdrop, half - 255);
        }

        /// <summary>
        /// Color dodge, backdrop / (1 − source) on a 0–255 scale, clamped at 255. After the source
        /// is inverted, a backdrop at or above it saturates, so a zero divisor never reaches the
        /// division. Otherwise, adding the source rounds the quotient: backdrop 50 and source 155
        /// give 100, then (25500 + 100) / 200 = 128.
        /// </summary>
        internal static int UpdateMethod(int backdrop, int source)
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
            else
            {
                return ((255 * 2 * backdrop + source) / (source << 1));
            }
        }

        /// <summary>
        /// Color burn, the mirror of UpdateMethod: the backdrop is inverted, and an inverted value
        /// of 0 gives 255 while one at or above the source gives 0, so a zero source never divides.
        /// Backdrop 205 and source 100 give 50, then 255 − (25500 + 100) / 200 = 127.
        /// </summary>
        internal static int OpenMenuItem(int backdrop, int source)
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
            else
            {
                return 255 - ((255 * 2 * backdrop + source) / (source << 1));
            }
        }

        /// <summary>
        /// Soft light. Sources below 128 darken: the backdrop loses backdrop × (255 − 2 × source) ×
        /// (255 − backdrop), each product scaled by DisableBitmap, so backdrop 100 and source 0
        /// give 100 − 61 = 39. Higher sources move the backdrop toward d, using a cubic in the
        /// backdrop below 64 and √(255 × backdrop) from 64 up, which is the 0–255 form of a square
        /// root.
        /// </summary>
        internal static int ChangeFunction(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - DisableBitmap(DisableBitmap((255 - (source << 1)), backdrop), (255 - backdrop));
            }
            else
            {
                int d;

                if (backdrop < 64)
                {
                    d = DisableBitmap(DisableBitmap(((16 * backdrop) - 12 * 255), backdrop) + 4 * 255, backdrop);
                }
                else
                {
                    d = (int)System.Math.Sqrt((double)255 * backdrop);
                }

                return backdrop + DisableBitmap((source << 1) - 255, d - backdrop);
            }
        }

        /// <summary>
        /// Returns the second color carrying the first color's luminosity.
        /// </summary>
        internal static void BuildPlugin(
            int red1,
            int green1,
            int blue1,
            int red2,
            int green2,
            int blue2,
            out int red,
            out int green,
            out int blue)
        {
            ProcessCommand(
                red2,
                green2,
                blue2,
                red1,
                green1,
                blue1,
                out red,
                out green,
                out blue);
        }

        /// <summary>
        /// Gives the second color the first color's luminosity, then rescales it to the first
        /// color's channel range around that luminosity. Hue comes from the second color, and
        /// saturation and luminosity from the first, up to rounding and clipping.
        /// </summary>
        internal static void RemoveCommand(
            int red1,
            int green1,
            int blue1,
            int red2,
            int green2,
            int blue2,
            out int red,
            out int green,
            out int blue)
        {
            int insert_r;
            int insert_g;
            int insert_b;

            ProcessCommand(
                red2,
                green2,
                blue2,
                red1,
                green1,
                blue1,
                out insert_r,
                out insert_g,
                out insert_b);

            ReplaceTeltanex(
                insert_r,
                insert_g,
                insert_b,
                red1,
                green1,
                blue1,
                out red,
                out green,
                out blue);
        }

        /// <summary>
        /// Adds the rounded difference in weighted luminosity to every channel, so the color takes
        /// the luminosity of lumRed, lumGreen and lumBlue while its channel differences stay the
        /// same.
        /// </summary>
        internal static void ProcessCommand(
            int red,
            int green,
            int blue,
            int lumRed,
            int lumGreen,
            int lumBlue,
            out int outRed,
            out int outGreen,
            out int outBlue)
        {
            var delta = ((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128 >> 8;

            int outColor_r;
            int outColor_g;
            int outColor_b;
            outColor_r = red + delta;
            outColor_g = green + delta;
            outColor_b = blue + delta;
            // Bit 256 is set for results from 256 to 511 and for negatives from −256 to −1, so
            // this catches a channel that leaves 0–255. The clip then pulls all channels toward
            // the target luminosity until the extreme one lands on 255 or 0. For example, (200, 0,
            // 0) with a white target gets delta 195 and becomes (395, 195, 195); lum is 255 and
            // scale 0, so all three become 255.
            if (((outColor_r | outColor_g | outColor_b) & 256) != 0)
            {
                var lum = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;
                int scale;

                if (delta > 0)
                {
                    int max = System.Math.Max(outColor_r, System.Math.Max(outColor_g, outColor_b));
                    scale = ((255 - lum) << 16) / (max - lum);
                }
                else
                {
                    int min = System.Math.Min(outColor_r, System.Math.Min(outColor_g, outColor_b));
                    scale = (lum << 16) / (lum - min);
                }

                outColor_r = lum + (((outColor_r - lum) * scale + 32768) >> 16);
                outColor_g = lum + (((outColor_g - lum) * scale + 32768) >> 16);
                outColor_b = lum + (((outColor_b - lum) * scale + 32768) >> 16);
            }

            outRed = outColor_r;
            outGreen = outColor_g;
            outBlue = outColor_b;
        }

        /// <summary>
        /// Gives red, green and blue the saturation (max minus min) of satRed, satGreen and
        /// satBlue, scaling the channels about their own luminosity by the ratio of the two ranges
        /// in 16.16 fixed point. A color whose channels are all equal has no range to scale and
        /// comes back unchanged.
        /// </summary>
        internal static void ReplaceTeltanex(
            int red,
            int green,
            int blue,
            int satRed,
            int satGreen,
            int satBlue,
            out int outRed,
            out int outGreen,
            out int outBlue)
        {
            var minSat = System.Math.Min(red, System.Math.Min(green, blue));
            var maxSat = System.Math.Max(red, System.Math.Max(green, blue));

            if (minSat == maxSat)
            {
                outRed = green;
                outGreen = green;
                outBlue = green;
            }
            else
            {
                var minLum = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
                var maxLum = System.Math.Max(satRed, System.Math.Max(satGreen, satBlue));
                int scale = ((maxLum - minLum) << 16) / (maxSat - minSat);
                int lum = ((red * 77) + (green * 151) + (blue * 28) + 128) >> 8;

                var outColor_r = lum + ((((red - lum) * scale) + 32768) >> 16);
                var outColor_g = lum + ((((green - lum) * scale) + 32768) >> 16);
                var outColor_b = lum + ((((blue - lum) * scale) + 32768) >> 16);

                // Uses the same out-of-range test as ProcessCommand. Each bound that is crossed
                // yields a factor that brings its extreme channel back to 0 or 255, and the
                // smaller factor is applied to all three channels; 1 << 16 means no change.
                if (((outColor_r | outColor_g | outColor_b) & 256) != 0)
                {
                    int minWeight;
                    var minChan = System.Math.Min(outColor_r, System.Math.Min(outColor_g, outColor_b));
                    if (minChan < 0)
                    {
                        minWeight = (lum << 16) / (lum - minChan);
                    }
                    else
                    {
                        minWeight = 1 << 16;
                    }

                    int maxWeight;
                    var maxChan = System.Math.Max(outColor_r, System.Math.Max(outColor_g, outColor_b));
                    if (maxChan > 255)
                    {
                        maxWeight = ((255 - lum) << 16) / (maxChan - lum);
                    }
                    else
                    {
                        maxWeight = 1 << 16;
                    }

                    scale = System.Math.Min(minWeight, maxWeight);
                    outColor_r = lum + ((((outColor_r - lum) * scale) + 32768) >> 16);
                    outColor_g = lum + ((((outColor_g - lum) * scale) + 32768) >> 16);
                    outColor_b = lum + ((((outColor_b - lum) * scale) + 32768) >> 16);
                }

                outRed = outColor_r;
                outGreen = outColor_g;
                outBlue = outColor_b;
            }
        }
    }
}
