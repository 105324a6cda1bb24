/*
 * Holds a mutable pair of double coordinates; the parameterless constructor leaves both X and Y at
 * zero.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
	class DirectoryList
	{
		double x;
		double y;

		internal DirectoryList()
		{

		}

		internal DirectoryList(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double X
		{
			get { return x; }
			set { x = value; }
		}

		internal double Y
		{
			get { return y; }
			set { y = value; }
		}
	}
}
