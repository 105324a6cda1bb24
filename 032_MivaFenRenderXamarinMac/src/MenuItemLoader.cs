/*
 * Holds arrays and numbers as public fields and has no behaviour of its own. Each field keeps its
 * default, null or zero, until outside code assigns it.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemLoader
	{
		internal double[] optionsDisposed;

		internal double[] nextOptions;

		internal double[] pathMap;

		internal double[] sessionCollection;

		internal double captionList;

		internal int currentUrl;

		internal int currentCaption;

		internal int firstTimer;

		internal int containerLength;

		internal double[] propStoreLength;

		internal double[] lineAvailable;

		internal double windowCollection;

		internal double messageDisposed;

		internal int versionCache;

		internal int uriList;

		internal double pathCollection;

		internal int dataCollection;

		internal uint previousCaption;

		internal int variableSet;

		internal int syncObjectPosition;

		internal MenuItemLoader()
		{
		}
	}
}
