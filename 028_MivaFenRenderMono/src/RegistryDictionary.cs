using System;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Point with distance to the next point
	/// </summary>
	internal class RegistryDictionary
	{
		#region fields

		/// <summary>
		/// Distances at or below this count as the same point.
		/// </summary>
		internal const double EPSILON_DOUBLE = 9.9999998245167E-15;
		internal double x;
		internal double y;
		internal double distanceToNext;
		#endregion

		internal RegistryDictionary(double x, double y)
		{
			this.x = x;
			this.y = y;
			distanceToNext = 0;
		}

		/// <summary>
		/// Determines if coordinates of other point are not the same as of this one
		/// </summary>
		/// <param name="other">Other point instance</param>
		/// <returns>True if coordinates are different, otherwise false</returns>
		internal bool ClearBitmap(RegistryDictionary other)
		{
			double deltaX = other.x - x;
			double deltaY = other.y - y;
			distanceToNext = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			return distanceToNext > EPSILON_DOUBLE;
		}
	}
}
