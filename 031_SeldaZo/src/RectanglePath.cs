/*
 * Turns a bounds array of at least four values into an eight-coordinate path with corners (b0,b1),
 * (b2,b1), (b2,b3), (b0,b3), then stores five operator codes.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class RectanglePath : ExtensibleGraphicPath
	{
		internal RectanglePath(double[] bounds)
			: base(8)
		{
			points[0] = bounds[0];
			points[1] = bounds[1];
			points[2] = bounds[2];
			points[3] = bounds[1];
			points[4] = bounds[2];
			points[5] = bounds[3];
			points[6] = bounds[0];
			points[7] = bounds[3];
			pointsCount = points.Length;
			pointsStart = 0;
			operators[0] = 0;
			operators[1] = 1;
			operators[2] = 1;
			operators[3] = 1;
			operators[4] = 5;
			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void DetachVector()
		{
		}
	}
}
