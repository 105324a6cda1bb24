/*
 * Holds numeric constants with no behaviour: shift sizes with their matching powers of two and
 * masks, plus a few floating-point values.
 */
using System.Runtime.CompilerServices;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SymbolSite
    {
        internal const int _args = 17;

        internal const int _gray = 15;

        internal const int _min = 256;

        internal const int T1 = 8;

        internal const int ch = 256;

        internal const int T2 = 255;

        internal const int Z = 12;

        /// <summary>
        /// 4096 is 1 &lt;&lt; Z and _glyph is 4096 - 1, its low-bit mask; likewise _min is 1
        /// &lt;&lt; T1 and T2 is _min - 1.
        /// </summary>
        internal const int inc = 4096;

        internal const int _glyph = 4095;

        internal const int _wo = 0x100000;

        /// <summary>
        /// Q2 is the negation of _wo, which is 1 &lt;&lt; 20.
        /// </summary>
        internal const int Q2 = -1048576;

        /// <summary>
        /// _nonce equals 2 to the power -52, g is the square root of 2, and package is pi rounded
        /// to float.
        /// </summary>
        internal const double _nonce = 2.220446049250313e-16;

        internal const double g = 1.4142135623730951;

        internal const int _g = 32;

        internal const float package = 3.1415927f;
    }
}
