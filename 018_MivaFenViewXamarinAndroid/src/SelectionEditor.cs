/*
 * Holds an integer x and y pair fixed at construction.
 */
namespace MivaFen.View.Xamarin.Android
{
	class SelectionEditor
	{
		internal int x;

		internal int y;

		internal SelectionEditor(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
