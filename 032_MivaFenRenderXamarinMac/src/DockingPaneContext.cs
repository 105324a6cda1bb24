/*
 * Holds a rectangle and three links to other nodes. x goes in versionEnabled and y in
 * colorEnabled; note that width goes in firstMessage and height in pathMap. XmlFileLoader chains
 * these nodes through propStoreCache. The methods set the position, the size or both, and
 * ReplacePage adds signed deltas to the size.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class DockingPaneContext
	{
		internal DockingPaneContext(int x, int y, int width, int height)
		{
			this.versionEnabled = x;
			this.colorEnabled = y;
			this.pathMap = height;
			this.firstMessage = width;
		}

		internal void EditEditor(int x, int y, int width, int height)
		{
			this.versionEnabled = x;
			this.colorEnabled = y;
			this.pathMap = height;
			this.firstMessage = width;
		}

		internal void AddFunction(int x, int y)
		{
			this.versionEnabled = x;
			this.colorEnabled = y;
		}

		internal void GenerateDisk(int width, int height)
		{
			this.pathMap = height;
			this.firstMessage = width;
		}

		internal void ReplacePage(int deltaWidth, int deltaHeight)
		{
			this.pathMap += deltaHeight;
			this.firstMessage += deltaWidth;
		}

		internal int versionEnabled;

		internal int colorEnabled;

		internal int firstMessage;

		internal int pathMap;

		internal DockingPaneContext rootValues;

		internal DockingPaneContext propStoreCache;

		internal DockingPaneContext previousContainer;
	}
}
