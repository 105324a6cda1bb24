/*
 * Names the indices 0 to 3 as x, y, r and g.
 */
namespace SeldaZo
{

	internal enum VectorLayout
	{
		x = 0,
		y = 1,
		r = 2,
		g = 3
	}
}
