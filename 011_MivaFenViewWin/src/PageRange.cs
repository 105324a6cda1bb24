/*
 * Holds an inclusive first-to-last page index span through mutable internal fields.
 */
namespace MivaFen.View.Win
{
	internal class PageRange
	{
		internal int FirstPage, LastPage;

		internal PageRange(int firstPage, int lastPage)
		{
			this.FirstPage = firstPage;
			this.LastPage = lastPage;
		}
	}
}
