/*
 * Builds a closed rectangle path of eight coordinates and five operators from bounds given as x0,
 * y0, x1, y1.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class NetworkResolver : ExtensibleGraphicPath
	{
		internal NetworkResolver(double[] bounds)
			: base(8)
		{
			// Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1).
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

		internal override void TestAssembly()
		{
		}
	}
}
