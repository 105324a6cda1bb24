/*
 * Two filter kernels that turn a distance from the sample centre into a weight: ProcessEditor
 * gives the linear tent 1 - distance, and VectorQueue gives the cubic B-spline built from
 * truncated cubes.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessEditor : ImageLayout
	{
		internal ProcessEditor()
		{
			firstFilter = 1;
		}

		internal override double AllocateStore(double distance)
		{
			return 1 - distance;
		}
	}

	internal class VectorQueue : ImageLayout
	{
		internal VectorQueue()
		{
			firstFilter = 2;
		}

		internal override double AllocateStore(double distance)
		{
			return 1.0 / 6 * (Cube(distance + 2) - 4 * Cube(distance + 1) + 6 * Cube(distance) - 4 * Cube(distance - 1));
		}

		double Cube(double value)
		{
			return value <= 0 ? 0 : value * value * value;
		}
	}
}
