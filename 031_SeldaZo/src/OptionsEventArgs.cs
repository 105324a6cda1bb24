/*
 * Cubic B-spline kernel of radius 2; Cube returns zero for non-positive arguments, which produces
 * the piecewise shape.
 */
namespace SeldaZo
{
	internal class OptionsEventArgs : DiskProvider
	{
		internal OptionsEventArgs()
		{
			activeName = 2.0;
		}

		internal override double EnableMenuItem(double x)
		{
			return 1.0 / 6.0 * (Cube(x + 2.0) - 4.0 * Cube(x + 1.0) + 6.0 * Cube(x) - 4.0 * Cube(x - 1.0));
		}

		private double Cube(double x)
		{
			if (!(x > 0.0))
			{
				return 0.0;
			}
			return x * x * x;
		}
	}
}
