/*
 * Builds a path through the four corners of a bounding box given as x0, y0, x1, y1; RebuildForm
 * does nothing.
 */
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Xamarin.Android
{
	class EmulatorToken:ExtensibleGraphicPath
	{
		internal EmulatorToken(double [] bbox):base(8)
		{
			// Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1).
			points[0] = bbox[0];
			points[1] = bbox[1];
			points[2] = bbox[2];
			points[3] = bbox[1];
			points[4] = bbox[2];
			points[5] = bbox[3];
			points[6] = bbox[0];
			points[7] = bbox[3];
			pointsCount = points.Length;
			pointsStart= 0;
			
			operators[0]= 0;
			operators[1]= 1;
			operators[2]= 1;
			operators[3]= 1;
			operators[4]= 5;
			operatorsCount = 5;
			operatorsStart = 0;
		}
		internal override void RebuildForm()
		{
			
		}
	}
}
