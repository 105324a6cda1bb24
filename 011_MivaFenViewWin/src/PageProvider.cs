/*
 * Holds a mutable pair of integer X and Y coordinates.
 */
namespace MivaFen.View.Win
{
	internal struct PageProvider
	{
		internal PageProvider(int x, int y) : this()
		{
            X = x;
			Y = y;
		}

		internal int X { get; set; }
		internal int Y { get; set; }
    }
}
