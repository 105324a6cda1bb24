/*
 * Groups named integer, float and double constants; the class holds no state, and its constructor
 * does nothing.
 */
namespace MivaFen.Render.Uwp
{
	class ContextSet
	{
		/// <summary>
		/// Being const, each value is fixed at compile time wherever it is used.
		/// </summary>
		internal const int NULL_32 = -0x00100000;
		internal const int ZERO_32 = 0x00100000;
		internal const double TENeg16 = 1 / 4503599627370496.0;
		internal const double SQRT2 = 1.4142135623730951;
		internal const int CUBIC_32 = 32;
		internal const float PI = 3.1415927f;
		internal const int R_16 = 17;
		internal const int BAD_8 = 15;
		internal const int T_16 = 256;
		internal const int MAXCOORD_32 = 8;
		internal const int WLevel_8 = 256;
		internal const int MAXLIMIT_8 = 255;
		internal const int Width_8 = 12;
		internal const int DIGEST_SIZE_16 = 0x1000;
		internal const int DEFAULT_WINDOWBITS_16 = 0xfff;

		public ContextSet()
		{
		}
	}
}
