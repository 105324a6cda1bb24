/*
 * Spline kernel of radius 2 built from truncated cubes; at x = 0 it yields (8 − 4) / 6 ≈ 0.667.
 */
namespace MivaFen.Render.Mono
{
	class PackageStream : TextFileQueue
	{
		internal PackageStream()
		{
			fontMap = 2.0;
		}

		internal override double ReduceCondition(double x)
		{
			return (1.0 / 6.0) * (PrintStream(x + 2) - 4 * PrintStream(x + 1) + 6 * PrintStream(x) - 4 * PrintStream(x - 1));
		}

		private double PrintStream(double x)
		{
			return x <= 0 ? 0 : x * x * x;
		}
	}
}
