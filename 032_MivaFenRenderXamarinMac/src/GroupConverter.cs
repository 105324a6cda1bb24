/*
 * Builds a path from a bounding box given as [x0, y0, x1, y1]. Its four corner points run (x0,y0),
 * (x1,y0), (x1,y1), (x0,y1), followed by five operator codes.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupConverter : ExtensibleGraphicPath
	{
		internal GroupConverter(Double[] bbox)
		: base(8)
		{
			// bbox must hold at least four entries; for {0, 0, 10, 5} the points become 0,0 10,0
			// 10,5 0,5.
			points[0] = bbox[0]; points[1] = bbox[1];
			points[2] = bbox[2]; points[3] = bbox[1];
			points[4] = bbox[2]; points[5] = bbox[3];
			points[6] = bbox[0]; points[7] = bbox[3];
			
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
		
		internal override void BuildAspect() {}
	}
}
