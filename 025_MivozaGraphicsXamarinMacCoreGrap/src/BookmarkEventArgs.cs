/*
 * Holds one mesh vertex: transformed x and y, then red, green and blue in 0–1.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	internal class BookmarkEventArgs
	{
		internal double urlPosition;

		internal double containerCache;

		internal double outputAvailable;

		internal double generatorCount;

		internal double idID;
	}
}
