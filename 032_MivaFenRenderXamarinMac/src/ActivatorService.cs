/*
 * Evaluates the cubic B-spline weight from truncated cubes R(x) = max(x, 0)^3, with support 2; at
 * x = 0 it gives (8 - 4) / 6 = 2/3.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorService : EmulatorCollection
	{
		internal ActivatorService()
		{
			Support = 2;
		}

		internal override double Value(double x)
		{
			return 1.0 / 6 * (R(x + 2) - 4 * R(x + 1) + 6 * R(x) - 4 * R(x - 1));
		}

		private double R(double x)
		{
			if (x > 0)
			{
				return x * x * x;
			}
			else
			{
				return 0;
			}
		}
	}
}
