/*
 * Integer colour arithmetic for compositing: 8-bit channel and packed ARGB blending, the separable
 * blend modes (screen, hard light, dodge, burn, soft light) and the non-separable hue and
 * luminosity modes. The separable modes take one backdrop and one source channel in 0..255 and
 * build on MultiplyDiv255. BlendHue and BlendLuminosity work on whole RGB triples through
 * SetLuminosity and SetSaturation. Those two share one luminance estimate with weights 77, 151 and
 * 28, which sum to 256, and they rescale channels in 16.16 fixed point.
 */
using MivaFen.Rendering.Core;
using System;

namespace MivaFen.Render.Uwp
{
    internal class ColorMath
    {
        public ColorMath()
        {
        }

        /// <summary>
        /// Maps an alpha in 0..255 onto 0..256 so that a later "&gt;&gt; 8" can leave a value
        /// unchanged: 255 gives 256 and 127 gives 127, while 128 gives 129.
        /// </summary>
        internal static int ToAlphaScale(int alpha)
        {
            return alpha + (alpha >> 7);
        }

        /// <summary>
        /// Scale is in 1/256 units, so a scale of 256 returns the value unchanged, for example (200
        /// * 256) &gt;&gt; 8 = 200.
        /// </summary>
        internal static int MultiplyScaled(int value, int scale)
        {
            return (value * scale) >> 8;
        }

        /// <summary>
        /// Each product is shifted on its own before the sum, so both terms are truncated
        /// separately.
        /// </summary>
        internal static int MultiplyAdd(int value1, int scale1, int value2, int scale2)
        {
            return ((value1 * scale1) >> 8) +
                    ((value2 * scale2) >> 8);
        }

        /// <summary>
        /// Each of the four 8-bit channels is weighted and summed on its own, and the byte cast
        /// keeps the low 8 bits of each sum. The weights are in 1/256 units.
        /// </summary>
        internal static int BlendColors(int color1, int weight1, int color2, int weight2)
        {
            byte a = (byte)(((((color1 >> 24) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 24) & 0xff) * weight2) >> 8));
            byte r = (byte)(((((color1 >> 16) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 16) & 0xff) * weight2) >> 8));
            byte g = (byte)(((((color1 >> 8) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 8) & 0xff) * weight2) >> 8));
            byte b = (byte)((((color1 & 0xff) * weight1) >> 8) +
                    (((color2 & 0xff) * weight2) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        internal static int MixColors(int color1, int weight1, int color2, int weight2)
        {
            byte a = (byte)(((((color1 >> 24) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 24) & 0xff) * weight2) >> 8));
            byte r = (byte)(((((color1 >> 16) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 16) & 0xff) * weight2) >> 8));
            byte g = (byte)(((((color1 >> 8) & 0xff) * weight1) >> 8) +
                    ((((color2 >> 8) & 0xff) * weight2) >> 8));
            byte b = (byte)((((color1 & 0xff) * weight1) >> 8) +
                    (((color2 & 0xff) * weight2) >> 8));
            return (a << 24) + (r << 16) + (g << 8) + b;
        }

        /// <summary>
        /// Alpha runs from 0, which returns source, to 256, which returns target. For example,
        /// target 200, source 100 and alpha 128 give (100 * 128 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int Lerp(int target, int source, int alpha)
        {
            return (((target - source) * alpha) +
                    (source << 8)) >> 8;
        }

        /// <summary>
        /// Rounded a * b / 255 without a division. For 255 * 255 the product plus 128 is 65153,
        /// 65153 &gt;&gt; 8 = 254, and (65153 + 254) &gt;&gt; 8 = 255.
        /// </summary>
        internal static int MultiplyDiv255(int value1, int value2)
        {
            int product = (value1 * value2) + 0x80;
            return ((product + (product >> 8)) >> 8);
        }

        /// <summary>
        /// a + b - a*b/255. The result never drops below either input while both lie in 0..255.
        /// </summary>
        internal static int Screen(int backdrop, int source)
        {
            return backdrop + source - MultiplyDiv255(backdrop, source);
        }

        internal static int HardLight(int backdrop, int source)
        {
            int doubleSource = source << 1;

            // Below mid-grey multiply by twice the source; above it screen with twice the source
            // less 255.
            if (source <= 0x7f)
                return MultiplyDiv255(backdrop, doubleSource);
            else
                return Screen(backdrop, doubleSource - 255);
        }

        /// <summary>
        /// After inverting the source the result is round(255 * backdrop / inverted). For backdrop
        /// 100 and source 55: (51000 + 200) / 400 = 128. A source of 255 inverts to 0, which always
        /// falls into one of the first two branches, so there is no division by zero.
        /// </summary>
        internal static int ColorDodge(int backdrop, int source)
        {
            source = 255 - source;

            if (backdrop == 0)
                return 0x00;
            else if (backdrop >= source)
                return 0xff;
            else
                return ((510 * backdrop + source) / (source << 1));
        }

        /// <summary>
        /// This mirrors ColorDodge on the inverted backdrop. A source of 0 with a nonzero inverted
        /// backdrop goes to the 0x00 branch, so the divisor is never zero.
        /// </summary>
        internal static int ColorBurn(int backdrop, int source)
        {
            backdrop = 255 - backdrop;

            if (backdrop == 0)
                return 0xff;
            else if (backdrop >= source)
                return 0x00;
            else
                return 255 - ((510 * backdrop + source) / (source << 1));
        }

        /// <summary>
        /// Soft light on 0..255 values. A dark source darkens by (255 - 2s) * b * (255 - b) / 255².
        /// A light source moves b toward a curve D: below 0x40 D is a cubic in b, and above it D is
        /// sqrt(255 * b). The last line weights that move by 2s - 255.
        /// </summary>
        internal static int SoftLight(int backdrop, int source)
        {
            if (source < 0x80)
                return backdrop - (MultiplyDiv255(MultiplyDiv255((255 - (source << 1)), backdrop), 255 - backdrop));
            int adjusted;

            if (backdrop < 0x40)
                adjusted = MultiplyDiv255(MultiplyDiv255((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            else
                adjusted = (int)Math.Sqrt(0xff * backdrop);

            return backdrop + MultiplyDiv255((source << 1) - 255, adjusted - backdrop);
        }

        /// <summary>
        /// The other colour is the base, and red/green/blue supply only the luminance, so the
        /// result keeps the other colour's hue and saturation.
        /// </summary>
        internal static void BlendLuminosity(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            SetLuminosity(otherRed, otherGreen, otherBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// The other colour first takes this colour's luminance. The second step gives it this
        /// colour's channel spread, so only the hue comes from the other colour.
        /// </summary>
        internal static void BlendHue(int red, int green, int blue, int otherRed, int otherGreen, int otherBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int lumRed, lumGreen, lumBlue;
            SetLuminosity(otherRed, otherGreen, otherBlue, red, green, blue, out lumRed, out lumGreen, out lumBlue);
            SetSaturation(lumRed, lumGreen, lumBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Shifts all three channels by the rounded luminance difference. If a channel leaves
        /// 0..255, the triple is pulled toward the target luminance in 16.16 fixed point until the
        /// extreme channel lands on 255 or 0.
        /// </summary>
        internal static void SetLuminosity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int delta = ((lumRed - red) * 77 +
                               (lumGreen - green) * 151 +
                               (lumBlue - blue) * 28 + 0x80) >> 8;

            int scale;
            int newRed = red + delta;
            int newGreen = green + delta;
            int newBlue = blue + delta;

            // For values in -256..511, bit 0x100 is set exactly when the value lies outside
            // 0..255. With inputs in 0..255 the shifted channels stay in that range.
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int lum = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;

                if (delta > 0)
                {
                    int maxValue = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    // When delta is positive only the top can overflow. Here maxValue exceeds 255,
                    // which is at least lum, so the divisor is positive.
                    scale = ((255 - lum) << 16) / (maxValue - lum);
                }
                else
                {
                    int minValue = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (lum << 16) / (lum - minValue);
                }

                newRed = lum + (((newRed - lum) * scale + 0x8000) >> 16);
                newGreen = lum + (((newGreen - lum) * scale + 0x8000) >> 16);
                newBlue = lum + (((newBlue - lum) * scale + 0x8000) >> 16);
            }

            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }

        /// <summary>
        /// Rescales the channels about their own luminance so that max minus min equals the spread
        /// of the sat triple. For (100, 50, 50) with a sat spread of 200, scale is 4.0, lum is 65
        /// and the result is (205, 5, 5).
        /// </summary>
        internal static void SetSaturation(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int minValue = Math.Min(red, Math.Min(green, blue));
            int maxValue = Math.Max(red, Math.Max(green, blue));

            // A grey triple has no spread to scale, and the three channels are equal here, so
            // green stands for all of them.
            if (minValue == maxValue)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int minSat = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int maxSat = Math.Max(satRed, Math.Max(satGreen, satBlue));
            int scale = ((maxSat - minSat) << 16) / (maxValue - minValue);

            int lum = ((red * 77) + (green * 151) + (blue * 28) + 128) >> 8;
            int newRed = lum + (((red - lum) * scale + 0x8000) >> 16);
            int newGreen = lum + (((green - lum) * scale + 0x8000) >> 16);
            int newBlue = lum + (((blue - lum) * scale + 0x8000) >> 16);

            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int minResult = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int maxResult = Math.Max(newRed, Math.Max(newGreen, newBlue));
                int lowScale, highScale;

                if (minResult < 0)
                    lowScale = (lum << 16) / (lum - minResult);
                else
                    lowScale = 0x10000;

                if (maxResult > 0xff)
                    highScale = ((255 - lum) << 16) / (maxResult - lum);
                else
                    highScale = 0x10000;

                // The smaller factor brings both the low and the high overflow back into 0..255
                // while keeping lum fixed.
                scale = Math.Min(lowScale, highScale);
                newRed = lum + (((newRed - lum) * scale + 0x8000) >> 16);
                newGreen = lum + (((newGreen - lum) * scale + 0x8000) >> 16);
                newBlue = lum + (((newBlue - lum) * scale + 0x8000) >> 16);
            }

            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
    }
}
