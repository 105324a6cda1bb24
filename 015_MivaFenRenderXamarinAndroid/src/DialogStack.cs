/*
 * A mutable integer rectangle with three links to other instances: x in lastManager, y in
 * fontAvailable, width in captionMap and height in rootCaption. Its methods reset all four values,
 * only the position, only the size, or grow the size.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DialogStack
	{
		internal int lastManager;

		internal int fontAvailable;

		internal int captionMap;

		internal int rootCaption;

		internal DialogStack generatorLength;

		internal DialogStack captionEnabled;

		internal DialogStack previousData;

		internal DialogStack(int x, int y, int width, int height)
		{
			lastManager = x;
			fontAvailable = y;
			rootCaption = height;
			captionMap = width;
		}

		internal void BatchBuildGroup(int x, int y, int width, int height)
		{
			lastManager = x;
			fontAvailable = y;
			rootCaption = height;
			captionMap = width;
		}

		internal void AttachEmulator(int x, int y)
		{
			lastManager = x;
			fontAvailable = y;
		}

		internal void QuoteComponent(int width, int height)
		{
			rootCaption = height;
			captionMap = width;
		}

		/// <summary>
		/// Adds deltas, so width 10 plus -4 leaves 6.
		/// </summary>
		internal void DisconnectBookmark(int width, int height)
		{
			rootCaption += height;
			captionMap += width;
		}
	}
}
