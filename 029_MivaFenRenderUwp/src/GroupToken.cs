using System;

namespace MivaFen.Render.Uwp
{
	internal class GroupToken
	{
		/// <summary>
		/// Points closer than this distance count as the same point.
		/// </summary>
		internal const double versionID = 9.9999998245167E-15;

		internal double lastData;

		internal double colorInitialized;

		internal double reasonHeader;

		internal GroupToken(double x, double y)
		{
			lastData = x;
			colorInitialized = y;
			reasonHeader = 0.0;
		}

		/// <summary>
		/// Stores the distance in reasonHeader as a side effect. E.g. (0,0) to (3,4) stores 5 and
		/// returns true.
		/// </summary>
		internal bool RegisterView(GroupToken other)
		{
			double dx = other.lastData - lastData;
			double dy = other.colorInitialized - colorInitialized;
			reasonHeader = Math.Sqrt(dx * dx + dy * dy);
			return reasonHeader > versionID;
		}
	}
}
