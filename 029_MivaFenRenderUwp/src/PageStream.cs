/*
 * Named numeric constants used as limits and table parameters. TableLength is 1 shifted left by
 * TableShift (4096). TableMask is TableLength minus one, so index & TableMask wraps any index into
 * range.
 */
namespace MivaFen.Render.Uwp
{
	internal class PageStream
	{
		internal const int FixedPointMin = -1048576;

		internal const int FixedPointMax = 1048576;
		internal const double DoubleEpsilon = 2.220446049250313E-16d;

		internal const double SquareRootOfTwo = 1.4142135623730951d;

		internal const int BitsPerWord = 32;
		internal const float SinglePi = 3.14159274F;

		internal const int HashPrime = 17;

		internal const int NibbleMask = 15;

		internal const int ByteRange = 256;
		internal const int BitsPerByte = 8;

		internal const int TableSize = 256;

		internal const int ByteMask = 255;

		internal const int TableShift = 12;

		internal const int TableLength = 4096;

		internal const int TableMask = 4095;
	}
}
