/*
 * Stores one 2D point and measures its distance to another, treating distances at or below
 * lineInstance as the same point.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A point of a line together with the distance to another point.
	/// </summary>
	internal class LineSerializer
	{
		/// <summary>
		/// The distance below which two points are treated as the same.
		/// </summary>
		internal const double lineInstance = 9.999999824516697E-15;

		/// <summary>
		/// The x coordinate.
		/// </summary>
		internal double sessionMap;

		/// <summary>
		/// The y coordinate.
		/// </summary>
		internal double versionInitialized;

		/// <summary>
		/// The distance to the last tested point.
		/// </summary>
		internal double messageLength;

		/// <summary>
		/// Initializes a new instance of the <see cref="LineSerializer"/> class.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		internal LineSerializer(double x, double y)
		{
			this.sessionMap = x;
			this.versionInitialized = y;
			// messageLength stays 0 until TestFile is called.
			this.messageLength = 0d;
		}

		/// <summary>
		/// Computes the distance to the specified point.
		/// </summary>
		/// <param name="point">The point.</param>
		/// <returns>True if the points are farther apart than the tolerance.</returns>
		internal bool TestFile(LineSerializer point)
		{
			double commandSocket = point.sessionMap - this.sessionMap;
			double currentX = point.versionInitialized - this.versionInitialized;
			// The Euclidean distance is stored in this object's messageLength as a side effect, so
			// each call overwrites the previous result. From (0, 0) to (3, 4) the distance is 5
			// and the call returns true.
			this.messageLength = Math.Sqrt((commandSocket * commandSocket) + (currentX * currentX));
			return this.messageLength > lineInstance;
		}
	}
}
