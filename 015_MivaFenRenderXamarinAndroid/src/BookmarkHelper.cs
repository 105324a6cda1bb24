/*
 * Plain holder for two float coordinates and an int code; both constructors are private.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class BookmarkHelper
	{
		internal float userDataList;
		internal float currentNode;
		internal int addressCache;
		private BookmarkHelper()
		{
		}
		private BookmarkHelper(float x, float y, int code = 0)
		{
			this.userDataList = x;
			this.currentNode = y;
			this.addressCache = code;
		}
	}
}
