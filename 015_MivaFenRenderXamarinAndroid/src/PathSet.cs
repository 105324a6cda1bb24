/*
 * A 2D point that can measure its distance to another point and keeps the result in firstKeywords.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	class PathSet
	{
		internal const double containerToken = 1E-14f;

		internal double lastUserData;
		internal double lockHeader;

		internal double firstKeywords;

		internal PathSet(double x, double y)
		{
			this.lastUserData = x;
			this.lockHeader = y;
			this.firstKeywords = 0;
		}

		/// <summary>
		/// Returns false when the two points are no more than 1E-14 apart; the distance is stored
		/// in either case.
		/// </summary>
		internal bool DisconnectServer(PathSet other)
		{
			double dx = other.lastUserData - lastUserData;
			double dy = other.lockHeader - lockHeader;
			firstKeywords = Math.Sqrt(dx * dx + dy * dy);

			return firstKeywords > PathSet.containerToken;
		}
	}
}
