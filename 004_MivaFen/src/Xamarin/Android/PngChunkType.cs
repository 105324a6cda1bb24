/*
 * Holds PNG chunk type codes that the loader compares with each chunk's type to choose its
 * handling.
 */
namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// PNG chunk types.
	/// </summary>
	internal class PngChunkType
	{
		internal const int Ihdr = 0x4948_4452;
		
		internal const int Plte = 0x504c_5445;
		
		internal const int Idat = 0x4944_4154;
		
		internal const int Iend = 0x4945_4e44;
		
		internal const int Trns = 0x7452_4e53;
	}
}
