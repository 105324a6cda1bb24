namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.RenderingSurfaces;
    using System;

    /// <summary>
    /// Integer colour math on 0..255 channels. Shifts by 8 stand in for division by 255, with small
    /// rounding errors.
    /// </summary>
    internal class BlendMath
    {
        public BlendMath()
        {
        }

        internal static Int32 ToAlphaScale(Int32 alpha)
        {
            // Maps 0..255 to 0..256. For example, 255 becomes 256, so a later >> 8 keeps full
            // intensity.
            return alpha + (alpha >> 7);
        }

        internal static Int32 MultiplyScaled(Int32 value, Int32 scale)
        {
            return (value * scale) >> 8;
        }

        internal static Int32 MultiplyAdd(Int32 value1, Int32 scale1, Int32 value2, Int32 scale2)
        {
            return ((value1 * scale1) >> 8) + ((value2 * scale2) >> 8);
        }

        internal static Int32 BlendColors(Int32 color1, Int32 weight1, Int32 color2, Int32 weight2)
        {
            // The weights are expected to add up to at most 256. Otherwise a channel passes 255,
            // and the cast to Byte wraps it.
            Byte a = (Byte)(((((color1 >> 24) & 0xFF) * weight1) >> 8) + ((((color2 >> 24) & 0xFF) * weight2) >> 8));
            Byte r = (Byte)(((((color1 >> 16) & 0xFF) * weight1) >> 8) + ((((color2 >> 16) & 0xFF) * weight2) >> 8));
            Byte g = (Byte)(((((color1 >> 8) & 0xFF) * weight1) >> 8) + ((((color2 >> 8) & 0xFF) * weight2) >> 8));
            Byte b = (Byte)((((color1 & 0xFF) * weight1) >> 8) + (((color2 & 0xFF) * weight2) >> 8));

            return ((a << 24) + (r << 16) + (g << 8) + b);
        }

        internal static Int32 MixColors(Int32 color1, Int32 weight1, Int32 color2, Int32 weight2)
        {
            Byte a = (Byte)(((((color1 >> 24) & 0xFF) * weight1) >> 8) + ((((color2 >> 24) & 0xFF) * weight2) >> 8));
            Byte r = (Byte)(((((color1 >> 16) & 0xFF) * weight1) >> 8) + ((((color2 >> 16) & 0xFF) * weight2) >> 8));
            Byte g = (Byte)(((((color1 >> 8) & 0xFF) * weight1) >> 8) + ((((color2 >> 8) & 0xFF) * weight2) >> 8));
            Byte b = (Byte)((((color1 & 0xFF) * weight1) >> 8) + (((color2 & 0xFF) * weight2) >> 8));

            return ((a << 24) + (r << 16) + (g << 8) + b);
        }

        internal static Int32 Lerp(Int32 target, Int32 source, Int32 alpha)
        {
            // Linear interpolation with a weight from 0 to 256. For example, values 200 and 100
            // with weight 128 give 150.
            return (((target - source) * alpha) + (source << 8)) >> 8;
        }

        internal static Int32 MultiplyDiv255(Int32 value1, Int32 value2)
        {
            // Rounded multiply, then divide by 255. For example, 255*255 gives exactly 255, and
            // 128*128 gives 64.
            Int32 temp = value1 * value2 + 0x80;
            return (temp + (temp >> 8)) >> 8;
        }

        internal static Int32 Screen(Int32 backdrop, Int32 source)
        {
            // Screen blend: a + b - a*b/255.
            return backdrop + source - MultiplyDiv255(backdrop, source);
        }

        internal static Int32 HardLight(Int32 backdrop, Int32 source)
        {
            // Doubles the second value, then uses multiply for 127 and below and screen with the
            // doubled value less 255 above that. This is the hard-light split.
            Int32 temp = source << 1;

            if (source <= 0x7F)
            {
                return MultiplyDiv255(backdrop, temp);
            }
            else
            {
                return Screen(backdrop, temp - 255);
            }
        }

        internal static Int32 ColorDodge(Int32 backdrop, Int32 source)
        {
            source = 255 - source;

            if (backdrop == 0)
            {
                return 0;
            }

            if (backdrop >= source)
            {
                return 0xFF;
            }

            // Dodge. The result is 0 when the value is 0, and 255 once the value reaches the
            // inverse. For example, 100 and 155 give (51000+100)/200 = 255.
            return (510 * backdrop + source) / ((source << 1));
        }

        internal static Int32 ColorBurn(Int32 backdrop, Int32 source)
        {
            // Burn mirrors the dodge above, working on the inverted value.
            backdrop = 255 - backdrop;

            if (backdrop == 0)
            {
                return 0xFF;
            }

            if (backdrop >= source)
            {
                return 0;
            }

            return 255 - (510 * backdrop + source) / ((source << 1));
        }

        internal static Int32 SoftLight(Int32 backdrop, Int32 source)
        {
            if (source < 0x80)
            {
                return backdrop - MultiplyDiv255((MultiplyDiv255((255 - (source << 1)), backdrop)), (255 - backdrop));
            }
            else
            {
                Int32 temp;

                // For values under 64 this is a polynomial approximation. For larger values it
                // uses a real square root. Soft light needs this curve.
                if (backdrop < 64)
                {
                    temp = MultiplyDiv255((MultiplyDiv255(((backdrop << 4) - 3060), backdrop) + 1020), backdrop);
                }
                else
                {
                    temp = (Int32)Math.Sqrt(255.0 * backdrop);
                }

                return backdrop + MultiplyDiv255((source << 1) - 255, (temp - backdrop));
            }
        }

        internal static void BlendLuminosity(Int32 red, Int32 green, Int32 blue, Int32 otherRed, Int32 otherGreen, Int32 otherBlue, out Int32 resultRed, out Int32 resultGreen, out Int32 resultBlue)
        {
            BlendMath.SetLuminosity(otherRed, otherGreen, otherBlue, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void BlendHue(Int32 red, Int32 green, Int32 blue, Int32 otherRed, Int32 otherGreen, Int32 otherBlue, out Int32 resultRed, out Int32 resultGreen, out Int32 resultBlue)
        {
            Int32 a, r, c;
            BlendMath.SetLuminosity(otherRed, otherGreen, otherBlue, red, green, blue, out a, out r, out c);
            BlendMath.SetSaturation(a, r, c, red, green, blue, out resultRed, out resultGreen, out resultBlue);
        }

        internal static void SetLuminosity(Int32 red, Int32 green, Int32 blue, Int32 lumRed, Int32 lumGreen, Int32 lumBlue, out Int32 resultRed, out Int32 resultGreen, out Int32 resultBlue)
        {
            // d is the difference in luminance, using weights 77, 151 and 28 that sum to 256. The
            // +128 rounds the result.
            Int32 d = (((lumRed - red) * 77) + ((lumGreen - green) * 151) + ((lumBlue - blue) * 28) + 128) >> 8;

            Int32 r = red + d;
            Int32 c = green + d;
            Int32 b = blue + d;

            // Bit 8 is set when a channel goes above 255, and negative values also have that bit
            // set. In either case the colour is scaled toward the luminance to bring it back in
            // range.
            if (((r | c | b) & 0x100) != 0)
            {
                Int32 l = ((lumRed * 77) + (lumGreen * 151) + (lumBlue * 28) + 128) >> 8;
                Int32 t;

                if (d > 0)
                {
                    Int32 max = Math.Max(r, Math.Max(c, b));
                    // The 16.16 fixed-point scale t makes the largest channel land exactly on 255.
                    t = (255 - l << 16) / (max - l);
                }
                else
                {
                    Int32 min = Math.Min(r, Math.Min(c, b));
                    t = (l << 16) / (l - min);
                }

                r = l + ((r - l) * t + 0x8000 >> 16);
                c = l + ((c - l) * t + 0x8000 >> 16);
                b = l + ((b - l) * t + 0x8000 >> 16);
            }

            resultRed = r;
            resultGreen = c;
            resultBlue = b;
        }

        internal static void SetSaturation(Int32 red, Int32 green, Int32 blue, Int32 satRed, Int32 satGreen, Int32 satBlue, out Int32 resultRed, out Int32 resultGreen, out Int32 resultBlue)
        {
            Int32 p = Math.Min(red, Math.Min(green, blue));
            Int32 n = Math.Max(red, Math.Max(green, blue));

            // A grey colour has no saturation to scale, so every channel takes the middle value.
            if (p == n)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            Int32 smin = Math.Min(satRed, Math.Min(satGreen, satBlue));
            Int32 smax = Math.Max(satRed, Math.Max(satGreen, satBlue));

            // The source colour's min-to-max range is stretched to match the saturation of the
            // other colour.
            Int32 s = ((smax - smin) * (1 << 16)) / (n - p);
            Int32 l = (((red * 77) + (green * 151) + (blue * 28) + 128) >> 8);

            Int32 r = l + ((red - l) * s + 0x8000 >> 16);
            Int32 g = l + ((green - l) * s + 0x8000 >> 16);
            Int32 b = l + ((blue - l) * s + 0x8000 >> 16);

            if (((r | g | b) & 0x100) != 0)
            {
                Int32 smink;
                Int32 smaxk;

                Int32 k = Math.Min(r, Math.Min(g, b));
                Int32 l2 = Math.Max(r, Math.Max(g, b));

                if (k < 0)
                {
                    smink = (l << 16) / (l - k);
                }
                else
                {
                    smink = 1 << 16;
                }

                if (l2 > 0xFF)
                {
                    smaxk = (0xFF - l << 16) / (l2 - l);
                }
                else
                {
                    smaxk = 1 << 16;
                }

                // The smaller of the two scales is used, so both the low and the high limits are
                // respected at the same time.
                s = Math.Min(smink, smaxk);
                r = l + ((r - l) * s + 0x8000 >> 16);
                g = l + ((g - l) * s + 0x8000 >> 16);
                b = l + ((b - l) * s + 0x8000 >> 16);
            }

            resultRed = r;
            resultGreen = g;
            resultBlue = b;
        }
    }
}
