/*
 * Holds a 2D point and measures its Euclidean distance to another point, caching the result in
 * namesAvailable.
 */
using System;


namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceLoader
	{
		internal const double nextData = 9.9999998245167E-15;

		internal double pathCache;

		internal double managerAvailable;

		internal double namesAvailable;

		internal DeviceLoader(double nextData, double pathCache)
		{
			this.pathCache = nextData;
			this.managerAvailable = pathCache;
			namesAvailable = 0.0;
		}

		internal bool DisableDevice(DeviceLoader nextData)
		{
			double dx = nextData.pathCache - pathCache;
			double dy = nextData.managerAvailable - managerAvailable;
			namesAvailable = Math.Sqrt(dx * dx + dy * dy);
			// (0,0) to (3,4) stores 5 and returns true; equal points store 0 and return false.
			return namesAvailable > DeviceLoader.nextData;
		}
	}
}
