/*
 * Shared numeric constants for coordinate limits, floating-point tolerance, byte and alpha
 * scaling, and 12-bit fixed-point arithmetic.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuItemHelper
    {
        /// <summary>
        /// Coordinates are limited to plus or minus 2^20.
        /// </summary>
        internal const int MinCoordinate = -1048576;
        internal const int MaxCoordinate = 1048576;
        /// <summary>
        /// The double machine epsilon, 2^-52.
        /// </summary>
        internal const double Epsilon = 2.220446049250313E-16;
        internal const double Sqrt2 = 1.4142135623730951;
        internal const int Constant32 = 32;
        internal const float Pi = 3.1415927f;
        internal const int Constant17 = 17;
        internal const int Constant15 = 15;
        internal const int Scale256 = 256;
        internal const int Shift8 = 8;
        internal const int AlphaScale = 256;
        internal const int MaxByte = 255;
        /// <summary>
        /// FixedOne is 1 &lt;&lt; FixedShift, and FixedMask is FixedOne - 1, which keeps only the
        /// fractional bits.
        /// </summary>
        internal const int FixedShift = 12;
        internal const int FixedOne = 4096;
        internal const int FixedMask = 4095;
    }
}
