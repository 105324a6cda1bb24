/*
 * Groups shared numeric constants in one internal class, several written as powers of two: the two
 * limits are ±(1 << 20), and there are 256 levels with 255 as the top level.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentResolver
    {
        internal const int NegativeLimit = -(1 << 20);
        internal const int CMYKLimit = 1 << 20;
        internal const double FloatEpsilon = 2.2204460492503131E-16;
        internal const double Sqrt2 = 1.4142135623730950488016892;
        internal const int ToleranceDivisor = 32;
        internal const float Pi = 3.1415927f;

        internal const int HighShift = 17;
        internal const int LowShift = 15;
        internal const int LevelCount = 256;
        internal const int ByteBits = 8;

        internal const int ScaleSize = 256;
        internal const int MaxLevel = 255;
        internal const int Scale = 12;
        /// <summary>
        /// First equals 1 &lt;&lt; Scale (4096), and Last is one less.
        /// </summary>
        internal const int First = 4096;
        internal const int Last = 4095;
    }
}
