/*
 * Shared numeric constants for the renderer, all compile-time const fields with no behaviour.
 */
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	#region Constants
	internal class MathConstants
	{
        internal const int MIN_INT = -0x100000;
        internal const int MAX_INT = 0x100000;
        internal const double DBL_EPSILON = 2.220446049250313E-16;
        internal const double ROOT_TWO = 1.4142135623730951;
        internal const int FIXED_SIZE = 32;
        internal const float PI = 3.1415927f;
        internal const int BIT_PER_INT = 17;
        internal const int COLOR_INTENSITY_TABLE_BITS = 15;
        /// <summary>
        /// FIXED_SIZE2 equals 1 &lt;&lt; BIT_PER_INT2, and MASK8 equals MAX_COLOR_ENTRIES - 1.
        /// </summary>
        internal const int FIXED_SIZE2 = 256;
        internal const int BIT_PER_INT2 = 8;
        internal const int MAX_COLOR_ENTRIES = 256;
        internal const int MASK8 = 255;

        /// <summary>
        /// SCALE equals 1 &lt;&lt; SCALE_BIT and MAXVAL equals SCALE - 1, so these three change
        /// together.
        /// </summary>
        internal const int SCALE_BIT = 12;
        internal const int SCALE = 4096;
        internal const int MAXVAL = 4095;


    }
	#endregion
}
