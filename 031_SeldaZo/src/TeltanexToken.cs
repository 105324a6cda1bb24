/*
 * Builds a fixed rectangle path from four numbers read as x0, y0, x1, y1.
 */
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class TeltanexToken : ExtensibleGraphicPath
	{
		#region Components

		internal TeltanexToken(double[] previousName)
			: base(8)
		{
			// Corners go in the order (x0,y0), (x1,y0), (x1,y1), (x0,y1); five operator codes
			// follow, the last combining 1 and 4, and FindStub does nothing.
			points[0] = previousName[0];
			points[1] = previousName[1];
			points[2] = previousName[2];
			points[3] = previousName[1];
			points[4] = previousName[2];
			points[5] = previousName[3];
			points[6] = previousName[0];
			points[7] = previousName[3];

			pointsCount = points.Length;
			pointsStart = 0;

			operators[0] = 0;
			operators[1] = 1;
			operators[2] = 1;
			operators[3] = 1;
			operators[4] = (1 | 4);
			operatorsCount = 5;
			operatorsStart = 0;
		}
		#endregion

		#region Methods

		internal override void FindStub()
		{
		}
		#endregion
	}
}
