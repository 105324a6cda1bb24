/*
 * Static fixed-point helpers for 8-bit color channels: they scale and mix values by a 0–256
 * factor, blend two packed ARGB ints per byte, and combine a backdrop channel with a source
 * channel through several blend formulas. Multiplying two channels goes through TestAssembly,
 * which divides by 255 with rounding, and LoadDomain, RegisterQueue and OpenAddin build on it. The
 * three-channel methods move all channels of one color together. ReplaceForm moves a color to
 * another color's weighted luminance, and InsertForm moves it to another color's max-minus-min
 * spread; both clip back into 0–255 around the luminance. UncheckStore runs those two in that
 * order, and nothing keeps state between calls.
 */
using System;

namespace SeldaZo
{
    internal class EditorOptions
    {
        #region Public Constructors
        public EditorOptions()
            : base()
        {
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Turns an alpha of 0–255 into a 0–256 multiplier by adding its top bit: 255 becomes 256,
        /// so a later &gt;&gt;8 leaves a value unchanged, 128 becomes 129 and 127 stays 127.
        /// </summary>
        internal static int QuoteSymbol(int alpha)
        {
            return alpha + (alpha >> 7);
        }
        /// <summary>
        /// Multiplies by scale/256 and truncates, so a scale of 256 returns value as is.
        /// </summary>
        internal static int CloneMenu(int value, int scale)
        {
            return (value * scale) >> 8;
        }
        /// <summary>
        /// Each term is truncated on its own, so the sum can come out one lower than scaling once.
        /// </summary>
        internal static int BatchBuild(int value1, int scale1, int value2, int scale2)
        {
            return ((value1 * scale1) >> 8) + ((value2 * scale2) >> 8);
        }
        /// <summary>
        /// Blends each byte of two packed ARGB ints and repacks them. The byte cast wraps a channel
        /// sum above 255 rather than clamping it; with scale1 + scale2 at most 256 every channel
        /// stays within 0–255. An alpha of 128 or more makes the packed int negative.
        /// </summary>
        internal static int SortOutline(int color1, int scale1, int color2, int scale2)
        {
            byte alpha = (byte)(((((color1 >> 24) & 0xFF) * scale1) >> 8) + ((((color2 >> 24) & 0xFF) * scale2) >> 8));
            byte red = (byte)(((((color1 >> 16) & 0xFF) * scale1) >> 8) + ((((color2 >> 16) & 0xFF) * scale2) >> 8));
            byte green = (byte)(((((color1 >> 8) & 0xFF) * scale1) >> 8) + ((((color2 >> 8) & 0xFF) * scale2) >> 8));
            byte blue = (byte)(((((color1) & 0xFF) * scale1) >> 8) + ((((color2) & 0xFF) * scale2) >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }
        /// <summary>
        /// Equal to SortOutline for all inputs: * binds tighter than &gt;&gt;, so dropping the
        /// inner parentheses changes nothing.
        /// </summary>
        internal static int FindView(int color1, int scale1, int color2, int scale2)
        {
            byte alpha = (byte)((((color1 >> 24) & 0xFF) * scale1 >> 8) + (((color2 >> 24) & 0xFF) * scale2 >> 8));
            byte red = (byte)((((color1 >> 16) & 0xFF) * scale1 >> 8) + (((color2 >> 16) & 0xFF) * scale2 >> 8));
            byte green = (byte)((((color1 >> 8) & 0xFF) * scale1 >> 8) + (((color2 >> 8) & 0xFF) * scale2 >> 8));
            byte blue = (byte)(((color1 & 0xFF) * scale1 >> 8) + ((color2 & 0xFF) * scale2 >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }
        /// <summary>
        /// Linear mix from backdrop toward source by alpha/256, e.g. source 200, backdrop 100,
        /// alpha 128: (100*128 + 25600)&gt;&gt;8 = 150.
        /// </summary>
        internal static int EnableNetwork(int source, int backdrop, int alpha)
        {
            return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
        }
        /// <summary>
        /// Rounded first*second/255: adding 0x80 and then product&gt;&gt;8 before the final shift
        /// corrects the /256, e.g. 255*255 gives (65153 + 254)&gt;&gt;8 = 255.
        /// </summary>
        internal static int TestAssembly(int first, int second)
        {
            int product = first * second + 0x80;
            return (product + (product >> 8)) >> 8;
        }
        /// <summary>
        /// a + b minus their product, e.g. 128 and 128 give 256 - 64 = 192.
        /// </summary>
        internal static int LoadDomain(int first, int second)
        {
            return first + second - (TestAssembly(first, second));
        }
        /// <summary>
        /// Doubles source: up to 127 it multiplies with the backdrop, above that it runs LoadDomain
        /// with 2*source - 255, e.g. source 200 uses 145.
        /// </summary>
        internal static int RegisterQueue(int backdrop, int source)
        {
            int doubled = source << 1;
            if (source <= 0x7f)
            {
                return TestAssembly(backdrop, doubled);
            }
            return LoadDomain(backdrop, doubled - 255);
        }
        /// <summary>
        /// Inverts source first. A zero backdrop gives 0, and a backdrop at or above the inverted
        /// source gives 255, which also covers source 255 and so avoids dividing by zero. Otherwise
        /// (510b + s)/(2s) is 255b/s rounded, e.g. backdrop 100, source 55: 51200/400 = 128.
        /// </summary>
        internal static int ProcessBuilder(int backdrop, int source)
        {
            source = 255 - source;
            if (backdrop == 0)
            {
                return 0;
            }
            if (backdrop >= source)
            {
                return 0xff;
            }
            return (510 * backdrop + source) / (source << 1);

        }
        /// <summary>
        /// Mirror of ProcessBuilder on the inverted backdrop: backdrop 255 gives 255, and an
        /// inverted backdrop at or above source gives 0, which includes source 0. Otherwise it
        /// returns 255 minus the rounded 255*b/source.
        /// </summary>
        internal static int JoinReference(int backdrop, int source)
        {
            backdrop = 255 - backdrop;
            if (backdrop == 0)
            {
                return 0xff;
            }
            if (backdrop >= source)
            {
                return 0;
            }
            return 0xff - (510 * backdrop + source) / (source << 1);
        }
        /// <summary>
        /// Below 128, the backdrop is pulled down by a product of (255 - 2*source), backdrop and
        /// its inverse. Otherwise it is pushed toward root: a cubic in backdrop under 64, or
        /// sqrt(255*backdrop), which is the square root on a 0–255 scale.
        /// </summary>
        internal static int OpenAddin(int backdrop, int source)
        {
            if (source < 128)
            {
                return backdrop - TestAssembly(TestAssembly(255 - (source << 1), backdrop), 255 - backdrop);
            }
            int root;
            if (backdrop < 64)
            {
                root = TestAssembly(TestAssembly((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else
            {
                root = (int)Math.Sqrt(255d * backdrop);
            }
            return backdrop + TestAssembly((source << 1) - 255, root - backdrop);
        }
        /// <summary>
        /// Keeps the source channels' spread but moves them to the backdrop's luminance.
        /// </summary>
        internal static void EnableMethod(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            ReplaceForm(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }
        /// <summary>
        /// Source moved to the backdrop's luminance, then rescaled to the backdrop's max-minus-min
        /// spread.
        /// </summary>
        internal static void UncheckStore(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int mixedRed, mixedGreen, mixedBlue;
            ReplaceForm(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out mixedRed, out mixedGreen, out mixedBlue);
            InsertForm(mixedRed, mixedGreen, mixedBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }
        internal static void ReplaceForm(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // Weights 77/151/28 sum to 256, and + binds tighter than >>, so the rounded weighted
            // difference is shifted as a whole; the negative shift floors.
            int delta = (lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 0x80 >> 8;
            int scale;
            int newRed = red + delta;
            int newGreen = green + delta;
            int newBlue = blue + delta;
            // For values within -256..511, bit 8 is set exactly when the value lies outside
            // 0..255, so one test checks all three channels.
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int luminosity = lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 0x80 >> 8;
                if (delta > 0)
                {
                    int maximum = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    // 16.16 fixed-point factor that moves the largest channel to 255 (or, below,
                    // the smallest to 0) while keeping luminosity fixed.
                    scale = ((255 - luminosity) << 16) / (maximum - luminosity);
                }
                else
                {
                    int minimum = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (luminosity << 16) / (luminosity - minimum);
                }
                // + 0x8000 rounds the 16.16 product to the nearest integer.
                newRed = luminosity + ((newRed - luminosity) * scale + 0x8000 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 0x8000 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 0x8000 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
        internal static void InsertForm(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int minimum = Math.Min(red, Math.Min(green, blue));
            int maximum = Math.Max(red, Math.Max(green, blue));
            // Gray input has no spread to scale, and the division below would be by zero, so every
            // channel takes the shared value.
            if (minimum == maximum)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }
            int satMinimum = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int luminosity;
            // Subtraction binds tighter than <<, so this is the target spread in 16.16 divided by
            // the input spread.
            int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMinimum << 16) / (maximum - minimum);
            luminosity = red * 77 + green * 151 + blue * 28 + 0x80 >> 8;
            int newRed = luminosity + ((red - luminosity) * scale + 0x8000 >> 16);
            int newGreen = luminosity + ((green - luminosity) * scale + 0x8000 >> 16);
            int newBlue = luminosity + ((blue - luminosity) * scale + 0x8000 >> 16);
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int lowScale;
                int highScale;
                int lowest = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int highest = Math.Max(newRed, Math.Max(newGreen, newBlue));
                // Each out-of-range side gets its own shrink factor toward luminosity, and the
                // smaller one pulls both ends inside 0..255; a side in range keeps 1.0 (0x10000).
                if (lowest < 0)
                {
                    lowScale = (luminosity << 16) / (luminosity - lowest);
                }
                else
                {
                    lowScale = 0x10000;
                }
                if (highest > 255)
                {
                    highScale = ((255 - luminosity << 16)) / (highest - luminosity);
                }
                else
                {
                    highScale = 0x10000;
                }
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((newRed - luminosity) * scale + 0x8000 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 0x8000 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 0x8000 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
        #endregion
    }
}
