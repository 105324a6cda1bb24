using System;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Contains rendering constants.
	/// </summary>
	internal class PaneList
	{
		/// <summary>
		/// Specifies negative fixed point value limit.
		/// </summary>
		internal const int FixedPointMin = -1048576;
		/// <summary>
		/// Specifies positive fixed point value limit.
		/// </summary>
		internal const int FixedPointMax = 1048576;
		/// <summary>
		/// Defines machine epsilon for double values.
		/// </summary>
		internal const double DoubleEpsilon = 2.220446049250313e-16;
		/// <summary>
		/// Represents square root of 2.0.
		/// </summary>
		internal const double Sqrt2 = 1.4142135623730951;
		/// <summary>
		/// Provides inverted tolerance for drawing purposes.
		/// </summary>
		internal const int InverseTolerance = 32;
		/// <summary>
		/// Specifies PI value for System.Single.
		/// </summary>
		internal const float FloatPi = (float)Math.PI;
		/// <summary>
		/// Defines fixed point processing shift value for interpolation.
		/// </summary>
		internal const int InterpolationShift = 17;
		/// <summary>
		/// Defines fixed point processing shift value for ellipse drawing.
        /// </summary>
        internal const int EllipseShift = 15;
        /// <summary>
        /// Represents color encoding base.
        /// </summary>
        internal const int ColorBase = 256;
        /// <summary>
        /// Specifies color coverage shifting.
        /// </summary>
        internal const int CoverageShift = 8;
        /// <summary>
        /// Contains full color coverage value.
        /// </summary>
        internal const int CoverageScale = 256;
        /// <summary>
        /// Contains maximum color byte value.
        /// </summary>
        internal const int ColorMax = 255;
        /// <summary>
        /// Defines fixed point shift value.
        /// </summary>
        internal const int FixedShift = 12;
        /// <summary>
        /// Defines fixed point value of one.
        /// </summary>
        internal const int FixedOne = 4096;
        /// <summary>
        /// Defines fixed point fraction mask.
        /// </summary>
        internal const int FixedMask = 4095;
    }
}
