/*
 * Provides per-pixel color math for blend modes that work in hue, saturation and luminosity. It
 * covers RGB↔HSL conversion, a luminosity weighting of 0.3, 0.59 and 0.11, and clipping that pulls
 * an out-of-range color toward its luminosity. The protected double helpers work on channels in
 * [0, 1]: SplitSolution goes through BuildControl to CopyTextFile, and ChangeContext goes RGB →
 * HSL → RGB through ClearAction and DisconnectGroup. The static methods do luminosity and
 * saturation replacement on bytes, using integer weights out of 256 and 16.16 fixed-point scale
 * factors. No state is kept; every result depends only on the arguments.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class LineSettings : AspectDesigner
    {
        public LineSettings()
        {
        }

        /// <summary>
        /// Converts RGB in [0, 1] to HSL, with hue as a fraction of a turn in [0, 1). The three max
        /// tests are not exclusive, so on a tie blue overrides green and green overrides red. C#'s
        /// % keeps the dividend's sign, hence the later +360. Example: (1, 0, 0.5) gives l = 0.5, s
        /// = 1 and hue 60·(−0.5) = −30 → 330 → 0.9167.
        /// </summary>
        protected void ClearAction(double red, double green, double blue, out double hue, out double saturation, out double lightness)
        {
            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));
            hue = 0;

            lightness = (max + min) / 2.0;
            if (max == min)
            {
                hue = 0;
                saturation = 0;
            }
            else
            {
                double delta = max - min;

                if (lightness <= 0.5)
                {
                    saturation = delta / (max + min);
                }
                else
                {
                    saturation = delta / (2.0 - max - min);
                }

                if (max == red)
                {
                    hue = 60.0 * (((green - blue) / delta) % 6.0);
                }

                if (max == green)
                {
                    hue = 60.0 * (((blue - red) / delta) + 2);
                }

                if (max == blue)
                {
                    hue = 60.0 * (((red - green) / delta) + 4);
                }

                if (hue < 0)
                {
                    hue = hue + 360.0;
                }

                hue = hue / 360.0;
            }
        }

        /// <summary>
        /// Converts HSL back to bytes, rounding each channel with + 0.5; zero saturation yields a
        /// gray equal to the lightness. upper and lower bound the channel values, and the three
        /// channels sample HueToRgb a third of a turn apart.
        /// </summary>
        protected void DisconnectGroup(double hue, double saturation, double lightness, out byte red, out byte green, out byte blue)
        {
            if (saturation == 0)
            {
                red = green = blue = (byte)((lightness * 255.0) + 0.5);
            }
            else
            {

                double upper = lightness < 0.5 ? lightness * (1.0 + saturation) : lightness + saturation - (lightness * saturation);
                double lower = (2.0 * lightness) - upper;

                red = (byte)((HueToRgb(lower, upper, hue + (1.0 / 3.0)) * 255.0) + 0.5);
                green = (byte)((HueToRgb(lower, upper, hue) * 255.0) + 0.5);
                blue = (byte)((HueToRgb(lower, upper, hue - (1.0 / 3.0)) * 255.0) + 0.5);
            }
        }

        /// <summary>
        /// Wraps hue once into [0, 1], then evaluates a piecewise ramp. It rises from lower to
        /// upper over the first sixth, stays at upper until one half, falls until two thirds, and
        /// is lower after that.
        /// </summary>
        private double HueToRgb(double lower, double upper, double hue)
        {
            if (hue < 0)
            {
                hue = hue + 1.0;
            }

            if (hue > 1)
            {
                hue = hue - 1.0;
            }

            if (hue < (1.0 / 6.0))
            {
                return lower + ((upper - lower) * 6.0 * hue);
            }

            if (hue < 0.5)
            {
                return upper;
            }

            if (hue < (2.0 / 3.0))
            {
                return (lower + ((upper - lower) * ((2.0 / 3.0) - hue) * 6.0));
            }

            return lower;
        }

        /// <summary>
        /// Weighted luminosity of a [0, 1] color. The weights sum to 1, so white gives 1 and black
        /// gives 0.
        /// </summary>
        protected double BuildControl(double red, double green, double blue)
        {
            double luminosity = (0.3 * red) + (0.59 * green) + (0.11 * blue);
            return luminosity;
        }

        /// <summary>
        /// Keeps luminosity while forcing the channels into range by scaling their distance from
        /// it. A negative minimum is brought exactly to 0; otherwise a maximum above 1 is brought
        /// exactly to 1. Only one of the two corrections is applied, and the low side is checked
        /// first. A color already in [0, 1] is returned unchanged.
        /// </summary>
        protected void CopyTextFile(double red, double green, double blue, out double clippedRed, out double clippedGreen, out double clippedBlue)
        {
            double luminosity = BuildControl(red, green, blue);

            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));

            clippedRed = red;
            clippedGreen = green;
            clippedBlue = blue;

            if (min < 0)
            {
                clippedRed = luminosity + (((red - luminosity) * luminosity) / (luminosity - min));
                clippedGreen = luminosity + (((green - luminosity) * luminosity) / (luminosity - min));
                clippedBlue = luminosity + (((blue - luminosity) * luminosity) / (luminosity - min));
            }
            else if (max > 1.0)
            {
                clippedRed = luminosity + (((red - luminosity) * (1.0 - luminosity)) / (max - luminosity));
                clippedGreen = luminosity + (((green - luminosity) * (1.0 - luminosity)) / (max - luminosity));
                clippedBlue = luminosity + (((blue - luminosity) * (1.0 - luminosity)) / (max - luminosity));
            }
        }

        /// <summary>
        /// Shifts all channels by the same amount so the color's luminosity equals the given value.
        /// The shift can leave the [0, 1] range, which CopyTextFile then corrects.
        /// </summary>
        protected void SplitSolution(double red, double green, double blue, double luminosity, out double resultRed, out double resultGreen, out double resultBlue)
        {
            double lum = luminosity - BuildControl(red, green, blue);

            red = red + lum;
            green = green + lum;
            blue = blue + lum;

            CopyTextFile(red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Measures saturation as the channel spread, max − min.
        /// </summary>
        protected double ProcessFunction(double red, double green, double blue)
        {
            double min = Math.Min(red, Math.Min(green, blue));
            double max = Math.Max(red, Math.Max(green, blue));

            return max - min;
        }

        #region Static

        /// <summary>
        /// Combines the source's hue with the backdrop's saturation and lightness, after scaling
        /// all bytes to [0, 1].
        /// </summary>
        protected void ChangeContext(byte backdropRed, byte backdropGreen, byte backdropBlue, byte sourceRed, byte sourceGreen, byte sourceBlue,
            out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            double backRed = backdropRed / 255.0,
                   backGreen = backdropGreen / 255.0,
                   backBlue = backdropBlue / 255.0,
                   srcRed = sourceRed / 255.0,
                   srcGreen = sourceGreen / 255.0,
                   srcBlue = sourceBlue / 255.0;

            double h, s ,l;
            double sourceHue, sourceSaturation, sourceLightness;

            ClearAction(backRed, backGreen, backBlue, out h, out s, out l);
            ClearAction(srcRed, srcGreen, srcBlue, out sourceHue, out sourceSaturation, out sourceLightness);

            DisconnectGroup(sourceHue, s, l, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Swaps the argument roles. The result keeps the channel differences of the source color
        /// and takes its luminosity from the first triple.
        /// </summary>
        internal static void BatchBuildAssembly(byte red, byte green, byte blue, byte sourceRed, byte sourceGreen, byte sourceBlue,
            out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            ClearPartition(sourceRed, sourceGreen, sourceBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Integer counterpart of SplitSolution. It keeps the differences between red, green and
        /// blue and moves their luminosity to that of lumRed, lumGreen and lumBlue.
        /// </summary>
        internal static void ClearPartition(byte red, byte green, byte blue, byte lumRed, byte lumGreen, byte lumBlue,
            out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            // get rgb change that produces lum change
            unchecked
            {
                // Because + binds tighter than >>, the whole weighted sum plus 128 is shifted. The
                // arithmetic shift floors negative differences.
                int lum = ((int)lumRed - red) * 77 + // 0.3 * 255
                          ((int)lumGreen - green) * 151 + // 0.59 * 255
                          ((int)lumBlue - blue) * 28 + 128 >> 8; // 0.11 * 255  >>8  ~= /255

                // apply the luminosity difference to the rgb values
                int r1 = red + lum;
                int g1 = green + lum;
                int b1 = blue + lum;

                // if out of 0-255 range apply luminosity normalisation (proportionate scale rgb until color is in range)
                if (((r1 | g1 | b1) & 256) != 0)
                {
                    // calculate lum
                    int l1 = (int)lumRed * 77 + // 0.3 * 255 
                             (int)lumGreen * 151 + // 0.59 * 255 
                             (int)lumBlue * 28 + 128 >> 8; // 0.11 * 255  >>8  ~= /255 

                    // Shifted channels lie in [−255, 510]. In that range bit 8 is set exactly for
                    // negative values and for 256–511, so the test catches any channel outside
                    // 0–255.
                    int scale;

                    // A positive shift can only push channels up, so the maximum is scaled onto
                    // 255; otherwise the minimum is scaled onto 0. Both divisors are positive
                    // here. Example: (255, 255, 0) with the luminosity of white gives lum = 28,
                    // channels (283, 283, 28), l1 = 255 and scale 0, so the result is white.
                    if (lum > 0)
                    {
                        int max = Math.Max(r1, Math.Max(g1, b1));
                        scale = ((255 - l1) << 16) / (max - l1);
                    }
                    else
                    {
                        int min = Math.Min(r1, Math.Min(g1, b1));
                        scale = (l1 << 16) / (l1 - min);
                    }

                    // scale is 16.16 fixed point, and adding 32768 rounds to nearest before the >>
                    // 16.
                    r1 = l1 + (((r1 - l1) * scale + 32768) >> 16);
                    g1 = l1 + (((g1 - l1) * scale + 32768) >> 16);
                    b1 = l1 + (((b1 - l1) * scale + 32768) >> 16);
                }

                // clamp to 255
                if (r1 > 255)
                {
                    r1 = 255;
                }

                resultRed = (byte)r1;

                if (g1 > 255)
                {
                    g1 = 255;
                }

                resultGreen = (byte)g1;

                if (b1 > 255)
                {
                    b1 = 255;
                }

                resultBlue = (byte)b1;
            }
        }


        /// <summary>
        /// Integer saturation replacement. The channel spread of red, green and blue is rescaled to
        /// that of satRed, satGreen and satBlue around the first color's luminosity, then pulled
        /// back into range if needed.
        /// </summary>
        internal static void FormatToolbox(byte red, byte green, byte blue, byte satRed, byte satGreen, byte satBlue,
            out byte resultRed, out byte resultGreen, out byte resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));

            if (min == max)
            {
                // optimization for gray tones
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
            }
            else
            {
                int minl = Math.Min(satRed, Math.Min(satGreen, satBlue));
                int maxl = Math.Max(satRed, Math.Max(satGreen, satBlue));

                // Ratio of the two spreads in 16.16 fixed point. max − min is nonzero in this
                // branch.
                int scale = ((maxl - minl) << 16) / (max - min);

                int l = (red * 77 + // 0.3 * 255 
                         green * 151 + // 0.59 * 255 
                         blue * 28 + 128) >> 8; // 0.11 * 255 

                int r1 = l + (((red - l) * scale + 32768) >> 16);
                int g1 = l + (((green - l) * scale + 32768) >> 16);
                int b1 = l + (((blue - l) * scale + 32768) >> 16);

                // if out of 0-255 range scale the color towards its luminosity until it is in range

                if (((r1 | g1 | b1) & 256) != 0)
                {
                    // Uses the smaller of the factors that bring the minimum to 0 and the maximum
                    // to 255, so one pass fixes both sides. Example: (200, 100, 100) with a target
                    // spread of 255 gives scale 167116, l = 130 and (308, 54, 54). scaleMax =
                    // 46022 then yields (255, 77, 77).
                    int scaleMin, scaleMax;

	                int minRgb = Math.Min(r1, Math.Min(g1, b1));    
	                int maxRgb = Math.Max(r1, Math.Max(g1, b1));

	                if (minRgb < 0)
	                {
	                    scaleMin = (l << 16) / (l - minRgb);
	                }
	                else
	                {
	                    scaleMin = 0x10000;
	                }

	                if (maxRgb > 255)
	                {
	                    scaleMax = ((255 - l) << 16)/(maxRgb - l);
	                }
	                else
	                {
	                    scaleMax = 0x10000;
	                }

	                scale = Math.Min(scaleMin, scaleMax);

                    r1 = l + (((r1 - l) * scale + 32768) >> 16);
                    g1 = l + (((g1 - l) * scale + 32768) >> 16);
                    b1 = l + (((b1 - l) * scale + 32768) >> 16);
                }

                // clamp to 255
                if (r1 > 255)
                {
                    r1 = 255;
                }

                resultRed = (byte)r1;

                if (g1 > 255)
                {
                    g1 = 255;
                }

                resultGreen = (byte)g1;

                if (b1 > 255)
                {
                    b1 = 255;
                }

                resultBlue = (byte)b1;
            }
        }
        #endregion
    }
}
