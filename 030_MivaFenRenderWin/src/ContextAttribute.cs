/*
 * Cubic B-spline weight with support radius 2; for -2 ≤ x ≤ 2 FindBitmap gives 2/3 at x=0 and 1/6
 * at x=±1.
 */
namespace MivaFen.Render.Win
{
	class ContextAttribute: MenuStack
	{
		internal ContextAttribute()
		{
			captionLength = 2;
		}
		internal override double FindBitmap(double x)
		{
			return 1d / 6d * (Cube(x + 2) - 4 * Cube(x + 1) + 6 * Cube(x) - 4 * Cube(x - 1));
		}
		double Cube(double x)
		{
			if (!(x <= 0))
				return x * x * x;
			else
				return 0;
		}
	}
}
