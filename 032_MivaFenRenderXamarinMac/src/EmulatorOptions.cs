/*
 * A mutable rectangle node: optionsDisposed and nextOptions take x and y, pathMap and
 * sessionCollection take width and height, and three fields link it to other nodes.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class EmulatorOptions
{
	internal int optionsDisposed;

	internal int nextOptions;

	internal int pathMap;

	internal int sessionCollection;

	internal EmulatorOptions captionList;

	internal EmulatorOptions currentUrl;

	internal EmulatorOptions currentCaption;

	internal EmulatorOptions(int x, int y, int width, int height)
	{
		optionsDisposed = x;
		nextOptions = y;
		sessionCollection = height;
		pathMap = width;
	}

	internal void SplitAspect(int x, int y, int width, int height)
	{
		optionsDisposed = x;
		nextOptions = y;
		sessionCollection = height;
		pathMap = width;
	}

	internal void ExtractStore(int x, int y)
	{
		optionsDisposed = x;
		nextOptions = y;
	}

	internal void InsertPlugin(int width, int height)
	{
		sessionCollection = height;
		pathMap = width;
	}

	/// <summary>
	/// Grows the size by deltas: width 10 and height 4 with ProcessPackage(5, 2) become 15 and 6.
	/// </summary>
	internal void ProcessPackage(int width, int height)
	{
		sessionCollection += height;
		pathMap += width;
	}
}
