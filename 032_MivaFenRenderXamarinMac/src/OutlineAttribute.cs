using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// The two dimensional vector.
	/// </summary>
	internal class OutlineAttribute
	{
		/// <summary>
		/// The vector length precision.
		/// </summary>
		internal const double Precision = 9.9999998245167E-15;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlineAttribute"/> class.
		/// </summary>
		/// <param name="x">The X.</param>
		/// <param name="y">The Y.</param>
		internal OutlineAttribute(double x, double y)
		{
			this.X = x;
			this.Y = y;
			this.Length = 0.0;
		}

		/// <summary>
		/// Computes the distance to the specified vector.
		/// </summary>
		/// <param name="other">The other vector.</param>
		/// <returns><c>true</c> if the distance is greater than the precision.</returns>
		internal bool SearchBookmark(OutlineAttribute other)
		{
			double rx = other.X - X, ry = other.Y - Y;
			// The distance is cached in Length as a side effect of this call.
			Length = Math.Sqrt(rx * rx + ry * ry);

			// Distances at or below Precision count as the same point.
			return Length > OutlineAttribute.Precision;
		}

		/// <summary>
		/// The coordinates and the last computed distance.
		/// </summary>
		internal double X, Y, Length;
	}
}
