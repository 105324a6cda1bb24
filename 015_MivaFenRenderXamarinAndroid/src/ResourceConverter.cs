/*
 * Integer helpers for blending 8-bit colour values. Weighted sums and interpolation divide by 256
 * with shifts. The per-channel blend formulas divide by 255 through EnableMenu's rounded multiply,
 * which RebuildToolbar, NavigateRegistry and AttachDatabase build on. ExtractMethod and
 * OpenTreeNode chain OpenReference, which moves a colour to another's luminance (weights 77/151/28
 * out of 256), and SortContext, which rescales a colour's channel spread, both with 16.16
 * fixed-point factors.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android

{
    internal class ResourceConverter
    {
        internal static int FreeDialog(int value)
        {
            // Maps 0..255 onto 0..256 (127 stays 127, 128 becomes 129, 255 becomes 256), so a
            // later (v * a) >> 8 with a full weight returns v unchanged.
            return value + (value >> 7);
        }

        internal static int OpenNode(int value, int alpha)
        {
            return (value * alpha) >> 8;
        }

        internal static int NavigateMenuItem(int value1, int alpha1, int value2, int alpha2)
        {
            return ((value1 * alpha1) >> 8) + ((value2 * alpha2) >> 8);
        }

        /// <summary>
        /// Weights each of the four bytes of two packed colours separately; the byte casts keep
        /// only the low 8 bits, so a channel sum above 255 wraps.
        /// </summary>
        internal static int OrderMenuItem(int color1, int alpha1, int color2, int alpha2)
        {
            byte red = (byte)(((((color1 >> 24) & 0xFF) * alpha1) >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8));
            byte green = (byte)(((((color1 >> 16) & 0xFF) * alpha1) >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8));
            byte blue = (byte)(((((color1 >> 8) & 0xFF) * alpha1) >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8));
            byte k = (byte)((((color1 & 0xFF) * alpha1) >> 8) + (((color2 & 0xFF) * alpha2) >> 8));

            return (red << 24) + (green << 16) + (blue << 8) + k;
        }

        internal static int QuoteSolution(int color1, int alpha1, int color2, int alpha2)
        {
            byte red = (byte)(((((color1 >> 24) & 0xFF) * alpha1) >> 8) + ((((color2 >> 24) & 0xFF) * alpha2) >> 8));
            byte green = (byte)(((((color1 >> 16) & 0xFF) * alpha1) >> 8) + ((((color2 >> 16) & 0xFF) * alpha2) >> 8));
            byte blue = (byte)(((((color1 >> 8) & 0xFF) * alpha1) >> 8) + ((((color2 >> 8) & 0xFF) * alpha2) >> 8));
            byte k = (byte)((((color1 & 0xFF) * alpha1) >> 8) + (((color2 & 0xFF) * alpha2) >> 8));

            return (red << 24) + (green << 16) + (blue << 8) + k;
        }

        internal static int ExtractDisk(int source, int backdrop, int alpha)
        {
            // Linear interpolation backdrop + (source - backdrop) * alpha / 256: source 200,
            // backdrop 100, alpha 128 gives 150.
            return ((source - backdrop) * alpha + (backdrop << 8)) >> 8;
        }

        internal static int EnableMenu(int first, int second)
        {
            // Rounded product divided by 255 without a division: 255 * 255 gives 255, and 128 *
            // 128 gives 64.
            int value = first * second + 0x80;
            value += value >> 8;
            return value >> 8;
        }

        internal static int RebuildToolbar(int backdrop, int source)
        {
            // Computes b + s - b * s / 255, so 128 and 128 give 192, and a zero input returns the
            // other unchanged.
            return backdrop + source - EnableMenu(backdrop, source);
        }

        internal static int NavigateRegistry(int backdrop, int source)
        {
            // source*2 covers 0..254 for the lower half and 256..510 for the upper half. The upper
            // branch therefore subtracts 255 before passing the value on to RebuildToolbar.
            int bit = source << 1;
            // Backdrop 100 with source 200 takes the upper branch: 400 - 255 = 145, and 100 + 145
            // - 57 = 188.
            if (source <= 0x7F)
            {
                return EnableMenu(backdrop, bit);
            }

            return RebuildToolbar(backdrop, bit - 0xFF);
        }

        internal static int RemoveStream(int backdrop, int source)
        {
            // Returns round(255 * backdrop / (255 - source)), capped at 255: backdrop 50, source
            // 155 gives (25500 + 100) / 200 = 128. For a backdrop of 0 or more, the two early
            // returns also catch a zero divisor.
            source = 0xFF - source;
            if (backdrop == 0)
            {
                return 0;
            }

            if (backdrop >= source)
            {
                return 0xFF;
            }

            return (510 * backdrop + source) / (source << 1);
        }

        internal static int SplitTextFile(int backdrop, int source)
        {
            // Returns 255 - round(255 * (255 - backdrop) / source), floored at 0 once 255 -
            // backdrop reaches the source, which also covers source 0: backdrop 155, source 200
            // gives 255 - 25700 / 400 = 191.
            backdrop = 0xFF - backdrop;
            if (backdrop == 0)
            {
                return 0xFF;
            }

            if (backdrop >= source)
            {
                return 0;
            }

            return 0xFF - ((510 * backdrop + source) / (source << 1));
        }

        internal static int AttachDatabase(int backdrop, int source)
        {
            if (source < 0x80)
            {
                // Sources under 128 darken: backdrop minus (255 - 2s) * b * (255 - b) / 255², each
                // product through EnableMenu.
                return backdrop - EnableMenu(EnableMenu(0xFF - (source << 1), backdrop), 0xFF - backdrop);
            }

            int a;
            if (backdrop < 0x40)
            {
                // A cubic in fixed point, ((16b - 12)b + 4)b on a 0..1 scale, used for backdrops
                // under 64; backdrop 32 gives 88.
                a = EnableMenu(EnableMenu((backdrop << 4) - 0x0C * 0xFF, backdrop) + 0x04 * 0xFF, backdrop);
            }
            else
            {
                // Square root scaled back to 0..255: backdrop 100 gives (int)Math.Sqrt(25500) =
                // 159.
                a = (int)System.Math.Sqrt(255d * backdrop);
            }

            // Moves the backdrop toward a by (2s - 255) / 255 of the gap: backdrop 100, source 200
            // gives 100 + 34 = 134.
            return backdrop + EnableMenu((source << 1) - 0xFF, a - backdrop);
        }

        internal static void ExtractMethod(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            OpenReference(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void OpenTreeNode(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int r, g, b;

            OpenReference(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out r, out g, out b);
            // After taking the backdrop's luminance, the channel spread is rescaled to the
            // backdrop's spread.
            SortContext(r, g, b, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void OpenReference(int colorRed, int colorGreen, int colorBlue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int lightness = (((((lumRed - colorRed) * 77 + (lumGreen - colorGreen) * 151 + (lumBlue - colorBlue) * 28 + 0x80) >> 8)));

            int red = colorRed + lightness;
            int green = colorGreen + lightness;
            int blue = colorBlue + lightness;

            // With inputs in 0..255 each channel stays within -255..510, where bit 0x100 is set
            // exactly for values below 0 or above 255.
            if (((red | green | blue) & 0x100) != 0)
            {
                int luma = (((lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 0x80) >> 8));

                int scale;
                if (lightness > 0)
                {
                    int max = System.Math.Max(red, System.Math.Max(green, blue));
                    // Offsets from luma are scaled so the extreme channel lands on 255 or 0:
                    // colour (250,100,100) moved to grey 200 shifts by 55, red reaches 305, and
                    // the scale 55/105 brings it to 255 with green and blue at 176.
                    scale = ((0xFF - luma) << 16) / (max - luma);
                }
                else
                {
                    int min = System.Math.Min(red, System.Math.Min(green, blue));
                    scale = (luma << 16) / (luma - min);
                }

                red = luma + (((red - luma) * scale + 0x8000) >> 16);
                green = luma + (((green - luma) * scale + 0x8000) >> 16);
                blue = luma + (((blue - luma) * scale + 0x8000) >> 16);
            }

            resultRed = red;
            resultGreen = green;
            resultBlue = blue;
        }

        internal static void SortContext(int colorRed, int colorGreen, int colorBlue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int ss_min = System.Math.Min(colorRed, System.Math.Min(colorGreen, colorBlue));
            int ss_max = System.Math.Max(colorRed, System.Math.Max(colorGreen, colorBlue));

            // A grey colour has no spread to scale, so it comes back unchanged (its green value is
            // copied to all three).
            if (ss_min == ss_max)
            {
                resultRed = colorGreen;
                resultGreen = colorGreen;
                resultBlue = colorGreen;
                return;
            }

            int tt_min = System.Math.Min(satRed, System.Math.Min(satGreen, satBlue));
            int tt_max = System.Math.Max(satRed, System.Math.Max(satGreen, satBlue));
            // Ratio of the two spreads in 16.16 fixed point: colour (200,100,100) with a target
            // spread of 50 gives 32768 and lightness 130, and the result is (165,115,115).
            int scale = ((tt_max - tt_min) << 16) / (ss_max - ss_min);
            int lightness = ((colorRed * 77 + colorGreen * 151 + colorBlue * 28 + 128) >> 8);

            int red = lightness + ((((colorRed - lightness) * scale) + 0x8000) >> 16);
            int green = lightness + ((((colorGreen - lightness) * scale) + 0x8000) >> 16);
            int blue = lightness + ((((colorBlue - lightness) * scale) + 0x8000) >> 16);

            if (((red | green | blue) & 0x100) != 0)
            {
                int min = System.Math.Min(red, System.Math.Min(green, blue));
                int max = System.Math.Max(red, System.Math.Max(green, blue));
                int scale1;
                int scale2;

                if (min < 0)
                {
                    scale1 = (lightness << 16) / (lightness - min);
                }
                else
                {
                    scale1 = 0x10000;
                }
                if (max > 0xFF)
                {
                    scale2 = ((0xFF - lightness) << 16) / (max - lightness);
                }
                else
                {
                    scale2 = 0x10000;
                }

                // The smaller factor satisfies both bounds, pulling every channel back into 0..255
                // around the lightness.
                scale = System.Math.Min(scale1, scale2);

                red = lightness + (((red - lightness) * scale + 0x8000) >> 16);
                green = lightness + (((green - lightness) * scale + 0x8000) >> 16);
                blue = lightness + (((blue - lightness) * scale + 0x8000) >> 16);
            }

            resultRed = red;
            resultGreen = green;
            resultBlue = blue;
        }
    }
}
