/*
 * Shared numeric constants. SubpixelScale is 1 << SubpixelShift and SubpixelMask is one less,
 * AlphaScale is 1 << AlphaShift, and DoubleEpsilon is the double machine epsilon, 2^-52.
 */
using System;

namespace MivaFen.Render.Uwp
{
    internal class RenderConstants
    {
        internal const int MinFixedValue = -1048576;
        internal const int MaxFixedValue = 1048576;
        internal const double DoubleEpsilon = 2.220446049250313080847263336181640625e-16;
        internal const double Sqrt2 = 1.4142135623730951;
        internal const int BlockSize = 32;
        internal const float Pi = (float)Math.PI;
        internal const int ShiftHigh = 17;
        internal const int ShiftLow = 15;
        internal const int AlphaScale = 256;
        internal const int AlphaShift = 8;
        internal const int ColorLevels = 256;
        internal const int MaxColorValue = 255;
        internal const int SubpixelShift = 12;
        internal const int SubpixelScale = 4096;
        internal const int SubpixelMask = 4095;
    }
}
