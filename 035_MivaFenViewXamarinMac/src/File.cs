/*
 * Holds one view position as a pair of integer coordinates.
 */
namespace MivaFen.View.Xamarin.Mac
{
	class File
	{
		internal int viewX;
		internal int viewY;

		internal File(int viewX, int viewY)
		{
			this.viewX = viewX;
			this.viewY = viewY;
		}
	}
}
