/*
 * Cubic B-spline weight built from truncated cubes, where Cube returns 0 for x ≤ 0; at x = 0 it
 * gives 4/6.
 */
namespace SeldaZo
{
	internal class EmulatorStack : Pane
	{
		internal EmulatorStack()
		{
			this.generator = 2.0;
		}

		internal override double ShowStub(double x)
		{
			return 0.16666666666666666 * (this.Cube(x + 2.0) - 4.0 * this.Cube(x + 1.0) + 6.0 * this.Cube(x) - 4.0 * this.Cube(x - 1.0));
		}

		private double Cube(double x)
		{
			if (x > 0.0)
			{
				return x * x * x;
			}
			return 0.0;
		}
	}
}
