/*
 * 2D point whose CloneActivator stores the distance to another point in t and returns whether that
 * distance exceeds EPSILON.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DeploymentProvider
	{
		internal const double EPSILON = 9.9999998245167E-15;

		internal double x;

		internal double y;

		internal double t;

		internal DeploymentProvider(double x, double y)
		{
			this.x = x;
			this.y = y;
			this.t = 0;
		}

		internal bool CloneActivator(DeploymentProvider point)
		{
			double diffX = point.x - this.x;
			double diffY = point.y - this.y;

			// Example: from (0,0) to (3,4), t becomes 5.
			this.t = Math.Sqrt(diffX * diffX + diffY * diffY);

			return (this.t > DeploymentProvider.EPSILON);
		}
	}
}
