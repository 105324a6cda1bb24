/*
 * Shared numeric constants for fixed-point range, bit widths, colour levels and lookup tables.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ProjectInfo
	{

		internal const int FixedMin = -1048576;
		internal const int FixedMax = 1048576;
		internal const double Epsilon = 2.220446049250313e-16;
		internal const double Sqrt2 = 1.4142135623730951;
		internal const int BitsPerInt = 32;
		internal const float Pi = 3.1415927f;
		internal const int Shift17 = 17;
		internal const int Shift15 = 15;
		internal const int ByteRange = 256;
		internal const int BitsPerByte = 8;
		internal const int ColorLevels = 256;
		internal const int MaxByte = 255;
		internal const int TableBits = 12;
		/// <summary>
		/// TableSize is 1 &lt;&lt; TableBits and TableMask is TableSize − 1, so index &amp;
		/// TableMask wraps into the table.
		/// </summary>
		internal const int TableSize = 4096;
		internal const int TableMask = 4095;
	}
}
