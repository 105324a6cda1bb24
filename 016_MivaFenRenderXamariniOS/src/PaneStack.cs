/*
 * Static fixed-point helpers for 8-bit channel values, where factors run from 0 to 256 and a right
 * shift by 8 stands for division by 256. They cover scaling and mixing packed colors,
 * single-channel blend formulas, and two routines on RGB triples. Those two routines move a color
 * to another luminosity or another channel spread, and ReduceOptions and ExtractMemory combine
 * them.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS;

internal class PaneStack
{
    public PaneStack() : base()
    {
    }

    /// <summary>
    /// Maps 0..255 onto 0..256 so the result can serve as a factor: 255 gives 256, 128 gives 129,
    /// and 127 stays 127.
    /// </summary>
    internal static int EnableStore(int value)
    {
        return value + (value >> 7);
    }

    internal static int TestAction(int value, int factor)
    {
        return (value * factor) >> 8;
    }

    internal static int EnableDialog(int value1, int factor1, int value2, int factor2)
    {
        return ((value1 * factor1) >> 8) + ((value2 * factor2) >> 8);
    }

    /// <summary>
    /// Scales each of the four bytes of both colors and adds them byte by byte, with no clamping of
    /// sums above 255. Example: bytes 200 and 100 with factors of 128 each give 100 + 50 = 150.
    /// </summary>
    internal static int SaveMenu(int color1, int factor1, int color2, int factor2)
    {
        byte Red =
            (byte)
            ((((((color1 >> 24) & 255) * factor1) >> 8) +
              ((((color2 >> 24) & 255) * factor2) >> 8)));
        byte Green =
            (byte)
            ((((((color1 >> 16) & 255) * factor1) >> 8) +
              ((((color2 >> 16) & 255) * factor2) >> 8)));
        byte Blue =
            (byte)
            ((((((color1 >> 8) & 255) * factor1) >> 8) +
              ((((color2 >> 8) & 255) * factor2) >> 8)));
        byte Alpha =
            (byte)
            (((((color1 & 255) * factor1) >> 8) + (((color2 & 255) * factor2) >> 8)));


        int Result = (Red << 24) + (Green << 16) + (Blue << 8) + Alpha;

        return Result;
    }

    /// <summary>
    /// Computes exactly what SaveMenu computes.
    /// </summary>
    internal static int RemoveProject(int color1, int factor1, int color2, int factor2)
    {
        byte Red =
            (byte)
            ((((((color1 >> 24) & 255) * factor1) >> 8) +
              ((((color2 >> 24) & 255) * factor2) >> 8)));
        byte Green =
            (byte)
            ((((((color1 >> 16) & 255) * factor1) >> 8) +
              ((((color2 >> 16) & 255) * factor2) >> 8)));
        byte Blue =
            (byte)
            ((((((color1 >> 8) & 255) * factor1) >> 8) +
              ((((color2 >> 8) & 255) * factor2) >> 8)));
        byte Alpha =
            (byte)
            (((((color1 & 255) * factor1) >> 8) + (((color2 & 255) * factor2) >> 8)));

        int Result = (Red << 24) + (Green << 16) + (Blue << 8) + Alpha;

        return Result;
    }

    /// <summary>
    /// Moves from destination toward source by alpha/256: source 200, destination 100 and alpha 128
    /// give (12800 + 25600) &gt;&gt; 8 = 150.
    /// </summary>
    internal static int ShowAssembly(int source, int destination, int alpha)
    {
        return (((source - destination) * alpha) + (destination << 8)) >> 8;
    }

    /// <summary>
    /// Rounded product of two 0..255 values divided by 255. Example: 255 and 255 give 65153, then
    /// (65153 + 254) &gt;&gt; 8 = 255.
    /// </summary>
    internal static int BatchBuildActivator(int first, int second)
    {
        int l_Value = ((first * second) + 128);
        return (l_Value + (l_Value >> 8)) >> 8;
    }

    internal static int EnableComponent(int first, int second)
    {
        // Returns the sum minus the rounded product, so 128 and 128 give 256 - 64 = 192.
        return first + second - BatchBuildActivator(first, second);
    }

    internal static int ChangeIcon(int backdrop, int source)
    {
        int doubled = source << 1;

        // Sources above 127 use EnableComponent with 2 × source - 255, and the rest use the
        // product with 2 × source. Example: backdrop 100 and source 200 give 245 - 57 = 188.
        if (source > 127)
        {
            return EnableComponent(backdrop, doubled - 255);
        }
        else
        {
            return BatchBuildActivator(backdrop, doubled);
        }
    }

    internal static int AttachControl(int backdrop, int source)
    {
        source = 255 - source;

        // After source is inverted, a zero backdrop gives 0, and a backdrop at or above the
        // inverted source gives 255, which also keeps the divisor off zero. Otherwise the result
        // is backdrop × 255 / inverted source, rounded, so backdrop 100 and source 55 give 51200 /
        // 400 = 128.
        if (backdrop == 0)
            return 0;

        if (backdrop >= source)
            return 255;

        return ((backdrop * 510) + source) / (source << 1);
    }

    internal static int UncheckImage(int backdrop, int source)
    {
        backdrop = 255 - backdrop;

        // Works like AttachControl on the inverted backdrop, and source 0 always returns 0 or 255
        // before the division. Example: backdrop 200 and source 100 give 255 - 28150 / 200 = 115.
        if (backdrop == 0)
            return 255;

        if (backdrop >= source)
            return 0;

        return 255 - (((backdrop * 510) + source) / (source << 1));
    }

    internal static int HideView(int bg, int fg)
    {
        // A foreground below 128 pulls bg down by a product that vanishes at bg 0 and 255, so bg
        // 128 with fg 64 gives 128 - 32 = 96. Other foregrounds push bg toward d, which is a cubic
        // in bg below 64 and sqrt(255 × bg) above it.
        if (fg < 128)
        {
            return bg - BatchBuildActivator(BatchBuildActivator((255 - (fg << 1)), bg), (255 - bg));
        }
        else
        {
            int d;
            if (bg < 64)
            {
                d = BatchBuildActivator((BatchBuildActivator(((bg << 4) - 3060), bg) + 1020), bg);
            }
            else
            {
                d = (int)Math.Sqrt((255 * bg));
            }

            return bg + (BatchBuildActivator(((fg << 1) - 255), (d - bg)));
        }
    }

    internal static void ReduceOptions(int red1, int green1, int blue1, int red2,
        int green2, int blue2, out int red, out int green, out int blue)
    {
        ResolveLine(red2, green2, blue2, red1, green1, blue1,
            out red,
            out green,
            out blue);
    }

    internal static void ExtractMemory(int red1, int green1, int blue1, int red2,
        int green2, int blue2, out int red, out int green, out int blue)
    {
        int l_Color0R;
        int l_Color0G;
        int l_Color0B;

        // First moves the second triple to the first triple's luminosity. Then it rescales the
        // channel spread around that luminosity to the first triple's max minus min.
        ResolveLine(red2, green2, blue2, red1, green1, blue1,
            out l_Color0R, out l_Color0G, out l_Color0B);
        ToggleDatabase(l_Color0R, l_Color0G, l_Color0B, red1, green1, blue1, out red,
            out green, out blue);
    }

    internal static void ResolveLine(int colorR, int colorG, int colorB, int lumR,
        int lumG, int lumB, out int resultR, out int resultG, out int resultB)
    {
        // Luminosity weights 77, 151 and 28 sum to 256, and adding 128 rounds the result. The
        // difference in luminosity is added to every channel.
        int _L = ((((lumR - colorR) * 77) + ((lumG - colorG) * 151) +
                   ((lumB - colorB) * 28) + 128) >> 8);

        int _Scale;
        int _Color1R = colorR + _L;
        int _Color1G = colorG + _L;
        int _Color1B = colorB + _L;

        // Bit 0x100 is set for any channel from 256 to 510 and for any negative down to -255, so
        // this catches a channel outside 0..255. Channels are then scaled toward the target gray
        // in 16.16 fixed point until the extreme one lands on 255 or 0. Example: (250,100,100)
        // with lum (200,200,200) shifts by 55 to (305,155,155) and ends at (255,176,176).
        if (((_Color1R | _Color1G | _Color1B) & 0x100) != 0)
        {
            int l_Gray = ((((lumR * 77) + (lumG * 151) + (lumB * 28) + 128) >> 8));

            if (_L > 0)
            {
                int l_N = Math.Max(_Color1R, Math.Max(_Color1G, _Color1B));

                _Scale = ((255 - l_Gray) << 16) / (l_N - l_Gray);
            }
            else
            {
                int l_X = Math.Min(_Color1R, Math.Min(_Color1G, _Color1B));

                _Scale = (l_Gray << 16) / (l_Gray - l_X);
            }

            _Color1R = l_Gray + (((_Color1R - l_Gray) * _Scale + (1 << 15)) >> 16);
            _Color1G = l_Gray + (((_Color1G - l_Gray) * _Scale + (1 << 15)) >> 16);
            _Color1B = l_Gray + (((_Color1B - l_Gray) * _Scale + (1 << 15)) >> 16);
        }

        resultR = _Color1R;
        resultG = _Color1G;
        resultB = _Color1B;
    }

    internal static void ToggleDatabase(int colorR, int colorG, int colorB, int satR,
        int satG, int satB, out int resultR, out int resultG, out int resultB)
    {
        int _Minimum = Math.Min(colorR, (Math.Min(colorG, colorB)));
        int _Middle = Math.Max(colorR, (Math.Max(colorG, colorB)));

        // A gray color has no spread to scale, so all three channels get the same value.
        if (_Minimum == _Middle)
        {
            resultR = colorG;
            resultG = colorG;
            resultB = colorG;
            return;
        }

        int _OldMinimum = Math.Min(satR, Math.Min(satG, satB));

        int _Scale =
            ((Math.Max(satR, Math.Max(satG, satB)) - _OldMinimum) << 16) /
            (_Middle - _Minimum);

        int _L = ((colorR * 77) + (colorG * 151) + (colorB * 28) + 128) >> 8;

        int _Color1R = _L + (((colorR - _L) * _Scale + (1 << 15)) >> 16);
        int _Color1G = _L + (((colorG - _L) * _Scale + (1 << 15)) >> 16);
        int _Color1B = _L + (((colorB - _L) * _Scale + (1 << 15)) >> 16);

        // The first pass can overshoot, so the smaller of two scales pins the low end at 0 or the
        // high end at 255 around _L. Example: (150,100,100) with a sat spread of 255 gets a scale
        // of 334233, reaches (293,38,38) and ends at (255,54,54).
        if (((_Color1R | _Color1G | _Color1B) & 0x100) != 0)
        {
            int _Minimum2 = Math.Min(_Color1R, Math.Min(_Color1G, _Color1B));
            int _Maximum2 = Math.Max(_Color1R, Math.Max(_Color1G, _Color1B));

            int l_Scale1;
            int l_Scale2;

            if (_Minimum2 < 0)
            {
                l_Scale1 = (_L << 16) / (_L - _Minimum2);
            }
            else
            {
                l_Scale1 = 1 << 16;
            }

            if (_Maximum2 > 255)
            {
                l_Scale2 = ((255 - _L) << 16) / (_Maximum2 - _L);
            }
            else
            {
                l_Scale2 = 1 << 16;
            }

            _Scale = Math.Min(l_Scale1, l_Scale2);

            _Color1R = _L + (((_Color1R - _L) * _Scale + (1 << 15)) >> 16);
            _Color1G = _L + (((_Color1G - _L) * _Scale + (1 << 15)) >> 16);
            _Color1B = _L + (((_Color1B - _L) * _Scale + (1 << 15)) >> 16);
        }

        resultR = _Color1R;
        resultG = _Color1G;
        resultB = _Color1B;
    }
}
