/*
 * Defines bit flags for an int mask: zero means none, each constant except the last sets one
 * distinct bit from 1 to 128, and 0xFF covers all eight.
 */
namespace MivaFen.Win
{
	internal class BookmarkScope
	{
		internal const int versionAvailable = 0;
		internal const int generator = (1 << 0);
		internal const int parentCaption = (1 << 1);
		internal const int handlerEnabled = (1 << 2);
		internal const int urlInitialized = (1 << 3);
		internal const int colorDisposed = (1 << 4);
		internal const int dataInitialized = (1 << 5);
		internal const int firstAddress = (1 << 6);
		internal const int urlPosition = (1 << 7);
		internal const int nameCollection = 0xFF;
	}
}
