namespace MivaFen.NetCore
{
	/// <summary>
	/// Provides PNG chunk type constants.
	/// </summary>
	internal class MemoryList
	{
		/// <summary>
		/// IHDR chunk type.
		/// </summary>
		internal const int syncObjectToken = 0x49484452;

		/// <summary>
		/// PLTE chunk type.
		/// </summary>
		internal const int optionsList = 0x504C5445;

		/// <summary>
		/// IDAT chunk type.
		/// </summary>
		internal const int lockToken = 0x49444154;

		/// <summary>
		/// IEND chunk type.
		/// </summary>
		internal const int timerSet = 0x49454E44;

		/// <summary>
		/// tRNS chunk type.
		/// </summary>
		internal const int wrapperToken = 0x74524E53;
	}
}
