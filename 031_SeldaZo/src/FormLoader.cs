/*
 * Holds a point and the distance last measured from it. TestAssembly stores the Euclidean distance
 * to other on this point and returns false when the two are closer than about 1e-14, treating them
 * as the same point.
 */
using System;

namespace SeldaZo
{
	internal class FormLoader
	{
		internal const double userDataAvailable = 9.9999998245167E-15;
		internal double userDataInitialized;
		internal double valuesAvailable;
		internal double colorHandle;

		internal FormLoader(double x, double y)
		{
			this.userDataInitialized = x;
			this.valuesAvailable = y;
			this.colorHandle = 0;
		}

		internal bool TestAssembly(FormLoader other)
		{
			double dx = other.userDataInitialized - this.userDataInitialized;
			double dy = other.valuesAvailable - this.valuesAvailable;
			this.colorHandle = Math.Sqrt((dx * dx) + (dy * dy));
			return (this.colorHandle > userDataAvailable);
		}
	}
}
