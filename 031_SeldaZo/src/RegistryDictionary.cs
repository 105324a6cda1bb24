/*
 * Integer colour arithmetic for compositing and blend modes, on 0..255 channels with 8-bit or
 * 16-bit fixed-point factors. The scalar helpers cover factor scaling, linear mixing, multiply,
 * screen, hard light, colour dodge, colour burn and soft light. The ARGB helpers mix two packed
 * colours channel by channel. The RGB helpers move one colour's luminosity or saturation onto
 * another, using weights 77, 151 and 28 (which sum to 256), and pull any channel that leaves
 * 0..255 back toward the luminosity.
 */
namespace SeldaZo
{
    internal class RegistryDictionary
    {
        internal static int UpdateStub(int value)
        {
            // Stretches 0..255 to 0..256 so that a full value becomes an exact 1.0 factor for the
            // >> 8 helpers: 255 becomes 256 and 128 becomes 129.
            return value + (value >> 7);
        }

        internal static int JoinBuilder(int value, int factor)
        {
            // The factor is in 1/256 units: 200 with a factor of 256 stays 200, and with 128 it
            // becomes 100.
            return (value * factor) >> 8;
        }

        internal static int SaveClient(int value1, int factor1, int value2, int factor2)
        {
            return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
        }

        internal static int ShowSymbol(int color1, int factor1, int color2, int factor2)
        {
            // The byte cast keeps only the low 8 bits, so a channel whose two products sum above
            // 255 wraps instead of saturating; factors that add up to 256 keep each channel in
            // range.
            var alpha = (byte)(((((color1 >> 24) & 0xFF) * factor1) >> 8) + (((color2 >> 24) & 0xFF) * factor2 >> 8));
            var red = (byte)(((((color1 >> 16) & 0xFF) * factor1) >> 8) + (((color2 >> 16) & 0xFF) * factor2 >> 8));
            var green = (byte)(((((color1 >> 8) & 0xFF) * factor1) >> 8) + (((color2 >> 8) & 0xFF) * factor2 >> 8));
            var blue = (byte)(((((color1) & 0xFF) * factor1) >> 8) + (((color2) & 0xFF) * factor2 >> 8));

            // An alpha of 128 or more sets the sign bit, so the packed result is then a negative
            // int.
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        /// <summary>
        /// Performs the same per-channel mix as ShowSymbol.
        /// </summary>
        internal static int AllocateCommand(int color1, int factor1, int color2, int factor2)
        {
            var alpha = (byte)(((((color1 >> 24) & 0xFF) * factor1) >> 8) + (((color2 >> 24) & 0xFF) * factor2 >> 8));
            var red = (byte)(((((color1 >> 16) & 0xFF) * factor1) >> 8) + (((color2 >> 16) & 0xFF) * factor2 >> 8));
            var green = (byte)(((((color1 >> 8) & 0xFF) * factor1) >> 8) + (((color2 >> 8) & 0xFF) * factor2 >> 8));
            var blue = (byte)(((((color1) & 0xFF) * factor1) >> 8) + (((color2) & 0xFF) * factor2 >> 8));

            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }

        internal static int UncheckDisk(int source, int backdrop, int alpha)
        {
            // Linear mix from backdrop to source by alpha/256: source 200, backdrop 100 and alpha
            // 128 give (12800 + 25600) >> 8 = 150.
            return (((source - backdrop) * alpha) + (backdrop << 8)) >> 8;
        }

        internal static int ConnectNode(int value1, int value2)
        {
            // Rounded product divided by 255 without a division: 255 * 255 gives 255, 128 * 255
            // gives 128, and 0 gives 0.
            var product = value1 * value2 + 128;
            return (product + (product >> 8)) >> 8;
        }

        internal static int ShowAspect(int value1, int value2)
        {
            // Screen: a + b - a*b/255, so 0 leaves the other value unchanged and 255 gives 255.
            return value1 + value2 - ConnectNode(value1, value2);
        }

        /// <summary>
        /// Hard-light style: sources up to 127 multiply with the doubled source, and higher sources
        /// screen with the doubled source minus 255, which stays within 0..255.
        /// </summary>
        internal static int DetachAssembly(int backdrop, int source)
        {
            var doubled = source << 1;
            if (source <= 127)
            {
                return ConnectNode(backdrop, doubled);
            }

            return ShowAspect(backdrop, doubled - 255);
        }

        internal static int ChangeWindow(int backdrop, int source)
        {
            // Colour dodge with the source inverted: the result is backdrop*255/(255-source)
            // rounded, and it saturates at 255 once backdrop reaches 255-source. For example,
            // backdrop 50 and source 155 give (25500 + 100) / 200 = 128.
            source = 255 - source;

            if (backdrop == 0)
            {
                return 0;
            }

            if (backdrop >= source)
            {
                return 255;
            }

            return (510 * backdrop + source) / (source << 1);
        }

        internal static int DeleteAssembly(int backdrop, int source)
        {
            // Colour burn with the backdrop inverted: backdrop 200 and source 100 give 255 -
            // (28050 + 100) / 200 = 115. A source of 0 is caught by one of the two checks below,
            // so the division never sees a zero divisor.
            backdrop = 255 - backdrop;

            if (backdrop == 0)
            {
                return 255;
            }

            if (backdrop >= source)
            {
                return 0;
            }

            return 255 - (510 * backdrop + source) / (source << 1);
        }

        internal static int FormatTreeNode(int backdrop, int source)
        {
            // Soft light: sources below 128 darken the backdrop, and higher sources lighten it
            // toward root.
            if (source < 128)
            {
                return backdrop - ConnectNode(ConnectNode(255 - (source << 1), backdrop), 255 - backdrop);
            }

            int root;
            if (backdrop < 64)
            {
                // Below 64 the square root is replaced by the polynomial ((16b - 12)b + 4)b on a
                // 0..255 scale, where 3060 = 12*255 and 1020 = 4*255.
                root = ConnectNode(ConnectNode((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
            }
            else
            {
                // From 64 up, root is sqrt(b/255) rescaled to 0..255: a backdrop of 255 gives 255,
                // and 64 gives 127.
                root = (int)System.Math.Sqrt(255.0 * backdrop);
            }

            return backdrop + ConnectNode((source << 1) - 255, root - backdrop);
        }

        internal static void FindActivator(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // The result keeps colour 2's hue and saturation and takes colour 1's luminosity.
            ConnectNetwork(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void ListDomain(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int redTemp, greenTemp, blueTemp;

            // First gives colour 2 the luminosity of colour 1, then UnregisterMenuItem applies
            // colour 1's saturation to that result.
            ConnectNetwork(red2, green2, blue2, red1, green1, blue1, out redTemp, out greenTemp, out blueTemp);
            UnregisterMenuItem(redTemp, greenTemp, blueTemp, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void ConnectNetwork(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // delta is the luminosity difference in 1/256 weights, with rounding; adding it to
            // each channel moves the colour to the target luminosity.
            var delta = ((lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128) >> 8;

            int r, g, b;

            r = red + delta;
            g = green + delta;
            b = blue + delta;

            // Bit 0x100 is set for every value from 256 to 511 and every value from -256 to -1, so
            // this catches a channel that left 0..255 in either direction.
            if (((r | g | b) & 0x100) != 0)
            {
                int luminosity, scale;

                luminosity = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;

                // The 16.16 scale maps the largest channel onto 255 when brightening, or the
                // smallest onto 0 when darkening, while the luminosity stays where it is.
                if (delta > 0)
                {
                    scale = System.Math.Max(r, System.Math.Max(g, b));
                    scale = ((255 - luminosity) << 16) / (scale - luminosity);
                }
                else
                {
                    scale = System.Math.Min(r, System.Math.Min(g, b));
                    scale = (luminosity << 16) / (luminosity - scale);
                }

                r = luminosity + (((r - luminosity) * scale + 0x8000) >> 16);
                g = luminosity + (((g - luminosity) * scale + 0x8000) >> 16);
                b = luminosity + (((b - luminosity) * scale + 0x8000) >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }

        internal static void UnregisterMenuItem(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int minrgb, maxrgb, satMin, scale, luminosity;

            minrgb = System.Math.Min(red, System.Math.Min(green, blue));
            maxrgb = System.Math.Max(red, System.Math.Max(green, blue));
            // A grey input has no hue to scale, so all three channels are set to green whatever
            // the target saturation.
            if (minrgb == maxrgb)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;

                return;
            }

            satMin = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));

            // 16.16 ratio of the target channel spread to the current spread: a target spread of
            // 100 over a current spread of 50 gives 131072, which doubles each channel's distance
            // from the luminosity.
            scale = ((System.Math.Max(satRed, System.Math.Max(satGreen, satBlue)) - satMin) << 16) / (maxrgb - minrgb);

            luminosity = (red * 77 + green * 151 + blue * 28 + 128) >> 8;

            resultRed = luminosity + (((red - luminosity) * scale + 0x8000) >> 16);
            resultGreen = luminosity + (((green - luminosity) * scale + 0x8000) >> 16);
            resultBlue = luminosity + (((blue - luminosity) * scale + 0x8000) >> 16);

            // The channels are stretched around the luminosity, so they can leave 0..255; the
            // smaller of the two scales below brings the lowest channel to 0 or the highest to
            // 255, whichever needs more shrinking.
            if (((resultRed | resultGreen | resultBlue) & 0x100) != 0)
            {
                int lowScale, highScale;

                minrgb = System.Math.Min(resultRed, System.Math.Min(resultGreen, resultBlue));
                maxrgb = System.Math.Max(resultRed, System.Math.Max(resultGreen, resultBlue));

                if (minrgb < 0)
                {
                    lowScale = (luminosity << 16) / (luminosity - minrgb);
                }
                else
                {
                    lowScale = 65536;
                }

                if (maxrgb > 255)
                {
                    highScale = ((255 - luminosity) << 16) / (maxrgb - luminosity);
                }
                else
                {
                    highScale = 65536;
                }

                scale = System.Math.Min(lowScale, highScale);

                resultRed = luminosity + (((resultRed - luminosity) * scale + 0x8000) >> 16);
                resultGreen = luminosity + (((resultGreen - luminosity) * scale + 0x8000) >> 16);
                resultBlue = luminosity + (((resultBlue - luminosity) * scale + 0x8000) >> 16);
            }
        }
    }
}
