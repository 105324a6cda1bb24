/*
 * Groups fixed numeric constants: fixed-point limits and shifts, alpha and colour scales, and
 * lookup-table sizing. The class holds no instance state.
 */
namespace MivaFen.Render.Mono
{
	internal class BitmapSettings
	{
		#region Fields
		internal const int MinFixedValue = -1048576;

		internal const int MaxFixedValue = 1048576;

		internal const double Epsilon = 2.220446049250313e-16;

		internal const double SquareRootOfTwo = 1.4142135623730951;

		internal const int IntBitCount = 32;

		internal const float Pi = 3.1415927f;

		internal const int HighPrecisionShift = 17;

		internal const int LowPrecisionShift = 15;

		internal const int AlphaScale = 256;

		internal const int AlphaShift = 8;

		internal const int ColorLevels = 256;

		internal const int MaxColorValue = 255;

		internal const int SubpixelShift = 12;

		internal const int LookupTableSize = 4096;

		/// <summary>
		/// Equals LookupTableSize minus one. Since 4096 is 1 &lt;&lt; SubpixelShift, ANDing an
		/// index with it wraps the index into 0..4095.
		/// </summary>
		internal const int LookupTableMask = 4095;
		#endregion

		#region Constructors

		public BitmapSettings()
		{
		}
		#endregion
	}
}
