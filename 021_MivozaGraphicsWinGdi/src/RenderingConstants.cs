/*
 * Groups numeric constants as internal const fields fixed at compile time. The fixed-value bounds
 * are ±1048576 (2^20), and Sqrt2 and Pi are stored at double and float precision respectively.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    class RenderingConstants
    {
        internal const int MinFixedValue = -1048576;
        internal const int MaxFixedValue = 1048576;
        internal const double Epsilon = 2.220446049250313e-16;
        internal const double Sqrt2 = 1.4142135623730951;
        internal const int IntBits = 32;
        internal const float Pi = 3.1415927f;
        internal const int TableSizeLarge = 17;
        internal const int TableSizeSmall = 15;
        internal const int ColorLevels = 256;
    }
}
