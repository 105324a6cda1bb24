/*
 * Shared numeric constants: fixed-value limits of plus and minus 2^20, double machine epsilon, and
 * sizes grouped as shift, scale and mask.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class RenderingConstants
	{
		internal const int MinFixedValue = -1048576;

		internal const int MaxFixedValue = 1048576;

		internal const double Epsilon = 2.220446049250313E-16;

		internal const double SquareRootOfTwo = 1.4142135623730951;

		internal const int BlockSize = 32;

		internal const float Pi = 3.1415927f;

		internal const int LargePrecision = 17;

		internal const int SmallPrecision = 15;

		/// <summary>
		/// SubpixelScale and AlphaScale both equal 1 &lt;&lt; SubpixelShift.
		/// </summary>
		internal const int SubpixelScale = 256;

		internal const int SubpixelShift = 8;

		internal const int AlphaScale = 256;

		internal const int AlphaMax = 255;

		internal const int TableBits = 12;

		/// <summary>
		/// TableSize is 1 &lt;&lt; TableBits and TableMask is TableSize - 1, so masking an index
		/// wraps it into the table.
		/// </summary>
		internal const int TableSize = 4096;

		internal const int TableMask = 4095;
	}
}
