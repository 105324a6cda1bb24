/*
 * Builds a four-corner rectangle path from two x values (indices 0 and 2) and two y values
 * (indices 1 and 3).
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class NodeDesigner : ExtensibleGraphicPath
	{
		internal NodeDesigner(double[] activeValues)
			: base(8)
		{
			// Corners run (a0,a1), (a2,a1), (a2,a3), (a0,a3); for example, [0,0,10,5] gives (0,0),
			// (10,0), (10,5), (0,5).
			points[0] = activeValues[0];
			points[1] = activeValues[1];
			points[2] = activeValues[2];
			points[3] = activeValues[1];
			points[4] = activeValues[2];
			points[5] = activeValues[3];
			points[6] = activeValues[0];
			points[7] = activeValues[3];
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

		internal override void OpenPlugin()
		{
		}
	}
}
