/*
 * Colour-space helpers for blending. They convert RGB in [0,1] to and from HSL, with hue scaled to
 * a fraction of a turn, and compute a weighted luminosity and a channel range. They also rebuild a
 * colour with a target luminosity or channel range while keeping it inside the gamut. The double
 * helpers chain as ExitGroup then SaveNetwork (in ReplaceStub) and DisconnectSolution then
 * EnableNetwork (in HideGroup). The static byte versions use integer weights 77/151/28 and 16.16
 * fixed-point scales instead. No fields are kept, and results come back through return values or
 * out parameters.
 */
using System;
namespace MivaFen.Render.Win
{
    class IconManager : ResourceProvider
    {
        public IconManager()
        {
        }

        /// <summary>
        /// Converts RGB channels in [0,1] to HSL, with hue returned as a fraction of a full turn
        /// rather than degrees. Saturation divides the channel range by max+min at or below mid
        /// lightness, and by 2-max-min above it. Example: (1, 0, 0.5) gives lightness 0.5 and
        /// saturation 1. Its red-sector hue is 60*(-0.5) = -30, which wraps to 330 and scales to
        /// about 0.917.
        /// </summary>
        protected void ExitGroup(double red, double green, double blue, out double hue, out double saturation, out double lightness)
        {
            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));
            hue = 0d;
            lightness = (max + min) / 2d;
            // Grays have no defined hue, and returning here also avoids dividing by a zero delta
            // below.
            if (max == min)
            {
                hue = 0d;
                saturation = 0d;
                return;
            }

            double delta = max - min;
            if (lightness <= 0.5)
            {
                saturation = delta / (max + min);
            }
            else
            {
                saturation = delta / (2d - max - min);
            }

            // These tests are not exclusive, so when two channels tie for the maximum the later
            // test overwrites hue: green wins over red, and blue wins over both.
            if (max == red)
            {
                // C# % keeps the sign of the dividend, so this can be negative; the check below
                // brings it back into [0,360).
                hue = 60d * ((green - blue) / delta % 6d);
            }
            if (max == green)
            {
                hue = 60d * ((blue - red) / delta + 2d);
            }
            if (max == blue)
            {
                hue = 60d * ((red - green) / delta + 4d);
            }
            if (hue < 0d)
            {
                hue += 360d;
            }
            hue /= 360d;
        }

        /// <summary>
        /// Inverse of ExitGroup: hue comes in as a fraction of a turn, saturation and lightness in
        /// [0,1], and the result is bytes. Adding 0.5 before each cast rounds to nearest, because
        /// the cast truncates.
        /// </summary>
        protected void SaveNetwork(double hue, double saturation, double lightness, out byte red, out byte green, out byte blue)
        {
            if (saturation == 0d)
            {
                red = green = blue = (byte)(lightness * 255d + 0.5);
                return;
            }

            // upper and lower are the brightest and darkest channel values the colour can have.
            // Each channel samples the ramp in HideTreeNode, shifted a third of a turn forward for
            // red and back for blue. Example: hue 0.917, saturation 1 and lightness 0.5 give upper
            // 1, lower 0 and channels 255, 0, 128.
            double upper = lightness < 0.5 ? lightness * (1d + saturation) : lightness + saturation - lightness * saturation;
            double lower = 2d * lightness - upper;
            red = (byte)(HideTreeNode(lower, upper, hue + 1d / 3d) * 255d + 0.5);
            green = (byte)(HideTreeNode(lower, upper, hue) * 255d + 0.5);
            blue = (byte)(HideTreeNode(lower, upper, hue - 1d / 3d) * 255d + 0.5);
        }

        /// <summary>
        /// Wraps hue into [0,1] once; inputs from SaveNetwork are never more than one turn out of
        /// range. It then reads a trapezoid: rising from lower to upper over the first sixth, flat
        /// at upper up to one half, falling back to lower by two thirds, and lower after that.
        /// </summary>
        private double HideTreeNode(double lower, double upper, double hue)
        {
            if (hue < 0d)
            {
                hue++;
            }
            if (hue > 1d)
            {
                hue--;
            }
            if (hue < 1d / 6d)
            {
                return lower + (upper - lower) * 6d * hue;
            }
            if (hue < 0.5)
            {
                return upper;
            }
            if (hue < 2d / 3d)
            {
                return lower + (upper - lower) * (2d / 3d - hue) * 6d;
            }
            return lower;
        }

        /// <summary>
        /// The weights sum to 1, so a gray (v,v,v) maps to v and the result lies between the
        /// smallest and largest channel.
        /// </summary>
        protected double DisconnectSolution(double red, double green, double blue)
        {
            return 0.3 * red + 0.59 * green + 0.11 * blue;
        }

        /// <summary>
        /// Pulls an out-of-range colour back into [0,1] along the line through its luminosity, so
        /// luminosity is kept while saturation drops. A negative minimum is scaled onto exactly 0.
        /// Only when no channel is negative is a maximum above 1 scaled onto 1. In-range input
        /// comes back unchanged.
        /// </summary>
        protected void EnableNetwork(double red, double green, double blue, out double resultRed, out double resultGreen, out double resultBlue)
        {
            double luminosity = DisconnectSolution(red, green, blue);
            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));
            resultRed = red;
            resultGreen = green;
            resultBlue = blue;
            if (min < 0d)
            {
                resultRed = luminosity + (red - luminosity) * luminosity / (luminosity - min);
                resultGreen = luminosity + (green - luminosity) * luminosity / (luminosity - min);
                resultBlue = luminosity + (blue - luminosity) * luminosity / (luminosity - min);
                return;
            }
            if (max > 1d)
            {
                resultRed = luminosity + (red - luminosity) * (1d - luminosity) / (max - luminosity);
                resultGreen = luminosity + (green - luminosity) * (1d - luminosity) / (max - luminosity);
                resultBlue = luminosity + (blue - luminosity) * (1d - luminosity) / (max - luminosity);
            }
        }

        /// <summary>
        /// Shifts every channel by the same amount so the weighted luminosity equals the requested
        /// value, then clips. Example: (0.2, 0.4, 0.6) has luminosity 0.362. For a target of 0.5
        /// each channel gains 0.138, giving (0.338, 0.538, 0.738), which is already in range.
        /// </summary>
        protected void HideGroup(double red, double green, double blue, double luminosity, out double resultRed, out double resultGreen, out double resultBlue)
        {
            double delta = luminosity - DisconnectSolution(red, green, blue);
            red += delta;
            green += delta;
            blue += delta;
            EnableNetwork(red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Saturation measured as the spread between the largest and smallest channel, not the HSL
        /// saturation from ExitGroup.
        /// </summary>
        protected double ResolveMenu(double red, double green, double blue)
        {
            double min = Math.Min(red, Math.Min(green, blue));
            return Math.Max(red, Math.Max(green, blue)) - min;
        }

        /// <summary>
        /// Takes hue from the second colour and saturation and lightness from the first, by
        /// converting both to HSL and rebuilding. A gray second colour has hue 0, so the result
        /// gets the red-sector hue.
        /// </summary>
        protected void ReplaceStub(byte red, byte green, byte blue, byte hueRed, byte hueGreen, byte hueBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            double hue, saturation, lightness;
            ExitGroup(red / 255d, green / 255d, blue / 255d, out hue, out saturation, out lightness);
            double otherHue, otherSaturation, otherLightness;
            ExitGroup(hueRed / 255d, hueGreen / 255d, hueBlue / 255d, out otherHue, out otherSaturation, out otherLightness);
            SaveNetwork(otherHue, saturation, lightness, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Same operation as CheckContext with the colours swapped in the argument list: the first
        /// triple supplies the luminosity and the second the colour.
        /// </summary>
        internal static void NavigateToolbox(byte lumRed, byte lumGreen, byte lumBlue, byte colorRed, byte colorGreen, byte colorBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            CheckContext(colorRed, colorGreen, colorBlue, lumRed, lumGreen, lumBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Integer form of HideGroup: moves the colour so its luminosity matches that of the lum
        /// triple. The weights 77, 151 and 28 sum to 256, so adding 128 and shifting right by 8
        /// gives a rounded weighted average; delta is the rounded luminosity difference.
        /// </summary>
        internal static void CheckContext(byte colorRed, byte colorGreen, byte colorBlue, byte lumRed, byte lumGreen, byte lumBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            int delta = (lumRed - colorRed) * 77 + (lumGreen - colorGreen) * 151 + (lumBlue - colorBlue) * 28 + 128 >> 8;
            int red = colorRed + delta;
            int green = colorGreen + delta;
            int blue = colorBlue + delta;
            // Each channel lies in -255..510. Bit 8 (value 256) is clear exactly for 0..255 and
            // set both for negatives and for 256..510, so one OR detects any channel out of range.
            if (((red | green | blue) & 256) != 0)
            {
                int luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128 >> 8;
                int scale;
                // A positive delta can only push channels above 255 and a negative one only below
                // 0, so one bound sets the 16.16 scale, and +32768 >> 16 rounds when applying it.
                // Example: colour (250,200,100) with a white lum triple gives delta 51 and red
                // 301. Luminosity 255 then makes the scale 0, so every channel becomes 255.
                if (delta > 0)
                {
                    int max = Math.Max(red, Math.Max(green, blue));
                    scale = (255 - luminosity << 16) / (max - luminosity);
                }
                else
                {
                    int min = Math.Min(red, Math.Min(green, blue));
                    scale = (luminosity << 16) / (luminosity - min);
                }
                red = luminosity + ((red - luminosity) * scale + 32768 >> 16);
                green = luminosity + ((green - luminosity) * scale + 32768 >> 16);
                blue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
            }

            if (red > 255)
            {
                red = 255;
            }
            resultRed = (byte)red;
            if (green > 255)
            {
                green = 255;
            }
            resultGreen = (byte)green;
            if (blue > 255)
            {
                blue = 255;
            }
            resultBlue = (byte)blue;
        }

        /// <summary>
        /// Integer set-saturation: gives the first colour the channel range of the second. It
        /// scales each channel's distance from the colour's luminosity by satRange / (max - min) in
        /// 16.16 fixed point. A gray input has no direction to scale and comes back unchanged.
        /// </summary>
        internal static void RemoveComponent(byte red, byte green, byte blue, byte satRed, byte satGreen, byte satBlue, out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));
            if (min == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin << 16) / (max - min);
            int luminosity = red * 77 + green * 151 + blue * 28 + 128 >> 8;
            int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
            int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
            int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
            // If scaling pushed a channel out of 0..255, the smaller of two scales is applied
            // around the same luminosity: the one bringing the minimum to 0 or the one bringing
            // the maximum to 255. Example: (100,150,200) with a source range of 255 gives
            // luminosity 140 and blue 293. highScale (115<<16)/153 then yields (63,160,255).
            if (((newRed | newGreen | newBlue) & 256) != 0)
            {
                int lowScale, highScale;
                int newMin = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int newMax = Math.Max(newRed, Math.Max(newGreen, newBlue));
                if (newMin < 0)
                {
                    lowScale = (luminosity << 16) / (luminosity - newMin);
                }
                else
                {
                    lowScale = 65536;
                }
                if (newMax > 255)
                {
                    highScale = (255 - luminosity << 16) / (newMax - luminosity);
                }
                else
                {
                    highScale = 65536;
                }
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
            }

            if (newRed > 255)
            {
                newRed = 255;
            }
            resultRed = (byte)newRed;
            if (newGreen > 255)
            {
                newGreen = 255;
            }
            resultGreen = (byte)newGreen;
            if (newBlue > 255)
            {
                newBlue = 255;
            }
            resultBlue = (byte)newBlue;
        }
    }
}
