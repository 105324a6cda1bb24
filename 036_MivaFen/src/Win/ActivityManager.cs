/*
 * Holds five named integer constants and nothing else; the class has no instance state or methods.
 */
namespace MivaFen.Win
{
	internal class ActivityManager
	{
		internal const int versionAvailable = 0x49484452;
		internal const int generator = 0x504C5445;
		internal const int parentCaption = 0x49444154;
		internal const int handlerEnabled = 0x49454E44;
		internal const int urlInitialized = 0x74524E53;
	}
}
