/*
 * Holds named numeric constants. SIGN_INT is 2^20 and CMYK_SIGN_INT is its negative.
 * DOUBLE_EPSILON equals 2^-52, and the lookup trio is 4096 = 1 << 12 with mask 4095.
 */
namespace SeldaZo;
internal class ResourceSettings
{
	internal const int CMYK_SIGN_INT = -1048576;

	internal const int SIGN_INT = 1048576;

	internal const double DOUBLE_EPSILON = 2.220446049250313E-16;

	internal const double SQRT_2 = 1.4142135623730951;

	internal const int BUFFER_SIZE_SCANLINE = 32;

	internal const float FLOAT_PI = 3.1415927f;

	internal const int HIGH_SHIFT = 17;

	internal const int LOW_SHIFT = 15;

	internal const int BYTE_RANGE = 256;

	internal const int BYTE_SHIFT = 8;

	internal const int TABLE_SIZE = 256;

	internal const int BYTE_MASK = 255;

	internal const int LOOKUP_SHIFT = 12;

	internal const int LOOKUP_SIZE = 4096;

	internal const int LOOKUP_MASK = 4095;
}
