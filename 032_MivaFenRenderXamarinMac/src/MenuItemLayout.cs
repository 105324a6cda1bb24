/*
 * Builds a closed rectangular path from a four-number rectangle [x0, y0, x1, y1]. Its corners are
 * (x0,y0), (x1,y0), (x1,y1) and (x0,y1), joined by one moveto, three linetos and a closepath.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemLayout : ExtensibleGraphicPath
	{
		internal MenuItemLayout (double[] rect) : base (8)
		{
			// Example: rect {0, 0, 10, 5} gives the points 0,0 10,0 10,5 0,5.
			points [0] = rect [0];
			points [1] = rect [1];
			points [2] = rect [2];
			points [3] = rect [1];
			points [4] = rect [2];
			points [5] = rect [3];
			points [6] = rect [0];
			points [7] = rect [3];

			pointsCount = points.Length;
			pointsStart = 0;

			operators [0] = (int)ExtensibleGraphicPath.PathOperators.moveto;
			operators [1] = (int)ExtensibleGraphicPath.PathOperators.lineto;
			operators [2] = (int)ExtensibleGraphicPath.PathOperators.lineto;
			operators [3] = (int)ExtensibleGraphicPath.PathOperators.lineto;
			operators [4] = (int)ExtensibleGraphicPath.PathOperators.closepath;

			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void ToggleBuilder ()
		{
		}
	}
}
