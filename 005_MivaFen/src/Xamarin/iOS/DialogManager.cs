/*
 * Integer constants: zero, the single bits 1 through 128, which can be OR-ed together, and 255,
 * which has all eight of those bits set.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DialogManager
	{
		internal const int messageHandle = 0;
		internal const int idLength = 1;
		internal const int fontPosition = 2;
		internal const int previousCancel = 4;
		internal const int childWrapper = 8;
		internal const int wrapperAvailable = 16;
		internal const int keywordsMap = 32;
		internal const int previousMessage = 64;
		internal const int queryCache = 128;
		internal const int colorMap = 255;
 	}
}
