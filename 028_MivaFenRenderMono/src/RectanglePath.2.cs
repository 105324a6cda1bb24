/*
 * Turns a four-number rectangle array into a path of four corner points plus five operator codes,
 * written straight into the base path's buffers.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class RectanglePath : ExtensibleGraphicPath
	{
		internal RectanglePath(double[] rectangle) : base( 8 )
		{
			// Needs at least four entries; {0,0,10,5} yields corners (0,0), (10,0), (10,5), (0,5).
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

			operators[0]= 0;
            operators[1]= 1;                
            operators[2]= 1;
            operators[3]= 1;
            operators[4]= 5;
			
			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void CheckSymbol()
		{ 
		}
	}
}
