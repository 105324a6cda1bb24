/*
 * Builds a fixed closed path around an axis-aligned rectangle.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class DeviceSettings : ExtensibleGraphicPath
	{
		internal DeviceSettings(double[] rectangle)
			: base(8)
		{
			// For {x1, y1, x2, y2} the corners run (x1,y1), (x2,y1), (x2,y2), (x1,y2), so
			// {0,0,10,5} gives (0,0), (10,0), (10,5), (0,5).
			points[0] = rectangle[0];
			points[1] = rectangle[1];
			points[2] = rectangle[2];
			points[3] = rectangle[1];
			points[4] = rectangle[2];
			points[5] = rectangle[3];
			points[6] = rectangle[0];
			points[7] = rectangle[3];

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

		internal override void DisposeOutline()
		{ }
	}
}
