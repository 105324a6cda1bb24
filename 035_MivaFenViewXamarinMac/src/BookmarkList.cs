/*
 * Holds a column and row origin pair, set once by the constructor.
 */
namespace MivaFen.View.Xamarin.Mac
{
	internal class BookmarkList
	{
		internal int originColumn;
		internal int originRow;

		internal BookmarkList(int originColumn, int originRow)
		{
			this.originColumn = originColumn;
			this.originRow = originRow;
		}
	}
}
