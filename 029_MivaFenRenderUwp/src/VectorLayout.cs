/*
 * Builds a four-corner path from an array read as x1, y1, x2, y2, with corners (x1,y1), (x2,y1),
 * (x2,y2), (x1,y2), followed by five operator codes. An array with fewer than four values throws;
 * RegisterStub is overridden to do nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal class VectorLayout : ExtensibleGraphicPath
	{
		internal VectorLayout(double[] logCollection)
			: base(8)
		{
			points[0] = logCollection[0];
			points[1] = logCollection[1];
			points[2] = logCollection[2];
			points[3] = logCollection[1];
			points[4] = logCollection[2];
			points[5] = logCollection[3];
			points[6] = logCollection[0];
			points[7] = logCollection[3];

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

		internal override void RegisterStub()
		{
		}
	}
}
