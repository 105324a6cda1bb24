/*
 * Fills the eight-slot point buffer with a rectangle given as {x0, y0, x1, y1}, as corners
 * (x0,y0), (x1,y0), (x1,y1), (x0,y1), and adds five operator codes: 0, then three 1s, then 5.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class RectanglePath : ExtensibleGraphicPath
	{
		internal RectanglePath(double[] rect) : base(8)
		{
			points[0] = rect[0];
			points[1] = rect[1];
			points[2] = rect[2];
			points[3] = rect[1];
			points[4] = rect[2];
			points[5] = rect[3];
			points[6] = rect[0];
			points[7] = rect[3];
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

		internal override void HideStub()
		{
		}
	}
}
