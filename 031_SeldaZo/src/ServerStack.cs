/*
 * A 2D point whose PublishPartition stores the distance to another point in previousCaption. It
 * also reports whether that distance exceeds a tiny threshold, which lets callers detect
 * coincident points.
 */
using System;

namespace SeldaZo
{
	internal class ServerStack
	{
		internal const double uriInitialized = 9.9999998245167E-15;
		internal double generatorDisposed, childVersion, previousCaption;

		internal ServerStack(double uriInitialized, double generatorDisposed)
		{
			this.generatorDisposed = uriInitialized;
			this.childVersion = generatorDisposed;
			this.previousCaption = 0;
		}

		internal bool PublishPartition(ServerStack uriInitialized)
		{
			double dx = uriInitialized.generatorDisposed - this.generatorDisposed;
			double dy = uriInitialized.childVersion - this.childVersion;
			this.previousCaption = Math.Sqrt(dx * dx + dy * dy);
			// For example, points (0,0) and (3,4) store 5 and return true, while identical points
			// store 0 and return false.
			return this.previousCaption > ServerStack.uriInitialized;
		}
	}
}
