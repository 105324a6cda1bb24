/*
 * Gathers fixed integer, double and float values used by the Mono renderer into one class with no
 * other members. Because they are const, each value is copied into the code that reads it at
 * compile time, so changing one means rebuilding every user.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class AssemblyCollection
    {
        internal const int REFERENCE_NEGATIVE_INFINITY = -1048576;
        internal const int REFERENCE_POSITIVE_INFINITY = 1048576;
        internal const double REFERENCE_DOUBLE_NEGATIVE_INFINITY = 2.220446049250313e-16;
        internal const double REFERENCE_DOUBLE_POSITIVE_INFINITY = 1.4142135623730951;
        internal const int MSECOND_TICKS_COUNT = 32;
        internal const float PI = 3.1415927f;
        internal const int MCALC_BIT2OPAQUE_TOKEN = 17;
        internal const int MCALC_TOKEN_COLOR = 15;
        internal const int MCALC_OPAQUE = 256;
        internal const int MCALC_BIT2OPAQUE = 8;
        /// <summary>
        /// Holds the same value as MCALC_OPAQUE.
        /// </summary>
        internal const int MCALC_MASK = 256;
        internal const int MCALC_EXTENERNAL_SIZE = 255;
        internal const int MCALC_BIT1OPAQUE = 12;
        internal const int MCALC_MAX_TOKEN_COUNT = 4096;
        internal const int MCALC_TRANSPARENT = 4095;
    }
}
