/*
 * Bit flag values as powers of two; Flags16To64 is the mask 16|32|64 = 112.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class FlagConstants
	{
		internal const int Flag2 = 2;
		internal const int Flag4 = 4;
		internal const int Flag8 = 8;
		internal const int Flag16 = 16;
		internal const int Flag32 = 32;
		internal const int Flag64 = 64;
		internal const int Flags16To64 = Flag16 | Flag32 | Flag64;
			public FlagConstants() { }
	}
}
