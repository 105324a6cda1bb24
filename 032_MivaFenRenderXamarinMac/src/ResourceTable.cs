/*
 * A 2-D point whose DisconnectForm stores the Euclidean distance to another point and reports
 * whether it exceeds MinDistance.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ResourceTable
	{
		internal double X;

		internal double Y;

		internal double Distance;

		internal const double MinDistance = 9.9999998245167E-15;

		internal ResourceTable(double x, double y)
		{

			this.X = x;

			this.Y = y;

			this.Distance = 0;
		}

		internal bool DisconnectForm(ResourceTable other)
		{
			double dx = other.X - this.X;

			double dy = other.Y - this.Y;

			// Points closer than MinDistance count as the same point.
			this.Distance = global::System.Math.Sqrt(dx * dx + dy * dy);
			return this.Distance > MinDistance;
		}
	}
}
