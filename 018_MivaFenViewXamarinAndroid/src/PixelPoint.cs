/*
 * A mutable pair of integer X and Y pixel coordinates.
 */
namespace MivaFen.View.Xamarin.Android
{
	internal class PixelPoint
	{
		internal PixelPoint(int x, int y)
		{
			this.X = x;
			this.Y = y;
		}

		internal int X;
		internal int Y;
	}
}
