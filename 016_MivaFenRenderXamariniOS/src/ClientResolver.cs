/*
 * Holds compile-time numeric constants: bit masks, powers of two, byte sizes and floating-point
 * values such as Pi and Sqrt2.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ClientResolver
	{
		internal const float Pi = 3.1415927f;
		internal const int BitsPerByte = 8;
		/// <summary>
		/// Equals TwoPow12 minus one, so ANDing with it keeps the low 12 bits.
		/// </summary>
		internal const int Mask12Bit = 4095;
		internal const int NegativeTwoPow20 = -1048576;
		internal const int Value17 = 17; // 0x00000011
		/// <summary>
		/// Equals 2^-52, the gap between 1.0 and the next larger double.
		/// </summary>
		internal const double DoubleEpsilon = 2.220446049250313E-16;
		internal const int TwoPow12 = 4096; // 0x00001000
		internal const int LowNibbleMask = 15; // 0x0000000F
		internal const double Sqrt2 = 1.4142135623730951;
		internal const int Value32 = 32; // 0x00000020
		internal const int Bits12 = 12; // 0x0000000C
		internal const int TwoPow20 = 1048576; // 0x00100000
		internal const int ByteRange = 256; // 0x00000100
		internal const int ByteMask = 255; // 0x000000FF
		internal const int Value256 = 256; // 0x00000100
	}
}
