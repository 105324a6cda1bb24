/*
 * Kernels sampled by PathEditor.FindStub, each with its radius in namesAvailable. The base returns
 * its argument, ActivityDesigner a triangle of radius 1 (0.25 gives 0.75), and SelectionSettings a
 * cubic B-spline of radius 2 from truncated cubes (0 gives 4/6).
 */
namespace MivaFen.Render.Mono
{
	internal class ConfigDictionary
	{
		protected double namesAvailable;

		public ConfigDictionary()
		{
		}

		internal double ListLine
		{
			get
			{
				return namesAvailable;
			}
		}

		internal virtual double ShowConfig(double x)
		{
			return x;
		}
	}

	internal class ActivityDesigner : ConfigDictionary
	{
		internal ActivityDesigner()
		{
			namesAvailable = 1;
		}

		internal override double ShowConfig(double x)
		{
			return 1 - System.Math.Abs(x);
		}
	}

	internal class SelectionSettings : ConfigDictionary
	{
		internal SelectionSettings()
		{
			namesAvailable = 2;
		}

		internal override double ShowConfig(double x)
		{
			return (1.0 / 6.0) * (Cube(x + 2) - 4 * Cube(x + 1)
				   + 6 * Cube(x) - 4 * Cube(x - 1));
		}

		private double Cube(double x)
		{
			return (x <= 0) ? 0 : x * x * x;
		}
	}
}
