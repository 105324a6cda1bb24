using System;

namespace MivaFen.Render.Uwp
{
	internal class VertexDistance
	{
		/// <summary>
		/// Points closer than this distance count as the same point.
		/// </summary>
		internal const double Epsilon = 9.9999998245167E-15;

		internal double x;

		internal double y;

		internal double distance;

		internal VertexDistance(double x, double y)
		{
			this.x = x;
			this.y = y;
			distance = 0.0;
		}

		/// <summary>
		/// Stores the distance in distance as a side effect. E.g. (0,0) to (3,4) stores 5 and
		/// returns true.
		/// </summary>
		internal bool ComputeDistance(VertexDistance other)
		{
			double dx = other.x - x;
			double dy = other.y - y;
			distance = Math.Sqrt(dx * dx + dy * dy);
			return distance > Epsilon;
		}
	}
}
