/*
 * Holds five 32-bit integer constants for shared use; the class has no other members and no
 * behaviour.
 */
namespace MivaFen.Xamarin.iOS
{
	class DirectoryProvider
	{
		internal const int sessionCount = 0x49484452;
		internal const int activePath = 0x504C5445;
		internal const int filterInitialized = 0x49444154;
		internal const int parentQuery = 0x49454E44;
		internal const int optionsCollection = 0x74524E53;
	}
}
