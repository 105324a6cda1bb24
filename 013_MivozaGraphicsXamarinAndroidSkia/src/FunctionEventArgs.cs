/*
 * Shared numeric constants with no behaviour. FixedMin and FixedMax are ±2^20, and DoubleEpsilon
 * is 2^-52, the gap from 1.0 to the next double.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;

    internal class FunctionEventArgs
    {

        internal const int FixedMin = -1048576;

        internal const int FixedMax = +1048576;

        internal const Double DoubleEpsilon = 2.220446049250313E-016;

        internal const Double SquareRootOfTwo = 1.4142135623730951;

        internal const int WordBits = 32;

        internal const float Pi = 3.1415927f;

        internal const int LargeShift = 17;

        internal const int SmallShift = 15;

        internal const int Scale256 = 256;

    }
}
