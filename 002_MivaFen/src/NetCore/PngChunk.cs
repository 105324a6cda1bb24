namespace MivaFen.NetCore
{
	/// <summary>
	/// Provides PNG chunk type constants.
	/// </summary>
	internal class PngChunk
	{
		/// <summary>
		/// IHDR chunk type.
		/// </summary>
		internal const int IHDR = 0x49484452;

		/// <summary>
		/// PLTE chunk type.
		/// </summary>
		internal const int PLTE = 0x504C5445;

		/// <summary>
		/// IDAT chunk type.
		/// </summary>
		internal const int IDAT = 0x49444154;

		/// <summary>
		/// IEND chunk type.
		/// </summary>
		internal const int IEND = 0x49454E44;

		/// <summary>
		/// tRNS chunk type.
		/// </summary>
		internal const int tRNS = 0x74524E53;
	}
}
