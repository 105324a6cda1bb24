/*
 * Mutable value type holding an integer X and Y pair, which the constructor sets together.
 */
namespace MivaFen.View.Win
{
	struct PageCollection
	{
		internal PageCollection(int x, int y)
			: this()
		{
			X = x;
			Y = y;
		}

		int x;
		internal int X
		{
			get { return x; }
			set { x = value; }
		}

		int y;
		internal int Y
		{
			get { return y; }
			set { y = value; }
		}
	}
}
