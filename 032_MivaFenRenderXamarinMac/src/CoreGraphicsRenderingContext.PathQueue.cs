/*
 * Holds one coverage cell: an integer x and y, a cover and an area value, and three links to other
 * cells. The methods reset the position, replace cover and area, or add to them.
 * EmulatorAttribute.ProcessNetwork walks cells through reasonMap and sums cover and area for each
 * x.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkQueue
	{
		internal int keywords;

		internal int valuesInitialized;

		internal int windowEnabled;

		internal int lineSet;

		internal BookmarkQueue reasonMap;

		internal BookmarkQueue reasonLength;

		internal BookmarkQueue lineID;

		internal BookmarkQueue(int x, int y, int cover, int area)
		{
			keywords = x;
			valuesInitialized = y;
			lineSet = area;
			windowEnabled = cover;
		}

		internal void DeleteDatabase(int x, int y, int cover, int area)
		{
			keywords = x;
			valuesInitialized = y;
			lineSet = area;
			windowEnabled = cover;
		}

		internal void FreeAssistant(int x, int y)
		{
			keywords = x;
			valuesInitialized = y;
		}

		internal void CloseAspect(int cover, int area)
		{
			lineSet = area;
			windowEnabled = cover;
		}

		internal void ClonePartition(int cover, int area)
		{
			lineSet += area;
			windowEnabled += cover;
		}
	}
}
