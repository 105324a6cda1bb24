/*
 * Defines five integer codes, 0 through 4, that MethodFactory compares against IncreaseBitmap and
 * uses as RebuildIcon indexes.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class PathDesigner
	{
		internal const int activeContainer = 0;

		internal const int versionToken = 1;

		internal const int activeWrapper = 2;

		internal const int keywordsLength = 3;

		internal const int colorHandle = 4;
	}
}
